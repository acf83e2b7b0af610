/*
 * Shows one applicant on-shore experience record and lets the user go back, edit it or delete it.
 * On navigation the view model reads the applicant's identity values and the record id from the
 * navigation parameters, checks connectivity, then loads the on-shore category list and the record
 * detail one after the other. When both report status 0, it turns the record's category id into a
 * name, fills the bound detail and builds CurrentValue, which the delete command later sends to
 * the manager. The back and edit commands pass the identity values onward under the same keys this
 * page reads, and the delete and load paths react to manager status codes with alerts, back
 * navigation or logout.
 */
using MelviRix.Common.CommonServices.Finder.OnShoreCategories;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.Applicant;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Entities.Models.Logging.Applicant;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.CommonService;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Linq;
using Microsoft.AppCenter.Analytics;

namespace MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantOnShoreExperienceViewModels
{
    /// <summary>
    /// Starts with every section hidden; OnNavigatingTo shows either the detail sections or the
    /// no-record section once the load finishes.
    /// </summary>
    public class ApplicantOnShoreExperienceDetailViewModel : BaseViewModel
    {
        #region -- Public Properties declaration --

        /// <summary>
        /// The four service fields below are set once in the constructor and never reassigned.
        /// </summary>
        private ICommonServiceManager _commonServiceManager;
        private IApplicantOnShoreExperienceManager _applicantOnShoreExperienceManager;
        private INetworkConnectivity _networkConnectivity;
        private IOnShoreCategoryFinder _OnShoreCategoryFinder;

        /// <summary>
        /// Localized button caption and alert title, filled in the constructor from
        /// MESSAGE_INFO_001 and MESSAGE_INFO_002; they are empty strings until then.
        /// </summary>
        string OK = string.Empty;
        string Error = string.Empty;

        /// <summary>
        /// Snapshot of the loaded record, built only in the successful load branch and passed to
        /// DeleteApplicantOnShoreExperience; it stays null if the load failed or has not finished.
        /// </summary>
        public ApplicantOnShoreServiceValue CurrentValue { get; set; }

        /// <summary>
        /// Gets or sets the Applicant ID
        /// </summary>
        private string _DisplayID;
        /// <summary>
        /// Received from the previous page and returned unchanged in the back and edit parameters.
        /// </summary>
        public string DisplayID
        {
            get { return _DisplayID; }
            set
            {
                SetProperty(ref _DisplayID, value);
            }
        }

        /// <summary>
        /// ApplicantMainMenuTabIndex
        /// </summary>
        private int _ApplicantMainMenuTabIndex;

        /// <summary>
        /// Received on arrival and sent back unchanged in both the back and edit parameters.
        /// </summary>
        public int ApplicantMainMenuTabIndex
        {
            get { return _ApplicantMainMenuTabIndex; }
            set
            {
                SetProperty(ref _ApplicantMainMenuTabIndex, value);
            }
        }

        /// <summary>
        /// Gets or sets IsNoRecordVisible
        /// </summary>
        private bool _IsNoRecordVisible;

        /// <summary>
        /// Set true only on the load path where the detail result is null.
        /// </summary>
        public bool IsNoRecordVisible
        {
            get { return _IsNoRecordVisible; }
            set
            {
                SetProperty(ref _IsNoRecordVisible, value);
            }
        }

        /// <summary>
        /// Gets or sets IsModifyVisible
        /// </summary>
        private bool _IsModifyVisible;

        /// <summary>
        /// Set true together with IsDetailVisible, and only after both load calls report status 0.
        /// </summary>
        public bool IsModifyVisible
        {
            get { return _IsModifyVisible; }
            set
            {
                SetProperty(ref _IsModifyVisible, value);
            }
        }

        /// <summary>
        /// Gets or sets IsDetailVisible
        /// </summary>
        private bool _IsDetailVisible;

        public bool IsDetailVisible
        {
            get { return _IsDetailVisible; }
            set
            {
                SetProperty(ref _IsDetailVisible, value);
            }
        }

        /// <summary>
        /// Gets or sets OnShoreExperienceDetail
        /// </summary>
        private ApplicantOnShoreDetailEntity _OnShoreExperienceDetail = new ApplicantOnShoreDetailEntity();

        /// <summary>
        /// Starts as an empty entity so bindings have a non-null object before the detail arrives.
        /// </summary>
        public ApplicantOnShoreDetailEntity OnShoreExperienceDetail
        {
            get { return _OnShoreExperienceDetail; }
            set
            {
                SetProperty(ref _OnShoreExperienceDetail, value);
            }
        }


        /// <summary>
        /// Gets or sets the OnShoreExperience ID
        /// </summary>
        private int? _OnShoreServiceId;

