/*
 * Shows a person's basic profile information and hands the same identity values on to the edit
 * page or back to the previous page. OnNavigatingTo copies the incoming navigation parameters
 * (user name, display name, ID, picture, country code, names, applicant flag and tab index) into
 * bindable properties. If the device is online, it then loads personal details through the profile
 * manager into GeneralInfo. The busy flag and StackIsVisible frame that load. The back and edit
 * commands rebuild the same parameter set from the current properties, so the next page gets the
 * identity state this one received. A failed load shows an alert and then goes back, except a
 * not-authorized result, which logs out instead.
 */
using System;
using System.Threading.Tasks;
using System.Reactive.Linq;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using MelviRix.Helpers;
using Microsoft.AppCenter.Analytics;
using MelviRix.Managers.Notification;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Settings;
using MelviRix.Managers.UserProfile;
using MelviRix.Entities;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Managers.Conversation;
using MelviRix.Managers;
using MelviRix.PushNotification.Services;
using MelviRix.Common.FileServices;

namespace MelviRix.ViewModels.ProfileViewModels
{
    /// <summary>
    /// Properties hold the state passed between profile pages; GeneralInfo is the only value this
    /// class loads itself.
    /// </summary>
    public class BasicInformationViewModel : BaseViewModel, INavigationAware
    {
        ISettings _settings = null;
        IUserProfileManager _userProfileManager = null;

        /// <summary>
        /// Not bound to the view; it is set only from the "UserName" parameter. It stays an empty
        /// string if that key never arrives, and that empty value is still sent to the profile
        /// request and forwarded on navigation.
        /// </summary>
        string UserNameLocal = string.Empty;

        IPinStorage _pinStorage = null;
        INetworkConnectivity _networkConnectivity = null;

        /// <summary>
        /// Most services go to the base class; only settings, PIN storage, the profile manager and
        /// the connectivity check are kept here. The analytics event is tracked once per instance
        /// created, not per navigation.
        /// </summary>
        public BasicInformationViewModel(INavigationService navigationService,
                                         IPageDialogService pageDialogService,
                                         IMessageHelper messageHelperService,
                                         INotificationManager notificationManager,
                                         IPinStorage pinStorage,
                                         ISettings settings,
                                         IUserProfileManager userProfileManager,
                                         INetworkConnectivity networkConnectivity,
                                         IPageTimeoutService pageTimeoutService,
                                         IConversationManager conversationManager,
                                         IAnnouncementManager announcementManager,
                                         INotificationRegistrationService notificationRegistrationService,
                                         IPicture picture)
                                        : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            //All Public Properties you use in this ViewModel must have a getter and setter!

            _settings = settings;
            _pinStorage = pinStorage;
            _userProfileManager = userProfileManager;
            _networkConnectivity = networkConnectivity;

            //Analytics
            Analytics.TrackEvent("Basic information Page has been accessed");
        }


