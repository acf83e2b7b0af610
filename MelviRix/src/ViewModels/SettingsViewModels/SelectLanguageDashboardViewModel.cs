/*
 * Lets a user pick one of three display languages and then rebuilds navigation at the main menu.
 * The constructor fills the language list and preselects the stored language. OnNavigatingTo then
 * copies the user's identity values from the incoming parameters into fields and properties. Both
 * commands share those values: the back command returns them unchanged to the previous page, and
 * the update command switches the app language, saves it only for the signed-in user, and passes
 * the values on to MainMenu. The list must exist before ChosenLanguage is set, because the setter
 * checks that the value is in it.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Linq;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Settings;
using MelviRix.Helpers;
using MelviRix.Managers.Notification;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels.SettingsViewModels
{
    public class SelectLanguageDashboardViewModel : BaseViewModel, INavigationAware
    {
        IPinStorage _pinStorage;
        private ISettings _settings;
        /// <summary>
        /// These identity values are kept only to be forwarded on navigation. They start empty and
        /// stay empty unless OnNavigatingTo finds their keys.
        /// </summary>
        private string userName = string.Empty;
        private string firstName = string.Empty;
        private string lastName = string.Empty;
        string CountryCode = string.Empty;
        private ICrossMultilingualService _crossMultilingualService;

        public SelectLanguageDashboardViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IMessageHelper messageHelperService, INotificationManager notificationManager, IPinStorage pinStorage,IMessageHelper messageHelper, ISettings settings, ICrossMultilingualService crossMultilingualService ) : base(navigationService, pageDialogService, messageHelperService, notificationManager)
        {
            _pinStorage = pinStorage;
            _settings = settings;
            _crossMultilingualService = crossMultilingualService;
            // The list has to be built before ChosenLanguage is assigned below, since the setter
            // searches it and a null list would throw there.
            Language = new List<string>();
            Language.Add("English");
            Language.Add("Polish");
            Language.Add("Portuguese");
            // If the stored language is not one of the three list entries, or is null or empty,
            // the setter ignores it and the default "English" remains.
            var curr_Language = _settings.RetrieveUserLanguage();
            ChosenLanguage = curr_Language;
            Analytics.TrackEvent("Select language dashboard Page has been accessed");
        }

        List<string> _language;
        public List<string> Language
        {
            get => _language;
            set => SetProperty(ref _language, value);
        }

        string _chosenLanguage = "English";
        public string ChosenLanguage
        {
            get => _chosenLanguage;
            set
            {
                // Only exact, case-sensitive matches from the list are accepted. "Polish" is
                // stored, while "polish" or an unknown name leaves the previous choice in place,
                // so a value outside the current list is never assigned.
                var x = Language.Where(z => z == value).FirstOrDefault();
                if (!string.IsNullOrEmpty(x))
                {
                    SetProperty(ref _chosenLanguage, value);
                }
            }
        }

        string _instructionText;
        public string InstructionText
        {
            get => _instructionText;
            set => SetProperty(ref _instructionText, value);
        }

        string _displayName;
        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }

        string _userID;
        public string UserID
        {
            get => _userID;
            set => SetProperty(ref _userID, value);
        }

        string _profileImage;
        public string ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value);
        }

        string _buttonLabel;
        public string ButtonLabel
        {
            get => _buttonLabel;
            set => SetProperty(ref _buttonLabel, value);
        }

        bool _isBusy;
        public bool IsBusy {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        DelegateCommand _updateLanguage;
        /// <summary>
        /// The command is created on first access and reused afterwards; CheckLanguage decides
        /// whether it can run.
        /// </summary>
        public DelegateCommand UpdateLanguage => _updateLanguage ?? (_updateLanguage = new DelegateCommand (SelectedLanguage, CheckLanguage));

        public string TemplateTitle => MessageHelperService.GetMessage("LANGUAGE_ITEM_LABEL_001");

        public string TemplateBackButton => "\xf111";
        private DelegateCommand _backCommand;
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        async void ExecuteBackCommand()
        {
            Analytics.TrackEvent("Select language dashboard: User has clicked the Back button.");
            NavigationParameters parameters = new NavigationParameters();
            // These keys mirror the ones read in OnNavigatingTo, so the previous page gets back
            // the same identity values it sent.
            parameters.Add("SeafarerID", UserID);
            parameters.Add("UserName", userName);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("FirstName", firstName);
            parameters.Add("LastName", lastName);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            await NavigationService.GoBackAsync(parameters);
        }

        async private void SelectedLanguage()
        {
            Analytics.TrackEvent("Select language dashboard: User Selected a language.");
            try
            {
                IsBusy = true;
                await Task.Delay(200);
                var id = _pinStorage.RetrieveUserID();
                // The app language is switched for every caller, but it is persisted below only
                // when the stored user ID matches the user this page was opened for.
                _crossMultilingualService.SetCurrentLanguage(ChosenLanguage);
                NavigationParameters parameters = new NavigationParameters();
                // Example: with a stored ID "u1" and an incoming UserName "u1", the language is
                // saved and the names come from pin storage. An incoming "u2" leaves the saved
                // setting untouched and forwards the names that were passed in.
                if (id == userName)
                {
                    _settings.SaveLanguage(ChosenLanguage);
                    parameters.Add("UserName", _pinStorage.RetrieveUserID());
                    parameters.Add("FirstName", _pinStorage.RetrieveFirstName());
                    parameters.Add("LastName", _pinStorage.RetrieveLastName());
                }
                else
                {
                    parameters.Add("UserName", userName);
                    parameters.Add("FirstName", firstName);
                    parameters.Add("LastName", lastName);
                }
               
                parameters.Add("SeafarerID", UserID);
                parameters.Add("DisplayedName", DisplayName);
                parameters.Add("ProfilePicture", ProfileImage);
                parameters.Add("CountryCode", CountryCode);

                // The leading slash makes Prism replace the navigation stack with MainMenu instead
                // of pushing onto it.
                await NavigationService.NavigateAsync($"/MainMenu", parameters, null, true);
            }
            finally
            {
                // This runs even if a storage or navigation call throws, so the busy flag is
                // cleared while the exception still propagates.
                IsBusy = false;
            }
        }

        private bool CheckLanguage()
        {
            try
            {
                IsBusy = true;
                
                // ChosenLanguage starts as "English" and its setter rejects values not in the
                // list, so this returns false only if the list itself holds an empty string.
                return ChosenLanguage != string.Empty;
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Each key is optional. A missing key keeps the value already held, which for the
            // private fields is the empty string.
            if (parameters.ContainsKey("UserName"))
            {
                // The direct cast throws InvalidCastException if a parameter was sent as a
                // non-string value.
                userName = (string)parameters["UserName"];
            }
            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (string)parameters["SeafarerID"];
            }
            if (parameters.ContainsKey("FirstName"))
            {
                firstName = (string)parameters["FirstName"];
            }
            if (parameters.ContainsKey("LastName"))
            {
                lastName = (string)parameters["LastName"];
            }
            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (string)parameters["DisplayedName"];
            }
            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
            }
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }
            // Label texts are looked up by message key every time the page is navigated to.
            ButtonLabel = MessageHelperService.GetMessage("LANGUAGE_LABEL_004");
            InstructionText = MessageHelperService.GetMessage("LANGUAGE_LABEL_002");

        }

    }
}