        /// <summary>
        /// Nullable, so it stays null when "ApplicantOnShoreItemToDetail" is not passed, and that
        /// null then reaches both the detail and delete calls.
        /// </summary>
        public int? OnShoreServiceId
        {
            get { return _OnShoreServiceId; }
            set
            {
                SetProperty(ref _OnShoreServiceId, value);
            }
        }


        /// <summary>
        /// Gets or sets On Shore Category. This has been converted from OnShoreCategory Id
        /// </summary>
        private string _OnShoreCategory;

        /// <summary>
        /// Holds the category name that the finder resolved from the record's category id; it is
        /// also copied into CurrentValue.
        /// </summary>
        public string OnShoreCategory
        {
            get { return _OnShoreCategory; }
            set
            {
                SetProperty(ref _OnShoreCategory, value);
            }
        }

        /// <summary>
        /// CountryCode
        /// </summary>
        private string _CountryCode;

        public string CountryCode
        {
            get { return _CountryCode; }
            set
            {
                SetProperty(ref _CountryCode, value);
            }
        }

        /// <summary>
        /// Gets or sets the UserName
        /// </summary>
        private string _UserNameLocal;

        /// <summary>
        /// Read from and written back under the "UserName" key, not under its own name.
        /// </summary>
        public string UserNameLocal
        {
            get { return _UserNameLocal; }
            set
            {
                SetProperty(ref _UserNameLocal, value);
            }
        }

        /// <summary>
        /// Gets or sets IsApplicant.
        /// </summary>
        private bool _IsApplicant;

        /// <summary>
        /// Read from "IsApplicant" as a boxed bool; any other value type there makes the cast
        /// throw.
        /// </summary>
        public bool IsApplicant
        {
            get { return _IsApplicant; }
            set
            {
                SetProperty(ref _IsApplicant, value);
            }
        }

        /// <summary>
        /// Gets or sets FirstName
        /// </summary>
        private string _firstName;

        public string FirstName
        {
            get { return _firstName; }
            set
            {
                SetProperty(ref _firstName, value);
            }
        }

        /// <summary>
        /// Gets or sets LastName
        /// </summary>
        private string _lastName;

        public string LastName
        {
            get { return _lastName; }
            set
            {
                SetProperty(ref _lastName, value);
            }
        }

