/*
 * Shows an applicant's other-information record. On arrival it copies identity values from the
 * navigation parameters into bindable properties, checks connectivity, then loads the record
 * through the user profile manager and either organizes it for display or shows an alert and
 * leaves the page. Both outgoing commands pack the same identity values back into parameters, so
 * the editor page and the previous page receive what this page was given. StackIsVisible and
 * IsBusy frame the load: the content is hidden while the load runs and is shown again by the
 * finally block on every exit path.
 */
using AutoMapper;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantOtherInformation;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserProfile;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;

namespace MelviRix.ViewModels.ProfileViewModels.OtherInformationViewModels
{
    public class OtherInformationViewModel: BaseViewModel
    {
        #region member variables

        /// <summary>
        /// Source of the other-information record in OnNavigatingTo; assigned once in the
        /// constructor and never replaced.
        /// </summary>
        private IUserProfileManager _userProfileManager;
        private INetworkConnectivity _networkConnectivity;
        private string _DisplayID;
        private int _ApplicantMainMenuTabIndex;
        /// <summary>
        /// Starts false and is reset to false on each OnNavigatingTo, so the content stays hidden
        /// until the load has ended.
        /// </summary>
        private bool _StackIsVisible = false;
        private ApplicantOtherInformationEntity _ApplicantOtherInformation;
        /// <summary>
        /// Set to true on arrival and cleared only while NavigateToEditOtherInfoExecute builds and
        /// starts the navigation.
        /// </summary>
        private bool _IsNavigateEditClicked;
        private String _CountryCode;
        private String _UserNameLocal;
        private bool _IsApplicant;

        private string _firstName;
        private string _lastName;
        private string _displayName;
        private string _userID;
        private string _profileImage;

        #endregion

        #region constructors
        public OtherInformationViewModel(IUserProfileManager userProfileManager,
            INetworkConnectivity networkConnectivity,
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            IPinStorage pinStorage,
            ISettings settings,
            INotificationRegistrationService notificationRegistrationService,
            IPageTimeoutService pageTimeoutService,
            IPicture picture) : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _userProfileManager = userProfileManager;
            _networkConnectivity = networkConnectivity;

            // Sends one analytics event for each constructed instance of this view model.
            Analytics.TrackEvent("Other Information Page has been accessed");


        }
        #endregion

        #region Properties

        public String DisplayID
        {
            get { return _DisplayID; }
            set
            {
                SetProperty(ref _DisplayID, value);
            }
        }

        public int ApplicantMainMenuTabIndex
        {
            get { return _ApplicantMainMenuTabIndex; }
            set
            {
                SetProperty(ref _ApplicantMainMenuTabIndex, value);
            }
        }

        public bool StackIsVisible
        {
            get { return _StackIsVisible; }
            set
            {
                SetProperty(ref _StackIsVisible, value);
            }
        }

        public ApplicantOtherInformationEntity ApplicantOtherInformation
        {
            get { return _ApplicantOtherInformation; }
            set
            {
                SetProperty(ref _ApplicantOtherInformation, value);
            }
        }

        public bool IsNavigateEditClicked
        {
            get { return _IsNavigateEditClicked; }
            set { SetProperty(ref _IsNavigateEditClicked, value); }
        }


        public String CountryCode
        {
            get { return _CountryCode; }
            set { SetProperty(ref _CountryCode, value); }
        }

        public String UserNameLocal
        {
            get { return _UserNameLocal; }
            set { SetProperty(ref _UserNameLocal, value); }
        }