        private string _DisplayID;
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }


        /*************************
        * applicant fields  
        **************************/

        private Int32 _ApplicantMainMenuTabIndex;
		/// <summary>
		/// Read from parameters only when IsApplicant is true, and forwarded only in that case too.
		/// </summary>
		public Int32 ApplicantMainMenuTabIndex 
		{ 
			get { return _ApplicantMainMenuTabIndex; }
			set { SetProperty(ref _ApplicantMainMenuTabIndex, value); }
		}

		private bool _IsApplicant;
		/// <summary>
		/// OnNavigatingTo resets this to false at the start of every visit, so it is true only when
		/// the incoming parameters carry "IsApplicant" set to true.
		/// </summary>
		public bool IsApplicant 
		{ 
			get { return _IsApplicant; }
			set { SetProperty(ref _IsApplicant, value); }
		}


        private string _firstName = null;
        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }

        private string _lastName = null;
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }

        private string _displayName = null;
        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
        }

        private string _userID = null;
        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value); }
        }

        private string _profileImage;
        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }


        private string _countryCode;
        public string CountryCode
        {
            get { return _countryCode; }
            set { SetProperty(ref _countryCode, value); }
        }

        /// <summary>
        /// False while details load and set back to true in the finally block, whatever the
        /// outcome.
        /// </summary>
        private bool _stackIsVisible;
        public bool StackIsVisible
        {
            get { return _stackIsVisible; }
            set { SetProperty(ref _stackIsVisible, value); }
        }

        /// <summary>
        /// Assigned only when the request returns Success; on any other result or when offline, it
        /// keeps whatever it held before.
        /// </summary>
        private GeneralInfoEntity _generalInfo;
        public GeneralInfoEntity GeneralInfo
        {
            get { return _generalInfo; }
            set { SetProperty(ref _generalInfo, value); }
        }

        /// <summary>
        /// Tied to HelpCommand through ObservesCanExecute, so changing it re-evaluates whether the
        /// command can run.
        /// </summary>
        private bool _canPopup = true;
        public bool CanPopup
        {
            get { return _canPopup; }

            set
            {
                SetProperty(ref _canPopup, value);
            }
        }

        private DelegateCommand _helpCommand;
        public DelegateCommand HelpCommand =>
            _helpCommand ?? (_helpCommand = new DelegateCommand(ExecuteHelpCommand).
                ObservesCanExecute(() => CanPopup));

        /// <summary>
        /// Clears CanPopup before the push and restores it after the await, so the help command is
        /// disabled while the popup is being pushed and a second tap cannot start another push.
        /// </summary>
        async void ExecuteHelpCommand()
        {
            CanPopup = false;

            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("PersonalDetailsHelp", "PersonalDetailsHelp");

            await NavigationService.PushPopupPageAsync("HelpPopUp", navigationParameters, true);

            CanPopup = true;
        }

        public string TemplateTitle
        {
            get
            {
                return MessageHelperService.GetMessage("BASIC_INFORMATION_TITLE_001");
            }
        }

        public string TemplateBackButton
        {
            get
            {
                return "\uF111";
            }
        }

        DelegateCommand _backCommand;
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        DelegateCommand _NavigateToBasicInformationEditView;
        public DelegateCommand NavigateToBasicInformationEditView =>
            _NavigateToBasicInformationEditView ?? (_NavigateToBasicInformationEditView = new DelegateCommand(ExecuteNavigateToBasicInformationEditView));


        /// <summary>
        /// Sends the same keys that OnNavigatingTo reads, under the same names. The null and false
        /// arguments mean no modal-navigation override and no animation.
        /// </summary>
        async void ExecuteNavigateToBasicInformationEditView()
        {
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("DisplayedName", DisplayName);
            navigationParameters.Add("ProfilePicture", ProfileImage);
            navigationParameters.Add("CountryCode", CountryCode);
            navigationParameters.Add("SeafarerID", UserID);
            navigationParameters.Add("UserName", UserNameLocal);
            navigationParameters.Add("FirstName", FirstName);
            navigationParameters.Add("LastName", LastName);
            navigationParameters.Add("DisplayID", DisplayID);

            // The applicant keys are added only for applicants. A receiver using the reading logic
            // below would treat a missing "IsApplicant" key as false.
            if (IsApplicant)
            {
                navigationParameters.Add("IsApplicant", IsApplicant);
                navigationParameters.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            }

            await NavigationService.NavigateAsync("BasicInformationEditView", navigationParameters, null, false);
        }

        /// <summary>
        /// Also used on the error paths of OnNavigatingTo to leave the page after an alert, so it
        /// must work even before GeneralInfo has loaded.
        /// </summary>
        async void ExecuteBackCommand()
        {
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("DisplayedName", DisplayName);
            navigationParameters.Add("ProfilePicture", ProfileImage);
            navigationParameters.Add("CountryCode", CountryCode);
            navigationParameters.Add("SeafarerID", UserID);
            navigationParameters.Add("UserName", UserNameLocal);
            navigationParameters.Add("FirstName", FirstName);
            navigationParameters.Add("LastName", LastName);
            navigationParameters.Add("DisplayID", DisplayID);

            if (IsApplicant)
            {
                navigationParameters.Add("IsApplicant", IsApplicant);
                navigationParameters.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            }

            await NavigationService.GoBackAsync(navigationParameters);
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Runs as async void, so Prism does not wait for it: the page can appear while details are
        /// still loading, and an exception thrown after an await is not returned to the caller.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Reset before reading parameters so an applicant flag from an earlier visit does not
            // carry over.
            IsApplicant = false;

            // Read up front because only a New navigation ends the visit when offline; returning
            // to the page (for example, going back to it) does not.
            var navigationMode = (NavigationMode)parameters["__NavigationMode"];

            // Each key is optional. A missing key leaves the property with the value it already
            // had, which on a fresh instance is null, or empty for UserNameLocal.
            if (parameters.ContainsKey("UserName"))
            {
                UserNameLocal = (string)parameters["UserName"];
            }

            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (string)parameters["DisplayedName"];
            }

            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (string)parameters["SeafarerID"];
            }

            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
            }


            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }

            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
            }

            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
            }

            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"];
            }

            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }

            // The tab index is read only for applicants, matching how both commands forward it.
            if (IsApplicant)
            {
                if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
                {
                    ApplicantMainMenuTabIndex = (Int32)parameters["ApplicantMainMenuTabIndex"];
                }
            }

            // requestFailed is used as the dismiss-button text on every alert below.
            string requestFailed = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            string requestSuccess = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            try
            {
                // Hides the content and shows the busy state before the 200 ms pause and the
                // network checks.
                this.IsBusy = true;
                StackIsVisible = false;

                await Task.Delay(200);

                // On a first visit with no connection, the user sees an alert and is sent back. On
                // other navigation modes with no connection, the fetch is skipped and the page
                // shows its existing data.
                if (navigationMode == NavigationMode.New)
                {
                    if (!_networkConnectivity.CheckConnection())
                    {
                        this.IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), requestFailed);
                        ExecuteBackCommand();
                        return;
                    }
                }

                // Checked again because connectivity is only tested inside the New branch; for
                // other modes, this is the only check. It also covers a connection lost during the
                // delay.
                if (_networkConnectivity.CheckConnection())
                {
                    var generalInfo = await _userProfileManager.GetSeafarerPesonalDetails(UserNameLocal, IsApplicant);
                    // Each non-success case clears IsBusy itself before awaiting the alert, so the
                    // busy state does not sit over the dialog.
                    switch (generalInfo.StatusCode)
                    {
                        case StatusCodeType.Success:
                            GeneralInfo = generalInfo;
                            // Called on the stored object after assignment, so bindings on
                            // GeneralInfo see the reorganised items.
                            GeneralInfo.OrganizeItems();
                            break;
                        case StatusCodeType.UnexpectedError:
                            {
                                this.IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), requestFailed);
                                ExecuteBackCommand();
                                return;
                            }
                        // Logs out and marks the session as not authorized instead of going back.
                        // The return skips any further handling here.
                        case StatusCodeType.NotAuthorized:
                            {
                                this.IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), requestFailed);
                                await ExecuteLogOut();
                                SetNotAuthorized();
                                return;
                            }
                        // Any other status code is handled like the offline case, using the same
                        // error message.
                        default:
                            {
                                this.IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), requestFailed);
                                ExecuteBackCommand();
                                return;
                            }
                    }
                }

            }
            finally
            {
                // Runs on every exit, including the early returns after an alert, so
                // StackIsVisible becomes true even when the page is being left.
                this.IsBusy = false;
                StackIsVisible = true;
            }
        }
    }
}
