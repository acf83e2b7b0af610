/*
 * Backs an applicant's address information screen in a Prism navigation flow. OnNavigatingTo takes
 * the user's identity and display values from the navigation parameters, then loads the address
 * record through the user profile manager when a connection is available. The load's status code
 * decides what happens next: show the data, alert and go back, or log out. Both the edit and back
 * commands pass the same set of identity values on, so the next page can restore its state without
 * fetching it again.
 */
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantAddressInformation;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserProfile;
using MelviRix.PushNotification.Services;
using MelviRix.Common.FileServices;
using Prism.Navigation;
using Prism.Services;
using System;
using Prism.Commands;

namespace MelviRix.ViewModels.ProfileViewModels.AddressInformationViewModels.ApplicantAddressInformationViewModels
{
    /// <summary>
    /// Holds per-visit page state. Every value except the address record and the airport names
    /// arrives through navigation parameters and is sent on unchanged when leaving the page.
    /// </summary>
    public class ApplicantAddressInformationViewModel : BaseViewModel
    {
        #region Private variables

        /// <summary>
        /// Used only in OnNavigatingTo to fetch the address record.
        /// </summary>
        private IUserProfileManager _userProfileManager;
        /// <summary>
        /// Checked in OnNavigatingTo both to decide whether to warn the user and to decide whether
        /// to fetch.
        /// </summary>
        private INetworkConnectivity _networkConnectivity;

        /// <summary>
        /// These backing fields are filled from navigation parameters and forwarded again by both
        /// commands, so a value the page never received is forwarded as null or default.
        /// </summary>
        private string _DisplayID;
        private int _ApplicantMainMenuTabIndex;
        private ApplicantAddressInformationEntity _AddressInformation;
        private string _ClosestAirport;
        private string _AlternateAirport;
        private bool _IsApplicant;
        private string _UserNameLocal;
        private string _firstName;
        private string _lastName;
        private string _displayName;
        private string _userID;
        private string _profileImage;
        private string _countryCode;

        #endregion

        #region Constructor


        /// <summary>
        /// Keeps the two services this page uses directly and hands every other dependency to the
        /// base view model. An analytics event is recorded each time an instance is constructed.
        /// </summary>
        public ApplicantAddressInformationViewModel(INavigationService navigationService
                                                  , IPageDialogService pageDialogService
                                                  , IMessageHelper messageHelperService
                                                  , INotificationManager notificationManager
                                                  , ISettings settings
                                                  , IUserProfileManager userProfileManager
                                                  , IPinStorage pinStorage
                                                  , INetworkConnectivity networkConnectivity
                                                  , IConversationManager conversationManager
                                                  , IAnnouncementManager announcementManager
                                                  , INotificationRegistrationService notificationRegistrationService
                                                  , IPageTimeoutService pageTimeoutService
                                                  , IPicture picture
                   ) : base(navigationService
                          , pageDialogService
                          , messageHelperService
                          , notificationManager
                          , conversationManager
                          , announcementManager
                          , pinStorage
                          , settings
                          , notificationRegistrationService
                          , pageTimeoutService
                          , picture)
        {
            _userProfileManager = userProfileManager;
            _networkConnectivity = networkConnectivity;
            Analytics.TrackEvent("Applicant Address Information Detail Page has been accessed");
        }

        #endregion

        #region Notifyable Properties

        public string DisplayID { get => _DisplayID; set => SetProperty(ref _DisplayID, value); }
        public int ApplicantMainMenuTabIndex { get => _ApplicantMainMenuTabIndex; set => SetProperty(ref _ApplicantMainMenuTabIndex, value); }
        public ApplicantAddressInformationEntity AddressInformation { get => _AddressInformation; set => SetProperty(ref _AddressInformation, value); }
        public string ClosestAirport { get => _ClosestAirport; set => SetProperty(ref _ClosestAirport, value); }
        public string AlternateAirport { get => _AlternateAirport; set => SetProperty(ref _AlternateAirport, value); }
        public bool IsApplicant { get => _IsApplicant; set => SetProperty(ref _IsApplicant, value); }
        public string UserNameLocal { get => _UserNameLocal; set => SetProperty(ref _UserNameLocal, value); }
        public string FirstName { get => _firstName; set => SetProperty(ref _firstName, value); }
        public string LastName { get => _lastName; set => SetProperty(ref _lastName, value); }
        public string DisplayName { get => _displayName; set => SetProperty(ref _displayName, value); }
        public string UserID { get => _userID; set => SetProperty(ref _userID, value); }
        public string ProfileImage { get => _profileImage; set => SetProperty(ref _profileImage, value); }
        public string CountryCode { get => _countryCode; set => SetProperty(ref _countryCode, value); }

        #endregion

        #region Public properties

        /// <summary>
        /// Looked up through the message helper on every read, so the text follows whatever that
        /// helper currently returns.
        /// </summary>
        public string TemplateTitle { get { return MessageHelperService.GetMessage("TEMPLATE_TITLE_001"); } }
        public string TemplateBackButton { get { return "\uF111"; } }


        #endregion

        #region Commands Definition and Execution

