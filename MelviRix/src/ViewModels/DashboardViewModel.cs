/*
 * Shows the signed-in user's full name and handles logout for the dashboard page. On arrival,
 * OnNavigatedTo reads the user's names from the navigation parameters into UserLoggedOn.
 * LogoutCommand then sends the user to one of two root pages, chosen by whether pin storage still
 * returns a user ID.
 */
using MelviRix.Common.LocalStorage;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;

namespace MelviRix.ViewModels
{
    public class DashboardViewModel : BaseViewModel, INavigationAware
    {
        #region properties

        private INavigationService _navigationService;
        private IPinStorage _pinStorage;
        private IPageDialogService _dialogService;
        private string userLocalID;
        #endregion

        #region constructors

        public DashboardViewModel(INavigationService navigationService, IPinStorage pinStorage, IPageDialogService dialogService)
        {
            _navigationService = navigationService;
            _pinStorage = pinStorage;
            _dialogService = dialogService;
        }
        #endregion


        #region user logged on


        private string _userLoggedOn;
        public string UserLoggedOn
        {
            get { return _userLoggedOn; }
            set { SetProperty(ref _userLoggedOn, value); }
        }
        #endregion

        #region logout command

        private DelegateCommand _logoutCommand;
        public DelegateCommand LogoutCommand
        {
            get
            {
                // Created on first read and cached, so bindings always get the same command
                // instance.
                return _logoutCommand ?? (_logoutCommand = new DelegateCommand(ExecuteLogOut));
            }
        }

        /// <summary>
        /// Nothing awaits this async void handler, so exceptions from storage or navigation are
        /// caught inside rather than left to escape.
        /// </summary>
        private async void ExecuteLogOut()
        {

            try
            {
                // A non-empty stored ID goes to RememberedUser, and a null or empty one goes to
                // Login. The leading slash makes Prism navigate absolutely, which replaces the
                // navigation stack so the dashboard is not left behind.
                if (!string.IsNullOrEmpty(_pinStorage.RetrieveUserID()))
                {
                    await _navigationService.NavigateAsync("/RememberedUser");
                }
                else
                {
                    await _navigationService.NavigateAsync("/Login");
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        #endregion

        #region override's

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
            
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // Missing names default to empty, so UserLoggedOn always gets a value. With only
            // FirstName "Sam" it becomes "Sam " with a trailing space, and with neither key it is
            // a single space.
            string firstName = "";
            string lastName = "";
            if (parameters.ContainsKey("UserName"))
            {
                userLocalID = (string)parameters["UserName"];
            }

            if (parameters.ContainsKey("FirstName"))
            {
                firstName = (string)parameters["FirstName"];
            }

            if (parameters.ContainsKey("LastName"))
            {
                lastName = (string)parameters["LastName"];
            }


            UserLoggedOn = String.Format("{0} {1}", firstName, lastName);
        }

        public void OnNavigatingTo(NavigationParameters parameters)   
        {
            
        }

        #endregion



    }
}
