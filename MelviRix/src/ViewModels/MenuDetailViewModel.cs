/*
 * Backs a menu page that lets the user pick a language or remove the locally stored user.
 * OnNavigatedTo must run first: it captures the user name and first and last names from the
 * navigation parameters and enables removal only when that user name matches the stored user ID.
 * SelectLanguage forwards the captured names to the SelectLanguage page. ExecuteRemove asks for
 * confirmation, deletes the local user and resets navigation to Login.
 */
using System;
using Xamarin.Forms;
using Prism;
using Prism.Navigation;
using Prism.Events;
using Prism.Commands;
using MelviRix.Helpers;
using MelviRix.Common.Utilities;
using MelviRix.Repository;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Settings;
using Prism.Services;

namespace MelviRix.ViewModels
{
    public class MenuDetailViewModel : BaseViewModel , INavigationAware
    {
        INavigationService _navigationService;
        IPinStorage _pinStorage;
        IPageDialogService _dialogService;
        IMessageHelper _messageHelper;

        /// <summary>
        /// Stays empty until a "UserName" parameter arrives, so without one the match against the
        /// stored ID is made with an empty string.
        /// </summary>
        private string userNameInput = "";
        private string firstName = "";
        private string lastName = "";

        /// <summary>
        /// Drives RemoveCommand's can-execute state through ObservesCanExecute, so each change
        /// re-evaluates whether the command is enabled.
        /// </summary>
        private bool _canRemove;
        public bool CanRemove
        {
            get
            {
                return _canRemove;
            }
            set
            {
                SetProperty(ref _canRemove, value);
            }
        }

        string _userLoggedOn;
        public string UserLoggedOn
        {
            get
            {
                return _userLoggedOn;
            }
            set
            {
                SetProperty(ref _userLoggedOn, value);
            }
        }

        public MenuDetailViewModel(INavigationService navigationService, IPinStorage pinStorage, IPageDialogService dialogService, IMessageHelper messageHelper)
        {
            _navigationService = navigationService;
            _pinStorage = pinStorage;
            _dialogService = dialogService;
            _messageHelper = messageHelper;
        }

        DelegateCommand _removeCommamd;
        /// <summary>
        /// Built on first access and then reused.
        /// </summary>
        public DelegateCommand RemoveCommand => _removeCommamd ?? (_removeCommamd = new DelegateCommand(ExecuteRemove).ObservesCanExecute(() => CanRemove));

        DelegateCommand _selectLanguageCommand;
        public DelegateCommand SelectLanguageCommand => _selectLanguageCommand ?? (_selectLanguageCommand = new DelegateCommand(SelectLanguage));

        async void SelectLanguage()
        {
            var navigationParam = new NavigationParameters();
            navigationParam.Add("IsFromDashboard",true);
            navigationParam.Add("UserName", userNameInput);
            navigationParam.Add("FirstName", firstName);
            navigationParam.Add("LastName", lastName);
            // The leading slash makes this an absolute navigation, which replaces the navigation
            // stack instead of pushing onto it.
            await _navigationService.NavigateAsync("/SelectLanguage",navigationParam);
        }

        async void ExecuteRemove()
        {
            // The arguments are title, message, accept and cancel in that order, and the result is
            // true only when the accept button is pressed.
            var yesNo = await _dialogService.DisplayAlertAsync(_messageHelper.GetMessage("MENU_DETAIL_LABEL_002"), 
            _messageHelper.GetMessage("MENU_DETAIL_LABEL_001"), 
            _messageHelper.GetMessage("MENU_DETAIL_LABEL_003"), 
            _messageHelper.GetMessage("MENU_DETAIL_LABEL_004"));

            if (yesNo == true)
            {
                // Navigation to Login happens only when the deletion reports success; on false the
                // page stays as it is and shows nothing.
                if (_pinStorage.DeleteLocalUser())
                {
                    App.LoadSplashAnimation = false;
                    await _navigationService.NavigateAsync("/Login");
                }
            }
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            var storedUser = _pinStorage.RetrieveUserID();
            // Fields persist across visits, so a missing key keeps the value from an earlier
            // navigation.
            if (parameters.ContainsKey("UserName"))
            {
                userNameInput = (string)parameters["UserName"];
                UserLoggedOn = userNameInput;
            }
            if (parameters.ContainsKey("FirstName"))
            {
                firstName = (string)parameters["FirstName"];
            }
            if (parameters.ContainsKey("LastName"))
            {
                lastName = (string)parameters["LastName"];
            }

            // String == is ordinal and case-sensitive: stored "abc" with parameter "abc" enables
            // removal, while "ABC" disables it.
            if (userNameInput == storedUser)
            {
                CanRemove = true;
            }
            else
            {
                CanRemove = false;
            }
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
        }
    }
}