        private DelegateCommand _NavigateToEditCommand;
        /// <summary>
        /// Created lazily on first access and then cached, so every binding gets the same command
        /// instance.
        /// </summary>
        public DelegateCommand NavigateToEditCommand =>
            _NavigateToEditCommand ?? (_NavigateToEditCommand = new DelegateCommand(ExecuteNavigateToEditCommand));

        void ExecuteNavigateToEditCommand()
        {
            // The keys here must match the ones read in OnNavigatingTo. UserID goes under
            // "SeafarerID" and DisplayName under "DisplayedName", so the receiving page has to use
            // those key names too.
            NavigationParameters param = new NavigationParameters();
            param.Add("DisplayedName", DisplayName);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            param.Add("SeafarerID", UserID);
            param.Add("UserName", UserNameLocal);
            param.Add("FirstName", FirstName);
            param.Add("LastName", LastName);
            param.Add("IsApplicant", IsApplicant);
            param.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            param.Add("DisplayID", DisplayID);
            // The returned task is not awaited, so this method returns before the edit page has
            // been reached.
            NavigationService.NavigateAsync("EditApplicantAddressInformation", param);
        }
        private DelegateCommand _BackCommand;
        public DelegateCommand BackCommand =>
            _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Sends back the same parameters as the edit command. It is also called from
        /// OnNavigatingTo to leave the page after an error alert.
        /// </summary>
        void ExecuteBackCommand()
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("DisplayedName", DisplayName);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            param.Add("SeafarerID", UserID);
            param.Add("UserName", UserNameLocal);
            param.Add("FirstName", FirstName);
            param.Add("LastName", LastName);
            param.Add("IsApplicant", IsApplicant);
            param.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            param.Add("DisplayID", DisplayID);
            // Not awaited, so the callers in OnNavigatingTo carry on immediately after starting
            // the back navigation.
            NavigationService.GoBackAsync(param);
        }

        #endregion 

        #region Overridable mehods

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Reads the incoming parameters first and then loads the data. IsBusy stays true for the
        /// whole load and is reset by the finally block.
        /// </summary>
        public async override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            IsBusy = true;

            // Every key is optional. A missing key leaves the property's current value in place,
            // and a value of the wrong type makes the cast throw. For example, IsApplicant must
            // arrive as a boxed bool and ApplicantMainMenuTabIndex as a boxed int.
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

            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
            }

            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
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
                // msgTitle is passed as the third argument of DisplayAlertAsync, which makes it
                // the alert's dismiss-button text rather than its title.
                string msgTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                string okText = MessageHelperService.GetMessage("MESSAGE_INFO_002");


                // Only a fresh navigation warns about being offline. When the page is reached
                // another way while offline, both this block and the fetch below are skipped, and
                // whatever was already bound stays on screen.
                if (NavigationMode == Prism.Navigation.NavigationMode.New && !_networkConnectivity.CheckConnection())
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), msgTitle);
                    // Allow user to go back.
                    ExecuteBackCommand();
                    return;
                }

                // Connectivity is checked again here rather than reusing the first result, so the
                // fetch runs whenever the device is online, whatever the navigation mode.
                if (_networkConnectivity.CheckConnection())
                {
                    var vesselMovementRecentResult = await _userProfileManager.GetApplicantAddressInformation();
                    // Zero is the success code. Only on this path are AddressInformation and the
                    // airport names updated.
                    if (vesselMovementRecentResult.StatusCode == 0)
                    {
                        // SetProperty raises the change notification before OrganizeData runs on
                        // that same bound instance.
                        AddressInformation = vesselMovementRecentResult;
                        AddressInformation.OrganizeData();

                        // Copies the nested airport names into flat string properties for binding.
                        // A missing airport object leaves the matching property null.
                        SetClosestAirport(vesselMovementRecentResult);
                        SetAlternativeAirport(vesselMovementRecentResult);
                    }
                    else if (vesselMovementRecentResult.StatusCode == 100)
                    {
                        // IsBusy is cleared before the alert so the busy indicator does not stay
                        // over the dialog. The finally block clears it again.
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), msgTitle);

                        // Allow user to go back.
                        ExecuteBackCommand();

                    }
                    else if (vesselMovementRecentResult.StatusCode == 401)
                    {
                        // The alert is awaited before logging out, so the user dismisses the
                        // message before the session is cleared and the not-authorized state is
                        // set.
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), msgTitle);
                        await ExecuteLogOut();
                        SetNotAuthorized();
                    }
                    else
                    {
                        // Any status code other than 0, 100 or 401 is handled like the offline
                        // case: show the generic error and then go back.
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), msgTitle);
                        // Allow user to go back.
                        ExecuteBackCommand();
                    }
                }


            }
            finally
            {
                // Runs on every exit path, including the early return after the offline alert and
                // any exception thrown while loading.
                IsBusy = false;
            }
        }
        private void SetAlternativeAirport(ApplicantAddressInformationEntity result)
        {
            // The null-conditional access yields null when the record has no alternate airport, so
            // the bound text shows empty instead of throwing.
            this.AlternateAirport = result.AlternateAirport?.AirportName;
        }

        private void SetClosestAirport(ApplicantAddressInformationEntity result)
        {
            // Same null handling as the alternate airport: a missing closest airport sets
            // ClosestAirport to null.
            this.ClosestAirport = result.ClosestAirport?.AirportName;
        }

        #endregion
    }
}