        public bool IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }

        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
        }

        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value); }
        }

        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }

        /// <summary>
        /// Fixed read-only values with no setter, so they never raise change notifications.
        /// </summary>
        public string TemplateTitle
        {
            get { return "OTHER INFORMATION"; }
        }

        public string TemplateBackButton
        {
            get { return "\uF111"; }
        }

        #endregion

        #region Commands

        DelegateCommand _NavigateToEditOtherInfoCommand;
        /// <summary>
        /// Created on first access and then cached, so every binding gets the same command
        /// instance.
        /// </summary>
        public DelegateCommand NavigateToEditOtherInfoCommand => _NavigateToEditOtherInfoCommand ?? (_NavigateToEditOtherInfoCommand = new DelegateCommand(NavigateToEditOtherInfoExecute));
        void NavigateToEditOtherInfoExecute()
        {
            // Cleared before navigating and set back to true after NavigateAsync is called; that
            // task is not awaited, so the flag returns to true once navigation has started rather
            // than when it finishes.
            IsNavigateEditClicked = false;

            var param = new NavigationParameters();
            // Several keys differ from the property names: SeafarerID holds UserID, DisplayedName
            // holds DisplayName, ProfilePicture holds ProfileImage, and UserName holds
            // UserNameLocal. These keys must match the ones read in OnNavigatingTo, or the values
            // will not survive the round trip.
            param.Add("FirstName", FirstName);
            param.Add("LastName", LastName);



            param.Add("IsApplicant", IsApplicant);
            param.Add("DisplayedName", DisplayName);
            param.Add("SeafarerID", UserID);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            param.Add("UserName", UserNameLocal);
            param.Add("DisplayID", DisplayID);
            param.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            NavigationService.NavigateAsync("EditOtherInformation", param);

            IsNavigateEditClicked = true;
        }


        DelegateCommand _BackCommand;
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));
        void ExecuteBackCommand()
        {
            // Sends the same key set as the edit command so the previous page gets back the values
            // it passed in; OnNavigatingTo also calls this on its failure paths.
            var param = new NavigationParameters();
            param.Add("FirstName", FirstName);
            param.Add("LastName", LastName);



            param.Add("IsApplicant", IsApplicant);
            param.Add("DisplayedName", DisplayName);
            param.Add("SeafarerID", UserID);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            param.Add("UserName", UserNameLocal);
            param.Add("DisplayID", DisplayID);
            param.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            // Not awaited, so the caller continues as soon as the back navigation has been
            // requested.
            NavigationService.GoBackAsync(param);
        }
        #endregion

        #region lifecycle methods

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Async void, so the caller cannot await it and the page can appear while the load is
        /// still pending; StackIsVisible keeps the content hidden during that time.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            StackIsVisible = false;
            IsNavigateEditClicked = true;

            // Every key is optional, and a missing key leaves the property at its previous value.
            // The casts need the stored value to have exactly the given type: a non-string under a
            // string key throws, and so does a null or differently typed value under IsApplicant
            // or ApplicantMainMenuTabIndex.
            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
            }

            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
            }

            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (string)parameters["SeafarerID"];
            }

            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (string)parameters["DisplayedName"];
            }

            if (parameters.ContainsKey("UserName"))
            {
                UserNameLocal = (string)parameters["UserName"];
            }

            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
            }

            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }

            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"];
            }

            if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
            {
                ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
            }
            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }

            try
            {
                // Cleared again before each alert below and once more in the finally block.
                IsBusy = true;

                // The title text becomes the button label of every alert below, because it is
                // passed as the third argument; the alert's own title is always empty.
                string title = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                string message = MessageHelperService.GetMessage("MESSAGE_INFO_002");

                // With no connection it shows an alert, goes back with the current values and
                // returns early; the finally block still runs.
                if (!_networkConnectivity.CheckConnection())
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), title);
                    ExecuteBackCommand();

                    return;
                }

                // Connectivity is queried a second time, and the load runs only when this call
                // also returns true.
                if (_networkConnectivity.CheckConnection())
                {   

                    var entity = await _userProfileManager.GetApplicantOtherInformation();
                    // StatusCode picks the outcome. 0 keeps the record. 100 and any unlisted code
                    // show an alert and go back, each with its own message. 401 shows an alert and
                    // logs out.
                    if (entity.StatusCode == 0)
                    {
                        ApplicantOtherInformation = entity;
                        // Runs on the instance that was just assigned, so the page reads the same
                        // object that OrganizeData rearranges.
                        ApplicantOtherInformation.OrganizeData();
                    }
                    else if (entity.StatusCode == 100)
                    {
                        // The busy flag is cleared before the dialog is awaited, so the busy state
                        // has ended while the alert is showing.
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), title);
                        ExecuteBackCommand();
                    }
                    else if (entity.StatusCode == 401)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), title);
                        // Logout is awaited before SetNotAuthorized is called; unlike the other
                        // failure paths, this one does not call ExecuteBackCommand.
                        await ExecuteLogOut();

                        SetNotAuthorized();
                    }
                    else
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), title);
                        ExecuteBackCommand();
                    }
                }
            }
            finally
            {
                // Runs on every exit from the try block, including the early return, each failure
                // branch and any exception, so the content is shown and the busy flag is cleared
                // even after a back navigation has been requested.
                StackIsVisible = true;
                IsBusy = false;
            }
        }
        #endregion
    }
}