        /// <summary>
        /// Gets or sets a Seafarers display name
        /// </summary>
        private string _displayName;

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                SetProperty(ref _displayName, value);
            }
        }

        /// <summary>
        /// Gets or sets a Seafarers Id
        /// </summary>
        private string _userID;

        public string UserID
        {
            get { return _userID; }
            set
            {
                SetProperty(ref _userID, value);
            }
        }

        /// <summary>
        /// Gets or sets a Seafarers Profile Image
        /// </summary>
        private string _profileImage;

        public string ProfileImage
        {
            get { return _profileImage; }
            set
            {
                SetProperty(ref _profileImage, value);
            }
        }

        public string TemplateTitle
        {
            get { return "ONSHORE EXPERIENCE"; }
        }

        public string TemplateBackButton
        {
            // Returns a one-character string for a fixed code point below 0x10000, so no surrogate
            // pair is produced.
            get { return char.ConvertFromUtf32(0xF111); }
        }

        DelegateCommand _BackCommand;
        /// <summary>
        /// Created lazily on first access and then reused; EditCommand and DeleteCommand follow the
        /// same pattern.
        /// </summary>
        public DelegateCommand BackCommand =>
            _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));

        #endregion -- Public Properties declaration --

        #region -- Public Command Execution --
        /// <summary>
        /// Sends back the identity values under the same keys OnNavigatingTo reads, so the previous
        /// page receives what this page was given; the record id is not included.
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
            param.Add("DisplayID", DisplayID);
            param.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);

            // Not awaited, so this method returns before navigation completes; the delete and load
            // paths call it and then carry on or return.
            NavigationService.GoBackAsync(param);
        }

        DelegateCommand _DeleteCommand;
        public DelegateCommand DeleteCommand =>
            _DeleteCommand ?? (_DeleteCommand = new DelegateCommand(ExecuteDeleteCommand));

        /// <summary>
        /// A "NO" answer leaves the method without touching IsBusy. The try has no catch, so an
        /// exception from the manager call still leaves the method after finally clears IsBusy.
        /// </summary>
        async void ExecuteDeleteCommand()
        {
            var ConfirmResult = await PageDialogService.DisplayAlertAsync("", "Are you sure you want to delete this record?", "YES", "NO");

            if (ConfirmResult == true)
            {
                try
                {
                    IsBusy = true;

                    // Check network connection
                    if (!_networkConnectivity.CheckConnection())
                    {
                        IsBusy = false;
                        // Only this alert and its twin in OnNavigatingTo use the Error title; the
                        // other alerts pass an empty title.
                        await PageDialogService.DisplayAlertAsync(Error, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                        return;

                    }

                    // Sends both the id and the CurrentValue snapshot, so a delete issued before a
                    // successful load passes a null snapshot.
                    var DeleteResult = await _applicantOnShoreExperienceManager.DeleteApplicantOnShoreExperience(OnShoreServiceId, CurrentValue);

                    // StatusCode = 0 indcates operation is successfully
                    if (DeleteResult.StatusCode == 0)
                    {
                        // IsBusy is still true while this alert shows; the finally block clears it
                        // once the method exits.
                        await PageDialogService.DisplayAlertAsync("", "Record is successfully deleted", OK);
                        ExecuteBackCommand();
                    }
                    // StatusCode = 100 indicates Timeout error like record not exist
                    else if (DeleteResult.StatusCode == 100)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync("", MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                        ExecuteBackCommand();
                    }
                    // StatusCode = 401 indicates unauthorized error
                    else if (DeleteResult.StatusCode == 401)
                    {
                        // Logout is awaited before SetNotAuthorized runs, so the not-authorized
                        // state is set only after logout finishes; no back navigation happens
                        // here.
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync("", MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);

                        // Log out the applicant
                        await ExecuteLogOut();

                        SetNotAuthorized();
                    }
                    // Technical error
                    else
                    {
                        // Every other code, including 2 and 5, lands here and shows the same
                        // message as the no-connection case before going back.
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync("", MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                        ExecuteBackCommand();
                    }
                }

                finally
                {
                    // Runs on every exit from the try, including the early return on a missing
                    // connection, so the busy indicator never stays on.
                    IsBusy = false;
                }


            }
        }

        DelegateCommand _EditCommand;
        public DelegateCommand EditCommand =>
            _EditCommand ?? (_EditCommand = new DelegateCommand(ExecuteEditCommand));

        /// <summary>
        /// Passes the same identity values as the back command plus the record id under
        /// "ApplicantOnShoreItemToDetail", the key this page also reads, and awaits the push to the
        /// edit page.
        /// </summary>
        async void ExecuteEditCommand()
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
            param.Add("DisplayID", DisplayID);
            param.Add("ApplicantOnShoreItemToDetail", OnShoreServiceId);
            param.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);

            await NavigationService.NavigateAsync("EditApplicantOnShoreExperience", param);
        }

        #endregion -- Public Command Execution --



        #region -- Overrides --

        /// <summary>
        /// Shared services go to the base class; this class keeps only the category, on-shore
        /// manager, connectivity and finder services.
        /// </summary>
        public ApplicantOnShoreExperienceDetailViewModel(INavigationService navigationService,
                                       IPageDialogService pageDialogService,
                                       IMessageHelper messageHelperService,
                                       INotificationManager notificationManager,
                                       IConversationManager conversationManager,
                                       IAnnouncementManager announcementManager,
                                       IPinStorage pinStorage,
                                       ISettings settings,
                                       INotificationRegistrationService notificationRegistrationService,
                                       IPageTimeoutService pageTimeoutService,
                                       ICommonServiceManager commonServiceManager,
                                       IApplicantOnShoreExperienceManager applicantOnShoreExperienceManager,
                                       INetworkConnectivity networkConnectivity,
                                       IOnShoreCategoryFinder onShoreCategoryFinder,
                                       IPicture picture)
                   : base(navigationService, pageDialogService, messageHelperService, notificationManager,
                          conversationManager, announcementManager, pinStorage,
                          settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _commonServiceManager = commonServiceManager;
            _applicantOnShoreExperienceManager = applicantOnShoreExperienceManager;
            _networkConnectivity = networkConnectivity;
            _OnShoreCategoryFinder = onShoreCategoryFinder;


            // Resolved here once, before any dialog can show, because every alert in this class
            // uses these strings.
            OK = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            Error = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            // Analytics
            Analytics.TrackEvent("Applicant OnShore Experience Detail Page has been accessed");
        }

        /// <summary>
        /// This method and OnNavigatedTo add nothing to the base behavior.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// async void, so navigation continues while the loads run; the section flags and IsBusy
        /// report progress to the page instead.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Hide the sections until the detail has been loaded.
            IsModifyVisible = false;
            IsNoRecordVisible = false;
            IsDetailVisible = false;

            #region Get parameters


            // Each key is optional; a missing key leaves that property at its current value.
            if (parameters.ContainsKey("FirstName"))
            {
                this.FirstName = (string)parameters["FirstName"];
            }

            if (parameters.ContainsKey("LastName"))
            {
                this.LastName = (string)parameters["LastName"];
            }

            if (parameters.ContainsKey("SeafarerID"))
            {
                this.UserID = (string)parameters["SeafarerID"];
            }

            if (parameters.ContainsKey("DisplayedName"))
            {
                this.DisplayName = (string)parameters["DisplayedName"];
            }

            if (parameters.ContainsKey("UserName"))
            {
                this.UserNameLocal = (string)parameters["UserName"];
            }

            if (parameters.ContainsKey("ProfilePicture"))
            {
                this.ProfileImage = (string)parameters["ProfilePicture"];
            }

            if (parameters.ContainsKey("CountryCode"))
            {
                this.CountryCode = (string)parameters["CountryCode"];
            }

            // Identify if the login user is applicant or clientapp user
            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"];
            }

            if (parameters.ContainsKey("ApplicantOnShoreItemToDetail"))
            {
                // Unboxes to int, so a null or non-int value under this key throws before any
                // loading starts.
                OnShoreServiceId = (int)parameters["ApplicantOnShoreItemToDetail"];
            }

            if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
            {
                ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
            }

            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }

            #endregion

            #region // DataBind
            // Every branch below clears IsBusy before it alerts or returns.
            IsBusy = true;

            // Check network connection
            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(Error, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                return;
            }

            // The category list is fetched first and the detail second; both results are needed
            // before any branch is chosen.
            var listOnShoreCategory = await _commonServiceManager.GetListOnShoreCategory();

            var applicantOnShoreExperienceDetail
                = await _applicantOnShoreExperienceManager.GetApplicantOnShoreExperienceDetail(OnShoreServiceId);

            // Success needs both calls at status 0. For example, category 0 with detail 100 fails
            // this test and is handled by the timeout branch.
            if (listOnShoreCategory.StatusCode == 0
                && applicantOnShoreExperienceDetail.response.StatusCode == 0)
            {
                IsBusy = false;

                if (applicantOnShoreExperienceDetail == null)
                {
                    IsNoRecordVisible = true;

                    return;
                }

                // Setting the property raises change notification, so bound fields refresh from
                // the new entity.
                OnShoreExperienceDetail = applicantOnShoreExperienceDetail;

                //convert OnshoreID to string
                OnShoreCategory = _OnShoreCategoryFinder.FindCategoryFromListOnShoreCategory(listOnShoreCategory.OnShoreCategories, applicantOnShoreExperienceDetail.ApplicantOnShoreExperience.OnShoreCategoryId);

                IsModifyVisible = true;
                IsDetailVisible = true;
                // Captures the values the delete call receives. string.Format with "{0}" turns a
                // null date into an empty string instead of failing.
                CurrentValue = new ApplicantOnShoreServiceValue
                {
                    Company = applicantOnShoreExperienceDetail.ApplicantOnShoreExperience.Company,
                    OnShoreCategory = this.OnShoreCategory,
                    Position = applicantOnShoreExperienceDetail.ApplicantOnShoreExperience.Position,
                    ServiceDateFrom = string.Format("{0}", applicantOnShoreExperienceDetail.ApplicantOnShoreExperience.ServiceDateFrom),
                    ServiceDateTo = string.Format("{0}", applicantOnShoreExperienceDetail.ApplicantOnShoreExperience.ServiceDateTo)
                };

                return;
            }

            // StatusCode = 5 indicates Invalid response from iOSS
            else if (listOnShoreCategory.StatusCode == 5 || applicantOnShoreExperienceDetail.StatusCode == 5)
            {
                IsBusy = false;
                return;
            }

            // StatusCode = 100 indicates Timeout error
            else if (listOnShoreCategory.StatusCode == 100 || applicantOnShoreExperienceDetail.StatusCode == 100)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync("", MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                ExecuteBackCommand();
                return;
            }

            // StatusCode = 401 indicates unauthorized error
            else if (listOnShoreCategory.StatusCode == 401 || applicantOnShoreExperienceDetail.StatusCode == 401)
            {
                // As on the delete path, logout is awaited before SetNotAuthorized, and the user
                // stays on this page.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync("", MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);

                // log out the applicant
                await ExecuteLogOut();

                SetNotAuthorized();

                return;
            }

            // StatusCode = 2 indicates Technical error
            else if (listOnShoreCategory.StatusCode == 2 || applicantOnShoreExperienceDetail.StatusCode == 2)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync("", MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                ExecuteBackCommand();
                return;
            }

            // Technical error
            else
            {
                // Any code not matched above, such as an unknown non-zero status, shows the
                // MESSAGE_ERROR_011 text and returns to the previous page.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync("", MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                ExecuteBackCommand();
                return;
            }
            #endregion
        }
        #endregion


    }


}
