/*
 * Shows one job posting to an applicant and lets them apply for it or withdraw an earlier
 * application. On navigation, OnNavigatingTo resets the view state and copies user details and
 * origin flags from the navigation parameters. It then fetches the job and its required documents
 * through the job board manager and fills the display collections along one of three paths, chosen
 * by where the page was opened from. For jobs opened from the job board, it also loads the
 * applicant's profile and passed documents, then colors the rank, nationality, experience and each
 * document that the applicant does not meet. The Back, Apply and Withdraw commands share the user
 * details captured on arrival, hand them back through GoBackAsync, and map server status codes to
 * alerts, with Unauthorized leading to a logout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.Common.ItemConstants;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.Applicant.ApplicantJob;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantOtherInformation;
using MelviRix.Entities.CommonEntities.VesselTypes;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Applicant.ApplicantJobBoard;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserProfile;
using MelviRix.Models.Applicant.ApplicantJob;
using MelviRix.Models.CustomControlsModels;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
namespace MelviRix.ViewModels.ApplicantViewModels.JobViewModels
{
    /// <summary>
    /// View model for the applicant job detail page. Its state is rebuilt on each OnNavigatingTo,
    /// and the commands rely on JobDetail and UserID being filled by that load before they run.
    /// </summary>
    public class JobDetailViewModel : BaseViewModel
    {

        #region Variables
        /// <summary>
        /// Services set once in the constructor. The connectivity check is repeated before each
        /// server round trip in the commands, on navigation and before the profile comparison.
        /// </summary>
        private INetworkConnectivity _networkConnectivity;
        private IApplicantJobBoardManager _applicantJobBoardManager;
        private IUserProfileManager _userProfileManager;

        /// <summary>
        /// Rebuilt by OrganizeVesselTypes on every successful load, with one bulleted line per
        /// vessel type.
        /// </summary>
        private SmartObservableCollection<MultipleFormattedLabelModel> _formattedVesselTypes;
        /// <summary>
        /// Confirm button text for every alert on this page, looked up once in the constructor from
        /// the message helper.
        /// </summary>
        private string OK = string.Empty;
        private string Error = string.Empty;

        private bool _IsCrewNationalityVisible;
        private string _DisplayID;
        private int _ApplicantMainMenuTabIndex;
        private bool _IsDocumentRequirementsVisible;
        private Color _lblDocumentRequirementsColor;
        private bool _IsVesselTypeVisible;
        /// <summary>
        /// Height for the required documents list, set by OrganizeLVHeight at 29 units per
        /// document.
        /// </summary>
        private int _LVHeight;
        private bool _IsRecordVisible;
        private bool _IsNoRecordVisible;
        /// <summary>
        /// One entry per required document. OrganizeDocuments fills it in black, and
        /// OrganizeRequiredItems may recolor entries the applicant has not passed.
        /// </summary>
        private SmartObservableCollection<ApplicantJobRequiredDocumentsModel> _ListOfJobRequiredDocuments;
        /// <summary>
        /// Holds the applicant's own rank, country and experience values that were compared against
        /// the job.
        /// </summary>
        private ApplicantCurrentRequirementsModel _RequirementMapping;
        /// <summary>
        /// Starts true after InitializeProperties. It is cleared only when the job can be applied
        /// for or the page was opened from the applications list.
        /// </summary>
        private bool _CannotApplyDisclaimer;
        private bool _IsWithdrawButtonVisible;
        private string _CountryCode;
        private string _UserNameLocal;
        private bool _IsApplicant;
        private string _firstName;
        private string _lastName;
        private string _displayName;
        private string _userID;
        private string _profileImage;
        /// <summary>
        /// These three label colors start black and switch to the mismatch color #b20000 when the
        /// applicant does not meet that requirement.
        /// </summary>
        private Color _ExperienceColor = Color.Black;
        private Color _NationalityColor = Color.Black;
        private Color _RankColor = Color.Black;
        private bool _IsApplyButtonVisible;
        private JobDetailEntity _JobDetail;
        private string _ListOfRequirements;
        /// <summary>
        /// Origin flags read from the navigation parameters. They choose the loading path in
        /// OnNavigatingTo and which flag ExecuteBackCommand sends back.
        /// </summary>
        private bool _IsFromJobBoard;
        private bool _IsFromRecommendedJob;
        private bool _IsFromApplicationJob;
        private bool _IsVacancyVisible;
        private SmartObservableCollection<MultipleFormattedLabelModel> _formattedCountries;
        /// <summary>
        /// Deadline text shown on the page: either the job's EndDate as day.month.four-digit year,
        /// or the word None.
        /// </summary>
        private string _ApplicantDeadline;
        #endregion

        #region Properties
        #region Primary Keys

        /// <summary>
        /// Job id from the ID parameter. InitializeProperties does not reset it, so a value from an
        /// earlier arrival stays if a later navigation omits the key. While it is null, nothing is
        /// fetched.
        /// </summary>
        public int? ID { get; set; }

        #endregion

        #region Public Properties

        public SmartObservableCollection<MultipleFormattedLabelModel> formattedVesselTypes
        {
            get { return _formattedVesselTypes; }
            set { SetProperty(ref _formattedVesselTypes, value); }
        }


        /// <summary>
        /// Stays false when the job lists no countries; set true by OrganizeNationalities
        /// otherwise.
        /// </summary>
        public bool IsCrewNationalityVisible
        {
            get { return _IsCrewNationalityVisible; }
            set { SetProperty(ref _IsCrewNationalityVisible, value); }
        }
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }
        public int ApplicantMainMenuTabIndex
        {
            get { return _ApplicantMainMenuTabIndex; }
            set { SetProperty(ref _ApplicantMainMenuTabIndex, value); }
        }
        /// <summary>
        /// Visible by default after the reset. It is hidden only when the job has zero required
        /// documents.
        /// </summary>
        public bool IsDocumentRequirementsVisible
        {
            get { return _IsDocumentRequirementsVisible; }
            set { SetProperty(ref _IsDocumentRequirementsVisible, value); }
        }
        public Color lblDocumentRequirementsColor
        {
            get { return _lblDocumentRequirementsColor; }
            set { SetProperty(ref _lblDocumentRequirementsColor, value); }
        }

        public bool IsVesselTypeVisible
        {
            get { return _IsVesselTypeVisible; }
            set { SetProperty(ref _IsVesselTypeVisible, value); }
        }
        public int LVHeight
        {
            get { return _LVHeight; }
            set { SetProperty(ref _LVHeight, value); }
        }
        /// <summary>
        /// IsRecordVisible and IsNoRecordVisible are both false after the reset. A successful load
        /// sets the first, and a null detail sets the second.
        /// </summary>
        public bool IsRecordVisible
        {
            get { return _IsRecordVisible; }
            set { SetProperty(ref _IsRecordVisible, value); }
        }
        public bool IsNoRecordVisible
        {
            get { return _IsNoRecordVisible; }
            set { SetProperty(ref _IsNoRecordVisible, value); }
        }

        public SmartObservableCollection<ApplicantJobRequiredDocumentsModel> ListOfJobRequiredDocuments
        {
            get { return _ListOfJobRequiredDocuments; }
            set { SetProperty(ref _ListOfJobRequiredDocuments, value); }
        }
        public Color ExperienceColor
        {
            get { return _ExperienceColor; }
            set { SetProperty(ref _ExperienceColor, value); }
        }
        public Color NationalityColor
        {
            get { return _NationalityColor; }
            set { SetProperty(ref _NationalityColor, value); }
        }
        public Color RankColor
        {
            get { return _RankColor; }
            set { SetProperty(ref _RankColor, value); }
        }

        public ApplicantCurrentRequirementsModel RequirementMapping
        {
            get { return _RequirementMapping; }
            set { SetProperty(ref _RequirementMapping, value); }
        }

        /// <summary>
        /// Drives the note telling the applicant they cannot apply. See the condition in
        /// OnNavigatingTo.
        /// </summary>
        public bool CannotApplyDisclaimer
        {
            get { return _CannotApplyDisclaimer; }
            set { SetProperty(ref _CannotApplyDisclaimer, value); }
        }
        /// <summary>
        /// Shown only for jobs opened from the applications list whose StatusId is Potential.
        /// </summary>
        public bool IsWithdrawButtonVisible
        {
            get { return _IsWithdrawButtonVisible; }
            set { SetProperty(ref _IsWithdrawButtonVisible, value); }
        }
        /// <summary>
        /// The user detail properties below are copied from navigation parameters on arrival and
        /// passed back unchanged on Back, so the previous page can restore its header.
        /// </summary>
        public string CountryCode
        {
            get { return _CountryCode; }
            set { SetProperty(ref _CountryCode, value); }
        }
        public string UserNameLocal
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
            get
            {
                return _firstName;
            }
            set { SetProperty(ref _firstName, value); }
        }

        public string LastName
        {
            get
            {
                return _lastName;
            }
            set { SetProperty(ref _lastName, value); }
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set { SetProperty(ref _displayName, value); }
        }

        public string UserID
        {
            get
            {
                return _userID;
            }
            set { SetProperty(ref _userID, value); }
        }

        public string ProfileImage
        {
            get
            {
                return _profileImage;
            }
            set { SetProperty(ref _profileImage, value); }
        }

        /// <summary>
        /// Fixed header text for the page template.
        /// </summary>
        public string TemplateTitle => "JOB BOARD";
        /// <summary>
        /// Character code shown on the back button of the page template.
        /// </summary>
        public string TemplateBackButton => "\xf111";
        public bool IsApplyButtonVisible
        {
            get { return _IsApplyButtonVisible; }
            set { SetProperty(ref _IsApplyButtonVisible, value); }
        }
        /// <summary>
        /// Replaced with an empty entity on reset and with the server result on a successful load.
        /// Apply and Withdraw read its ids and name.
        /// </summary>
        public JobDetailEntity JobDetail
        {
            get { return _JobDetail; }
            set { SetProperty(ref _JobDetail, value); }
        }
        public string ListOfRequirements
        {
            get { return _ListOfRequirements; }
            set { SetProperty(ref _ListOfRequirements, value); }
        }
        public bool IsFromJobBoard
        {
            get { return _IsFromJobBoard; }
            set { SetProperty(ref _IsFromJobBoard, value); }
        }
        public bool IsFromRecommendedJob
        {
            get { return _IsFromRecommendedJob; }
            set { SetProperty(ref _IsFromRecommendedJob, value); }
        }
        public bool IsFromApplicationJob
        {
            get { return _IsFromApplicationJob; }
            set { SetProperty(ref _IsFromApplicationJob, value); }
        }
        public bool IsVacancyVisible
        {
            get { return _IsVacancyVisible; }
            set { SetProperty(ref _IsVacancyVisible, value); }
        }
         /// <summary>
         /// Rebuilt only when the job lists at least one country; otherwise the previous collection
         /// is kept.
         /// </summary>
         public SmartObservableCollection<MultipleFormattedLabelModel> formattedCountries
        {
            get { return _formattedCountries; }
            set { SetProperty(ref _formattedCountries, value); }
        }
        public string ApplicantDeadline
        {
            get { return _ApplicantDeadline; }
            set { SetProperty(ref _ApplicantDeadline, value); }
        }
       
        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Adds three services to the base set, resolves the confirm text once, and records an
        /// analytics event each time a view model is constructed.
        /// </summary>
        public JobDetailViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IConversationManager conversationManager, IAnnouncementManager announcementManager, IPinStorage pinStorage, ISettings settings, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, INetworkConnectivity networkConnectivity, IApplicantJobBoardManager applicantJobBoardManager, IPicture picture, IUserProfileManager userProfileManager)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _networkConnectivity = networkConnectivity;
            _applicantJobBoardManager = applicantJobBoardManager;
            _userProfileManager = userProfileManager;
            OK = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            Error = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            Analytics.TrackEvent("Applicant Job Detail has been accessed");
        }

        #endregion

        #region Commands

        /// <summary>
        /// Commands are created lazily on first access and then reused for the page's lifetime.
        /// </summary>
        private DelegateCommand _BackCommand;
        public DelegateCommand BackCommand
        {
            get
            {
                if (_BackCommand == null)
                {
                    _BackCommand = new DelegateCommand(ExecuteBackCommand);
                }
                return _BackCommand;
            }
        }
        /// <summary>
        /// Returns to the previous page with the user details received on arrival. Only one origin
        /// flag is sent, checked in the order job board, recommended, applications. The
        /// applications flag is sent from the final branch even when it is false.
        /// </summary>
        private async void ExecuteBackCommand()
        {
            var navParamsback = new NavigationParameters();
            navParamsback.Add("DisplayedName", DisplayName);
            navParamsback.Add("ProfilePicture", ProfileImage);
            navParamsback.Add("CountryCode", CountryCode);
            navParamsback.Add("SeafarerID", UserID);
            navParamsback.Add("UserName", UserNameLocal);
            navParamsback.Add("FirstName", FirstName);
            navParamsback.Add("LastName", LastName);
            navParamsback.Add("IsApplicant", IsApplicant);
            navParamsback.Add("DisplayID", DisplayID);
            // The tab index is passed back as received so the previous page can reselect it.
            navParamsback.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            if (IsFromJobBoard)
            {
                navParamsback.Add("IsFromJobBoard", IsFromJobBoard);
            }
            else if (IsFromRecommendedJob)
            {
                navParamsback.Add("IsFromRecommendedJob", IsFromRecommendedJob);
            }
            else
            {
                navParamsback.Add("IsFromApplicationJob", IsFromApplicationJob);
            }
            await NavigationService.GoBackAsync(navParamsback);
        }

        private DelegateCommand _ApplyCommand;
        public DelegateCommand ApplyCommand
        {
            get
            {
                if (_ApplyCommand == null)
                {
                    _ApplyCommand = new DelegateCommand(ExecuteApplyCommand);
                }
                return _ApplyCommand;
            }
        }
        /// <summary>
        /// Confirms, then sends the application with the user id, recruitment process id, rank id
        /// and job name. Every outcome except a cancel or an Unauthorized code ends by going back
        /// to the previous page.
        /// </summary>
        private async void ExecuteApplyCommand()
        {
            // Busy is raised before the connectivity check and cleared in each branch before its
            // alert, so the alert is never hidden behind the busy indicator.
            IsBusy = true;

            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                ExecuteBackCommand();
                return;
            }

            // With both accept and cancel buttons, DisplayAlertAsync returns true for OK and false
            // for CANCEL.
            bool GetResult = await PageDialogService.DisplayAlertAsync(string.Empty, "Are you sure you want to apply for the job?", OK, "CANCEL");
            if (GetResult)
            {
                AppliedJobResultEntity ApplyTheJob = await _applicantJobBoardManager.ApplyJob(UserID, JobDetail.RecruitmentProcessId, JobDetail.RankId, JobDetail.Name);
                // Only OK counts as success. BadRequest, DBConcurrency, NotFound and any other
                // code all show the same generic error and go back.
                if (ApplyTheJob.StatusCode == (int)StatusCodeEnum.OK)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, "You have successfully sent an application", OK);
                    ExecuteBackCommand();
                }
                else if (ApplyTheJob.StatusCode == (int)StatusCodeEnum.BadRequest)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    ExecuteBackCommand();
                }
                else if (ApplyTheJob.StatusCode == (int)StatusCodeEnum.DBConcurrency)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    ExecuteBackCommand();
                }
                else if (ApplyTheJob.StatusCode == (int)StatusCodeEnum.Unauthorized)
                {

                    // Unauthorized logs the user out and marks the session unauthorized instead of
                    // going back.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                    await ExecuteLogOut();
                    SetNotAuthorized();
                }
                else if (ApplyTheJob.StatusCode == (int)StatusCodeEnum.NotFound)
                {

                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    ExecuteBackCommand();
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    ExecuteBackCommand();
                }
            }
            else
            {
                // A cancelled confirmation only clears busy and leaves the page as it is.
                IsBusy = false;
            }
        }

        private DelegateCommand _WithdrawCommand;
        public DelegateCommand WithdrawCommand
        {
            get
            {
                if (_WithdrawCommand == null)
                {
                    _WithdrawCommand = new DelegateCommand(ExecuteWithdrawCommand);
                }
                return _WithdrawCommand;
            }
        }
        /// <summary>
        /// Withdraws the application identified by JobDetail.ID, sent as a string together with the
        /// job name. Status codes are handled exactly as in ExecuteApplyCommand.
        /// </summary>
        private async void ExecuteWithdrawCommand()
        {
            IsBusy = true;
            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                ExecuteBackCommand();
                return;
            }

            // A detail without an ID has nothing to withdraw, so the user is told and sent back
            // without a server call.
            if (JobDetail.ID == null)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, "Seems like the job is not already available", OK);
                ExecuteBackCommand();
            }
            else
            {
                // Value is read only after the null check above, so it cannot throw here.
                AppliedJobWithdrawResultEntity GetResult = await _applicantJobBoardManager.WithdrawJobApplication((JobDetail.ID).Value.ToString(), JobDetail.Name);
                if (GetResult.StatusCode == (int)StatusCodeEnum.OK)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, "You have withdrawn your application", OK);
                    ExecuteBackCommand();
                }
                else if (GetResult.StatusCode == (int)StatusCodeEnum.BadRequest)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    ExecuteBackCommand();
                }
                else if (GetResult.StatusCode == (int)StatusCodeEnum.DBConcurrency)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    ExecuteBackCommand();
                }
                else if (GetResult.StatusCode == (int)StatusCodeEnum.Unauthorized)
                {

                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                    await ExecuteLogOut();
                    SetNotAuthorized();
                }
                else if (GetResult.StatusCode == (int)StatusCodeEnum.NotFound)
                {

                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    ExecuteBackCommand();
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    ExecuteBackCommand();
                }
            }
        }
        #endregion

        #region Overrides

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Async void lifecycle hook: the caller cannot await it, so the page can appear before the
        /// fetch ends, and IsBusy covers the wait. Parameters are read first, then connectivity is
        /// checked, then the job is loaded.
        /// </summary>
        public async override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Resets flags and colors before reading parameters, so a reused view model does not
            // keep the previous job's state. Parameters then override the reset origin and apply
            // flags.
            InitializeProperties();
            #region Parameters Checking

            #region User Details
            // Each key is optional. A missing key leaves the property at its reset value, or, for
            // user fields that InitializeProperties does not touch, at the value from an earlier
            // arrival.
            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }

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
                // Direct casts throw InvalidCastException if a caller passes a value of another
                // type under the key.
                IsApplicant = (bool)parameters["IsApplicant"];
            }

            if (parameters.ContainsKey("ID"))
            {
                ID = (int)parameters["ID"];
            }

            if (parameters.ContainsKey("IsFromJobBoard"))
            {
                IsFromJobBoard = (bool)parameters["IsFromJobBoard"];
            }

            if (parameters.ContainsKey("IsFromRecommendedJob"))
            {
                IsFromRecommendedJob = (bool)parameters["IsFromRecommendedJob"];
            }

            if (parameters.ContainsKey("IsFromApplicationJob"))
            {
                IsFromApplicationJob = (bool)parameters["IsFromApplicationJob"];
            }

            // CanApply drives both the apply button and, further down, whether the disclaimer is
            // cleared.
            if (parameters.ContainsKey("CanApply"))
            {
                IsApplyButtonVisible = (bool)parameters["CanApply"];
            }


            if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
            {
                ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
            }
            #endregion


            // Without a connection the user is alerted and sent back before any fetch, with the
            // parameters already stored for the back navigation.
            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                ExecuteBackCommand();
                return;
            }

            #endregion
            // The disclaimer stays shown only when the job cannot be applied for and the page did
            // not come from the applications list. For example, CanApply false from the job board
            // keeps it; CanApply true clears it.
            if (IsApplyButtonVisible || IsFromApplicationJob)
            {
                CannotApplyDisclaimer = false;
            }
            #region Actual Fetching of Details
            // Without an ID nothing is fetched, so IsRecordVisible and IsNoRecordVisible both stay
            // false from the reset.
            if (ID != null)
            {
                IsBusy = true;
                JobDetailEntity GetResult = new JobDetailEntity();
                ApplicantRequiredJobDocumentsEntity GetJobDocuments = new ApplicantRequiredJobDocumentsEntity();
                GetResult = await _applicantJobBoardManager.GetJobDetail((int)ID, UserID, IsFromApplicationJob);
                // From the applications list, documents are looked up by the ManPowerRequirementId
                // returned in the detail. Otherwise the navigation ID itself is used for the
                // lookup.
                if (IsFromApplicationJob)
                {
                    GetJobDocuments = await _applicantJobBoardManager.GetJobDocumentsRequirement(GetResult.ManPowerRequirementId);  
                }
                else
                {
                   GetJobDocuments = await _applicantJobBoardManager.GetJobDocumentsRequirement((int)ID); 
                }

                // A null detail shows the no-record state and stops without an alert.
                if (GetResult == null)
                {
                    IsNoRecordVisible = true;
                    IsRecordVisible = false;
                    IsBusy = false;
                    return;
                }
                // Both calls must succeed. The detail's code is read from StatusCode, while the
                // documents' success code is read from its response object.
                if (GetResult.StatusCode == (int)StatusCodeEnum.OK && GetJobDocuments.response.StatusCode == (int)StatusCodeEnum.OK)
                {
                    JobDetail = GetResult;
                    if (JobDetail.EndDate != null)
                    {
                        ApplicantDeadline = string.Format("{0:dd.MM.yyyy}", JobDetail.EndDate);
                    }
                    else
                    {
                        ApplicantDeadline = "None";
                    }

                    // Only a zero count hides the section; any other count leaves it visible from
                    // the reset.
                    int DocumentRequiredCount = GetJobDocuments.DocumentList.Count;
                    if (DocumentRequiredCount.Equals(0))
                    {
                        IsDocumentRequirementsVisible = false;
                    }

                    // Vessel types are organized on every path; the steps below differ by origin.
                    OrganizeVesselTypes();

                    // From the applications list: a plain black document list, the status label,
                    // the withdraw button for Potential jobs, and uncolored nationalities. The
                    // recommended path is the same without the status and withdraw steps. The job
                    // board path compares the job against the applicant's profile.
                    if (IsFromApplicationJob)
                    {
                        OrganizeDocuments(GetJobDocuments);
                        OrganizeLVHeight(ListOfJobRequiredDocuments.Count());
                        OrganizeAppliedJobStatusName();
                        // Withdrawal is offered only while the application is still in the
                        // Potential status.
                        if (JobDetail.StatusId == (int)(ApplicantJobStatusEnum.Potential))
                        {
                            IsWithdrawButtonVisible = true;
                        }
                        OrganizeNationalities();
                    }
                    else if (IsFromRecommendedJob)
                    {
                        OrganizeDocuments(GetJobDocuments);
                        OrganizeLVHeight(ListOfJobRequiredDocuments.Count());
                        OrganizeNationalities();
                    }
                    else
                    {
                        // Awaited, so the vacancy and record visibility below are set only after
                        // the comparison finishes or its error alert is dismissed.
                        await OrganizeJobDetailRequiredRequirements(GetJobDocuments); 
                    }
                    // A null NoRequired counts as 0, so the vacancy row appears only for a
                    // positive count.
                    int DocumentVacancy = JobDetail.NoRequired ?? 0;
                    if (DocumentVacancy > 0)
                    {
                        IsVacancyVisible = true;
                    }
                    IsRecordVisible = true;
                }
                else if (GetResult.StatusCode == (int)StatusCodeEnum.BadRequest || GetJobDocuments.StatusCode == (int)StatusCodeEnum.BadRequest)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    ExecuteBackCommand();
                }
                else if (GetResult.StatusCode == (int)StatusCodeEnum.DBConcurrency || GetJobDocuments.StatusCode == (int)StatusCodeEnum.DBConcurrency)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    ExecuteBackCommand();
                }
                else if (GetResult.StatusCode == (int)StatusCodeEnum.Unauthorized || GetJobDocuments.StatusCode == (int)StatusCodeEnum.Unauthorized)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                    await ExecuteLogOut();
                    SetNotAuthorized();
                }
                else if (GetResult.StatusCode == (int)StatusCodeEnum.NotFound || GetJobDocuments.StatusCode == (int)StatusCodeEnum.NotFound)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    ExecuteBackCommand();
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    ExecuteBackCommand();
                }

                // Busy is cleared on every path that reaches this point, including success, which
                // has no alert of its own.
                IsBusy = false;
                GetResult = null;
            }
            #endregion


        }

        #endregion

        #region Methods

        /// <summary>
        /// Always replaces the collection first, so a job without vessel types shows an empty list
        /// instead of the previous job's. Each type becomes a 13-point black bullet line ending in
        /// a newline.
        /// </summary>
        private void OrganizeVesselTypes()
        {
            formattedVesselTypes = new SmartObservableCollection<MultipleFormattedLabelModel>();
            if (JobDetail.VesselTypes == null || JobDetail.VesselTypes.Count.Equals(0))
            {
                return;
            }
            foreach (VesselTypeEntity VesselType in JobDetail.VesselTypes)
            {
                var _item = new MultipleFormattedLabelModel
                {
                    FontSize = 13,
                    ForegroundColor = Color.Black,
                    Text = $"•  {VesselType.VesselTypeDescription}" + "\n",
                };
                formattedVesselTypes.Add(_item);
            }
        }
        /// <summary>
        /// Lists the allowed crew nationalities as bullets. Without a CountryId every entry is
        /// black. With one, every country whose id differs is drawn in the mismatch color, so only
        /// the applicant's own country stays black. For example, applicant country 7 and allowed
        /// countries 7 and 12 give a black 7 and a colored 12.
        /// </summary>
        private void OrganizeNationalities(int? CountryId = null)
        {
            var CountryList = JobDetail.Countries;
            // An empty list hides the section and returns before the collection is rebuilt.
            if (JobDetail.Countries.Count.Equals(0))
            {
                IsCrewNationalityVisible = false;
                return;
            }
            IsCrewNationalityVisible = true;
            formattedCountries = new SmartObservableCollection<MultipleFormattedLabelModel>();

            foreach (CountryEntity Countries in CountryList)
            {
                Color color = Color.Black;
                if (CountryId != null)
                {

                    if (!CountryId.Value.Equals(Countries.CountryId))
                    {
                        color = Color.FromHex("#b20000");
                    }
                }
                var _item = new MultipleFormattedLabelModel
                {
                    FontSize = 13,
                    ForegroundColor = color,
                    Text = $"•  {Countries.CountryName}" + "\n",
                };
                formattedCountries.Add(_item);
            }
        }
        /// <summary>
        /// Puts visibility flags, origin flags, colors and JobDetail back to their defaults before
        /// each load. The user detail fields and ID are not touched here.
        /// </summary>
        private void InitializeProperties()
        {
            IsCrewNationalityVisible = false;
            IsVesselTypeVisible = false;
            IsFromJobBoard = false;
            IsFromApplicationJob = false;
            IsFromRecommendedJob = false;
            JobDetail = new JobDetailEntity();
            IsApplyButtonVisible = false;
            IsVacancyVisible = false;
            // The disclaimer defaults to shown; OnNavigatingTo clears it when the job can be
            // applied for.
            CannotApplyDisclaimer = true;
            IsRecordVisible = false;
            IsNoRecordVisible = false;
            IsWithdrawButtonVisible = false;
            RankColor = Color.Black;
            ExperienceColor = Color.Black;
            NationalityColor = Color.Black;
            lblDocumentRequirementsColor = Color.Black;
            // The documents section defaults to visible; only a zero document count hides it.
            IsDocumentRequirementsVisible = true;


        }

        /// <summary>
        /// Used only on the job board path. It loads the applicant's other information, personal
        /// details and passed documents one after another, then hands all three to
        /// OrganizeRequiredItems when the first two return OK and the documents return OK in their
        /// response or NoRecordFound at the top level. Any other combination falls through to the
        /// same ordered error mapping as the detail load, checked across the three results.
        /// </summary>
        private async Task OrganizeJobDetailRequiredRequirements(ApplicantRequiredJobDocumentsEntity GetJobDocuments)
        {
            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                ExecuteBackCommand();
                return;
            }

            ApplicantOtherInformationEntity ApplicantOtherInformation = await _userProfileManager.GetApplicantOtherInformation();
            GeneralInfoEntity ApplicantBasicInformation = await _userProfileManager.GetSeafarerPesonalDetails(string.Empty, true);
            ApplicantJobDocumentsEntity ApplicantDocuments = await _applicantJobBoardManager.GetApplicantListOfPassedJobDocuments(UserID);
            if (ApplicantOtherInformation.StatusCode == (int)StatusCodeEnum.OK && ApplicantBasicInformation.StatusCode == (int)StatusCodeEnum.OK)
            {
                // NoRecordFound still counts as success here, because an applicant with no passed
                // documents is compared against every required document.
                if (ApplicantDocuments.response.StatusCode == (int)StatusCodeEnum.OK || ApplicantDocuments.StatusCode == (int)(StatusCodeEnum.NoRecordFound))
                {
                    OrganizeRequiredItems(ApplicantOtherInformation, ApplicantBasicInformation, GetJobDocuments, ApplicantDocuments);
                    // Returning here skips the error mapping below, so a successful comparison
                    // shows no alert.
                    return;
                }

            }

            if (ApplicantOtherInformation.StatusCode == (int)StatusCodeEnum.BadRequest || ApplicantBasicInformation.StatusCode == (int)StatusCodeEnum.BadRequest || ApplicantDocuments.StatusCode == (int)StatusCodeEnum.BadRequest)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                ExecuteBackCommand();
            }
            else if (ApplicantOtherInformation.StatusCode == (int)StatusCodeEnum.DBConcurrency || ApplicantBasicInformation.StatusCode == (int)StatusCodeEnum.DBConcurrency || ApplicantDocuments.StatusCode == (int)StatusCodeEnum.DBConcurrency)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                ExecuteBackCommand();
            }
            else if (ApplicantOtherInformation.StatusCode == (int)StatusCodeEnum.Unauthorized || ApplicantBasicInformation.StatusCode == (int)StatusCodeEnum.Unauthorized || ApplicantDocuments.StatusCode == (int)StatusCodeEnum.Unauthorized)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                await ExecuteLogOut();
                SetNotAuthorized();
            }
            else if (ApplicantOtherInformation.StatusCode == (int)StatusCodeEnum.NotFound || ApplicantBasicInformation.StatusCode == (int)StatusCodeEnum.NotFound || ApplicantDocuments.StatusCode == (int)StatusCodeEnum.NotFound)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                ExecuteBackCommand();
            }
            else
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                ExecuteBackCommand();
            }

        }

        /// <summary>
        /// Replaces the list with one black entry per required document, in the order received.
        /// Entries are later found and recolored by DocumentId.
        /// </summary>
        private void OrganizeDocuments(ApplicantRequiredJobDocumentsEntity getJobDocuments)
        {
            ListOfJobRequiredDocuments = new SmartObservableCollection<ApplicantJobRequiredDocumentsModel>();
            foreach (ApplicantRequiredJobDocumentEntity requiredDocument in getJobDocuments.DocumentList)
            {
                ListOfJobRequiredDocuments.Add(new ApplicantJobRequiredDocumentsModel
                {
                    DocumentColor = Color.Black,
                    DocumentId = requiredDocument.DocumentId,
                    DocumentName = requiredDocument.DocumentName
                });
            }
        }
        /// <summary>
        /// Maps StatusId to a label by position. Enum.GetValues lists the enum's values sorted by
        /// value, the position of StatusId among them is found, and the label at that same index is
        /// used. For example, if StatusId is the third value, the label is Pending Further
        /// Evaluation. The seven labels must therefore follow the enum's value order.
        /// </summary>
        public void OrganizeAppliedJobStatusName()
        {
            List<string> FullListOfStatus = Enum.GetValues(typeof(ApplicantJobStatusEnum)).Cast<int>().Select(x => x.ToString()).ToList();
            string[] StatusName = { "Application Sent", "Reserved", "Pending Further Evaluation", "Rejected", "Rejected", "Cancelled", "Pending" };

            var IndexOfStatus = FullListOfStatus.FindIndex(x => x.Equals(JobDetail.StatusId.ToString()));

            JobDetail.Status = StatusName[IndexOfStatus];
        }
        /// <summary>
        /// Each document row takes 29 units (14 + 15). For example, 3 documents give a height of
        /// 87, and zero documents give 0.
        /// </summary>
        private void OrganizeLVHeight(int DocumentRequiredCount)
        {
            LVHeight = (DocumentRequiredCount * 14) + (DocumentRequiredCount * 15);
        }
        /// <summary>
        /// Compares the applicant with the job and colors each requirement not met. The rank must
        /// equal the job's rank, the country must be in the allowed list, the experience id must be
        /// at least the job's, and each required document must be among the applicant's passed
        /// documents. An exception stops the comparison where it occurs, and any colors already set
        /// remain.
        /// </summary>
        private void OrganizeRequiredItems(ApplicantOtherInformationEntity ApplicantOtherInformation, GeneralInfoEntity ApplicantBasicInformation, ApplicantRequiredJobDocumentsEntity RequiredJobDocuments, ApplicantJobDocumentsEntity ApplicantDocuments)
        {
            RequirementMapping = new ApplicantCurrentRequirementsModel();
            int DocumentMismatchCount = 0;
            ApplicantOtherInformation.OrganizeData();
            ApplicantBasicInformation.OrganizeItems();

            try
            {
                // A missing rank counts as a mismatch, the same as a rank different from the
                // job's.
                if (ApplicantOtherInformation.SelectedRank1 != null && ApplicantOtherInformation.SelectedRank1.RankId != null)
                {
                    RequirementMapping.RankId = ApplicantOtherInformation.SelectedRank1.RankId;
                    if (!RequirementMapping.RankId.Equals(JobDetail.RankId))
                    {
                        RankColor = Color.FromHex("#b20000");

                    }
                }
                else
                {
                    RankColor = Color.FromHex("#b20000");
                }

                // With a country, mismatches are marked per country in the nationality list.
                // NationalityColor itself changes only when the applicant has no country.
                if (ApplicantBasicInformation.CountryId != null)
                {
                    RequirementMapping.CountryId = ApplicantBasicInformation.CountryId;
                    OrganizeNationalities(RequirementMapping.CountryId);
                }
                else
                {
                    NationalityColor = Color.FromHex("#b20000");
                }

                // Only a lower experience id is a mismatch; equal or higher passes. For example,
                // applicant 2 against job 3 is colored, while applicant 4 against job 3 stays
                // black. A missing experience id is always colored.
                if (ApplicantOtherInformation.ExperienceId != null)
                {
                    RequirementMapping.YearsOfExperienceId = ApplicantOtherInformation.ExperienceId;
                    if (!RequirementMapping.YearsOfExperienceId.Equals(JobDetail.ExperienceId))
                    {
                        if (RequirementMapping.YearsOfExperienceId < JobDetail.ExperienceId)
                        {
                            ExperienceColor = Color.FromHex("#b20000");
                        }
                    }
                }
                else
                {
                    ExperienceColor = Color.FromHex("#b20000");
                }

                // This branch runs when the applicant has any passed documents or the call did not
                // return NoRecordFound. Each required document missing from the applicant's list
                // is recolored and counted. For example, required A, B, C with passed A, C colors
                // only B and gives a count of 1.
                if (ApplicantDocuments.ApplicantDocuments.Count > 0 || ApplicantDocuments.StatusCode != (int)StatusCodeEnum.NoRecordFound)
                {
                    OrganizeDocuments(RequiredJobDocuments);
                    foreach (ApplicantRequiredJobDocumentEntity requiredDocument in RequiredJobDocuments.DocumentList)
                    {
                        if (!ApplicantDocuments.ApplicantDocuments.Where(x => x.DocumentId.Equals(requiredDocument.DocumentId)).Any())
                        {
                            // The entry is found by DocumentId in the list OrganizeDocuments just
                            // built from the same required documents.
                            ListOfJobRequiredDocuments.Where(x => x.DocumentId.Equals(requiredDocument.DocumentId)).FirstOrDefault().DocumentColor = Color.FromHex("#b20000");
                            DocumentMismatchCount++;
                        }

                    }
                    OrganizeLVHeight(ListOfJobRequiredDocuments.Count());
                }
                else if (ApplicantDocuments.ApplicantDocuments.Count == 0 || ApplicantDocuments.StatusCode == (int)StatusCodeEnum.NoRecordFound)
                {
                    List<ApplicantRequiredJobDocumentEntity> DocumentList = RequiredJobDocuments.DocumentList;
                    ListOfJobRequiredDocuments = new SmartObservableCollection<ApplicantJobRequiredDocumentsModel>();
                    foreach (ApplicantRequiredJobDocumentEntity requiredDocument in DocumentList)
                    {
                        ListOfJobRequiredDocuments.Add(new ApplicantJobRequiredDocumentsModel
                        {
                            DocumentColor = Color.FromHex("#b20000"),
                            DocumentId = requiredDocument.DocumentId,
                            DocumentName = requiredDocument.DocumentName

                        });


                    }
                    DocumentMismatchCount = 1;
                    OrganizeLVHeight(ListOfJobRequiredDocuments.Count());
                }

                // Any mismatched document colors the section label, in addition to the individual
                // rows.
                if (DocumentMismatchCount > 0)
                {
                    lblDocumentRequirementsColor = Color.FromHex("#b20000");
                }

            }
            catch (Exception)
            {
            }


        }


        #endregion

    }
}
