/*
 * Drives an applicant's tabbed job screen with three lists: the job board (tab 0), recommended
 * jobs (tab 1) and the applicant's own applications (tab 2); tab 3 loads nothing. OnNavigatingTo
 * stores the applicant's identity from navigation parameters and then sets TabIndex, whose setter
 * calls LoadPerTab, which runs the matching loader. Each loader checks connectivity, fetches from
 * the job board manager (and the rank list where needed), maps the results into display models and
 * sets the record/no-record flags. Identity values travel out to the detail page and back with
 * every navigation. Returning from the search popup filters the job board list against the stored
 * full list instead of fetching again.
 */
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.Common.ItemConstants;
using MelviRix.Common.CommonServices.Finder.Rank;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.CommonEntities.Ranks;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Applicant.ApplicantJobBoard;
using MelviRix.Managers.CommonService;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Models.Applicant.ApplicantJob;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MelviRix.ViewModels.ApplicantViewModels.JobViewModels
{
    public class JobTabMenuViewModel : BaseViewModel
    {
        #region -- DECLARATIONS --

        /// <summary>
        /// Button text for every alert on this screen. It is filled from the message helper in the
        /// constructor and stays empty until then.
        /// </summary>
        private string OK = string.Empty;
        private string Error = string.Empty;

        private readonly INetworkConnectivity _networkConnectivity;
        private readonly IApplicantJobBoardManager _applicantJobBoardManager;

        private readonly ICommonServiceManager _commonServiceManager;

        private readonly IRankFinder _rankFinder;

        /// <summary>
        /// Comes in from the calling page and is handed back unchanged on every navigation, so the
        /// caller can restore its own selected tab.
        /// </summary>
        private int _ApplicantMainMenuTabIndex;
        public int ApplicantMainMenuTabIndex
        {
            get => _ApplicantMainMenuTabIndex;
            set => SetProperty(ref _ApplicantMainMenuTabIndex, value);
        }

        /// <summary>
        /// Replaced with a new empty collection at the start of each tab 2 load, so a failed load
        /// leaves an empty list rather than stale rows.
        /// </summary>
        private SmartObservableCollection<AppliedJobsModel> _AppliedJobs;
        public SmartObservableCollection<AppliedJobsModel> AppliedJobs
        {
            get => _AppliedJobs;
            set => SetProperty(ref _AppliedJobs, value);
        }

        /// <summary>
        /// Replaced with a new empty collection at the start of each tab 1 load.
        /// </summary>
        private SmartObservableCollection<AvailableJobModel> _RecommendedJobs;
        public SmartObservableCollection<AvailableJobModel> RecommendedJobs
        {
            get => _RecommendedJobs;
            set => SetProperty(ref _RecommendedJobs, value);
        }

        /// <summary>
        /// The list the job board tab shows: either the full fetched list or a filtered one built
        /// from AvailableJobsContainer after a rank search.
        /// </summary>
        private SmartObservableCollection<AvailableJobModel> _AvailableJobs;
        public SmartObservableCollection<AvailableJobModel> AvailableJobs
        {
            get => _AvailableJobs;
            set => SetProperty(ref _AvailableJobs, value);
        }

        /// <summary>
        /// Full, unfiltered job board list that rank searches filter from. After a successful load
        /// it is the same collection object as AvailableJobs; a search then gives AvailableJobs a
        /// new collection and leaves this one as it is.
        /// </summary>
        private SmartObservableCollection<AvailableJobModel> _AvailableJobsContainer;
        public SmartObservableCollection<AvailableJobModel> AvailableJobsContainer
        {
            get => _AvailableJobsContainer;
            set => SetProperty(ref _AvailableJobsContainer, value);
        }

        /// <summary>
        /// Ranks that occur among the listed jobs, built by the rank finder during a successful job
        /// board load and handed to the search popup. It starts as an empty entity, so the popup
        /// gets a non-null value even before any load.
        /// </summary>
        private RanksEntity _AvailableRanksListedJob;
        public RanksEntity AvailableRanksListedJob
        {
            get => _AvailableRanksListedJob;
            set => SetProperty(ref _AvailableRanksListedJob, value);
        }

        /// <summary>
        /// Starts at 3, the value that loads nothing, so the first assignment of 0, 1 or 2 counts
        /// as a change and triggers a load.
        /// </summary>
        private int _TabIndex = 3;
        public int TabIndex
        {
            get => _TabIndex;
            set
            {
                // Assigning the current value does nothing. OnNavigatedTo relies on this by
                // setting 3 first, so that setting the real tab afterwards is a change and reloads
                // it.
                if (_TabIndex != value)
                {
                    SetProperty(ref _TabIndex, value);
                    // LoadPerTab is async void, so the setter returns before any data has arrived.
                    LoadPerTab(_TabIndex);
                }
            }
        }

        private MelviRix.Entities.Applicant.ApplicantJob.JobListBoardEntity _JobList;
        public MelviRix.Entities.Applicant.ApplicantJob.JobListBoardEntity JobList
        {
            get => _JobList;
            set => SetProperty(ref _JobList, value);
        }

        private string _CountryCode;
        public string CountryCode
        {
            get => _CountryCode;
            set => SetProperty(ref _CountryCode, value);
        }

        private string _UserNameLocal;
        public string UserNameLocal
        {
            get => _UserNameLocal;
            set => SetProperty(ref _UserNameLocal, value);
        }

        private bool _IsApplicant;
        public bool IsApplicant
        {
            get => _IsApplicant;
            set => SetProperty(ref _IsApplicant, value);
        }

        private string _firstName;
        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }

        private string _lastName;
        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }

        private string _displayName;
        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }

        private string _userID;
        public string UserID
        {
            get => _userID;
            set => SetProperty(ref _userID, value);
        }

        private string _profileImage;
        public string ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value);
        }

        /// <summary>
        /// Stays false while a tab is loading. Each loader turns it on when it ends with nothing to
        /// show.
        /// </summary>
        private bool _IsNoRecordVisible;
        public bool IsNoRecordVisible
        {
            get => _IsNoRecordVisible;
            set => SetProperty(ref _IsNoRecordVisible, value);
        }

        /// <summary>
        /// Stays false while a tab is loading. Each loader turns it on when rows were added.
        /// </summary>
        private bool _IsRecordVisible;
        public bool IsRecordVisible
        {
            get => _IsRecordVisible;
            set => SetProperty(ref _IsRecordVisible, value);
        }

        public string TemplateTitle => "LATEST JOB";
        public string TemplateBackButton => "\uf111";


        /// <summary>
        /// Set from back-navigation parameters in OnNavigatedTo. When true, that method reselects
        /// tab 0.
        /// </summary>
        private bool _IsFromJobBoard;
        public bool IsFromJobBoard
        {
            get => _IsFromJobBoard;
            set => SetProperty(ref _IsFromJobBoard, value);
        }

        /// <summary>
        /// When true after a back navigation, OnNavigatedTo reselects tab 1.
        /// </summary>
        private bool _IsFromRecommendedJob;
        public bool IsFromRecommendedJob
        {
            get => _IsFromRecommendedJob;
            set => SetProperty(ref _IsFromRecommendedJob, value);
        }

        /// <summary>
        /// When true after a back navigation, OnNavigatedTo reselects tab 2.
        /// </summary>
        private bool _IsFromApplicationJob;
        public bool IsFromApplicationJob
        {
            get => _IsFromApplicationJob;
            set => SetProperty(ref _IsFromApplicationJob, value);
        }

        private string _DisplayID;
        public string DisplayID
        {
            get => _DisplayID;
            set => SetProperty(ref _DisplayID, value);
        }

        /// <summary>
        /// True only between a back navigation from the search popup and the next tab load. While
        /// it is set, LoadJobBoard keeps the filtered list instead of fetching again.
        /// </summary>
        public bool IsFromSearch { get; set; }

        #endregion

        #region -- SEARCH COMMANDS --
        private DelegateCommand _BackCommand;
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));
        /// <summary>
        /// Sends the identity values back under the same keys OnNavigatingTo reads, so the previous
        /// page gets the applicant's data back without fetching it again. The loaders also call
        /// this to leave the screen after a connectivity or server failure.
        /// </summary>
        private async void ExecuteBackCommand()
        {
            NavigationParameters parameters = new NavigationParameters
            {
                { "DisplayedName", DisplayName },
                { "ProfilePicture", ProfileImage },
                { nameof(CountryCode), CountryCode },
                { "SeafarerID", UserID },
                { "UserName", UserNameLocal },
                { nameof(FirstName), FirstName },
                { nameof(LastName), LastName },
                { nameof(IsApplicant), IsApplicant },
                { nameof(DisplayID), DisplayID },
                { nameof(ApplicantMainMenuTabIndex), ApplicantMainMenuTabIndex }
            };

            await NavigationService.GoBackAsync(parameters);
        }

        #endregion

        #region -- JOB BOARD FORMAT COMMANDS --
        private DelegateCommand _SearchCommand;
        public DelegateCommand SearchCommand => _SearchCommand ?? (_SearchCommand = new DelegateCommand(ExecuteSearchCommand));
        /// <summary>
        /// Opens the rank search popup with the ranks taken from the current job board. The popup's
        /// result comes back through OnNavigatedTo as SelectedRank and IsFromSearchPopUp.
        /// </summary>
        private async void ExecuteSearchCommand()
        {
            NavigationParameters param = new NavigationParameters
            {
                {"RanksContainer", AvailableRanksListedJob }
            };

            await NavigationService.PushPopupPageAsync("ApplicantSearchJobPopUp", param);
        }

        private DelegateCommand<AvailableJobModel> _NavigateToJobBoardDetailCommand;
        public DelegateCommand<AvailableJobModel> NavigateToJobBoardDetailCommand => _NavigateToJobBoardDetailCommand ?? (_NavigateToJobBoardDetailCommand = new DelegateCommand<AvailableJobModel>(ExecuteNavigateToJobBoardDetailCommand));
        /// <summary>
        /// Opens the detail page for a job board row and passes the row's CanApply value along with
        /// the identity values. IsFromJobBoard marks where the user came from, and OnNavigatedTo
        /// reads it to return to tab 0 if the back navigation carries it.
        /// </summary>
        private void ExecuteNavigateToJobBoardDetailCommand(AvailableJobModel jobItem)
        {
            // A row without an ID cannot be opened, so the user gets an alert and stays on the
            // list.
            if (!jobItem.ID.HasValue)
            {
                PageDialogService.DisplayAlertAsync(string.Empty, "Record could not be found", OK);
            }
            else
            {
                NavigationParameters parameters = new NavigationParameters
                {
                    { nameof(jobItem.ID), jobItem.ID },
                    { nameof(IsFromJobBoard), true },
                    { "DisplayedName", DisplayName },
                    { "ProfilePicture", ProfileImage },
                    { nameof(CountryCode), CountryCode },
                    { "SeafarerID", UserID },
                    { "UserName", UserNameLocal },
                    { nameof(FirstName), FirstName },
                    { nameof(LastName), LastName },
                    { nameof(IsApplicant), IsApplicant },
                    { nameof(DisplayID), DisplayID },
                    { nameof(jobItem.CanApply), jobItem.CanApply },
                    { nameof(ApplicantMainMenuTabIndex), ApplicantMainMenuTabIndex }
                };

                NavigationService.NavigateAsync("JobDetail", parameters);
            }
        }

        private DelegateCommand<AvailableJobModel> _NavigateToRecommendedJobDetailCommand;
        public DelegateCommand<AvailableJobModel> NavigateToRecommendedJobDetailCommand => _NavigateToRecommendedJobDetailCommand ?? (_NavigateToRecommendedJobDetailCommand = new DelegateCommand<AvailableJobModel>(ExecuteNavigateToRecommendedJobDetailCommand));
        /// <summary>
        /// Same as the job board version, but it marks IsFromRecommendedJob and always sends
        /// CanApply as true, because recommended rows are built without a CanApply value.
        /// </summary>
        private void ExecuteNavigateToRecommendedJobDetailCommand(AvailableJobModel jobItem)
        {
            if (!jobItem.ID.HasValue)
            {
                PageDialogService.DisplayAlertAsync(string.Empty, "Record could not be found", OK);
            }
            else
            {
                NavigationParameters parameters = new NavigationParameters
                {
                    { nameof(jobItem.ID), jobItem.ID },
                    { nameof(IsFromRecommendedJob), true },
                    { "DisplayedName", DisplayName },
                    { "ProfilePicture", ProfileImage },
                    { nameof(CountryCode), CountryCode },
                    { "SeafarerID", UserID },
                    { "UserName", UserNameLocal },
                    { nameof(FirstName), FirstName },
                    { nameof(LastName), LastName },
                    { nameof(IsApplicant), IsApplicant },
                    { nameof(DisplayID), DisplayID },
                    { nameof(jobItem.CanApply), true },
                    { nameof(ApplicantMainMenuTabIndex), ApplicantMainMenuTabIndex }
                };

                NavigationService.NavigateAsync("JobDetail", parameters);
            }
        }

        private DelegateCommand<AppliedJobsModel> _NavigateToAppliedJobDetailCommand;
        public DelegateCommand<AppliedJobsModel> NavigateToAppliedJobDetailCommand => _NavigateToAppliedJobDetailCommand ?? (_NavigateToAppliedJobDetailCommand = new DelegateCommand<AppliedJobsModel>(ExecuteNavigateToAppliedJobDetailCommand));
        /// <summary>
        /// Opens the detail page for one of the applicant's own applications. It marks
        /// IsFromApplicationJob and sends no CanApply value.
        /// </summary>
        private void ExecuteNavigateToAppliedJobDetailCommand(AppliedJobsModel jobItem)
        {
            if (!jobItem.ID.HasValue)
            {
                PageDialogService.DisplayAlertAsync(string.Empty, "Record could not be found", OK);
            }
            else
            {
                NavigationParameters parameters = new NavigationParameters
                {
                    { nameof(jobItem.ID), jobItem.ID },
                    { nameof(IsFromApplicationJob), true },
                    { "DisplayedName", DisplayName },
                    { "ProfilePicture", ProfileImage },
                    { nameof(CountryCode), CountryCode },
                    { "SeafarerID", UserID },
                    { "UserName", UserNameLocal },
                    { nameof(FirstName), FirstName },
                    { nameof(LastName), LastName },
                    { nameof(IsApplicant), IsApplicant },
                    { nameof(DisplayID), DisplayID },
                    { nameof(ApplicantMainMenuTabIndex), ApplicantMainMenuTabIndex }
                };

                NavigationService.NavigateAsync("JobDetail", parameters);
            }
        }
        #endregion

        #region -- CONSTRUCTLOR --
        /// <summary>
        /// Stores the services this screen uses beyond those the base class takes, loads the alert
        /// texts, and creates empty rank and job list entities so bindings and the search popup
        /// never see null before the first load.
        /// </summary>
        public JobTabMenuViewModel(INavigationService navigationService
            , IPageDialogService pageDialogService
            , IMessageHelper messageHelperService
            , INotificationManager notificationManager
            , IConversationManager conversationManager
            , IAnnouncementManager announcementManager
            , IPinStorage pinStorage
            , ISettings settings
            , INotificationRegistrationService notificationRegistrationService
            , IPageTimeoutService pageTimeoutService
            , INetworkConnectivity networkConnectivity
            , IApplicantJobBoardManager applicantJobBoardManager
            , ICommonServiceManager commonServiceManager
            , IRankFinder rankFinder
            , IPicture picture
            )
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            // The same event is tracked again on each job board load in LoadPerTab, so one visit
            // can record it more than once.
            Analytics.TrackEvent("Applicant Job List has been accessed");

            _networkConnectivity = networkConnectivity;
            _applicantJobBoardManager = applicantJobBoardManager;
            _commonServiceManager = commonServiceManager;
            _rankFinder = rankFinder;

            // Looked up once here, so every alert shown later uses the same button text.
            OK = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            Error = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            AvailableRanksListedJob = new RanksEntity();
            JobList = new MelviRix.Entities.Applicant.ApplicantJob.JobListBoardEntity();
        }

        /// <summary>
        /// Prism calls this before the page appears. Here the identity values are restored and the
        /// first tab is chosen, and the lists from an earlier visit are cleared.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Cleared first, so a rank search can never filter jobs left over from an earlier
            // visit.
            AvailableJobsContainer = new SmartObservableCollection<AvailableJobModel>();
            AvailableJobs = new SmartObservableCollection<AvailableJobModel>();

            #region -- APPLICANT INFO --
            // Each key is optional. A missing key keeps the property's current value, and a value
            // of the wrong type makes the cast throw.
            if (parameters.ContainsKey(nameof(DisplayID))) DisplayID = (string)parameters[nameof(DisplayID)];

            if (parameters.ContainsKey(nameof(FirstName))) FirstName = (string)parameters[nameof(FirstName)];

            if (parameters.ContainsKey(nameof(LastName))) LastName = (string)parameters[nameof(LastName)];

            if (parameters.ContainsKey("SeafarerID")) UserID = (string)parameters["SeafarerID"];

            if (parameters.ContainsKey("DisplayedName")) DisplayName = (string)parameters["DisplayedName"];

            if (parameters.ContainsKey("UserName")) UserNameLocal = (string)parameters["UserName"];

            if (parameters.ContainsKey("ProfilePicture")) ProfileImage = (string)parameters["ProfilePicture"];

            if (parameters.ContainsKey(nameof(CountryCode))) CountryCode = (string)parameters[nameof(CountryCode)];

            if (parameters.ContainsKey(nameof(IsApplicant))) IsApplicant = (bool)parameters[nameof(IsApplicant)];

            // Connectivity is checked only after this point, so ExecuteBackCommand still gets the
            // identity values from this navigation.
            if (parameters.ContainsKey(nameof(ApplicantMainMenuTabIndex))) ApplicantMainMenuTabIndex = (int)parameters[nameof(ApplicantMainMenuTabIndex)];
            #endregion

            // Going offline on arrival shows an alert and navigates back, and no tab is loaded.
            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                ExecuteBackCommand();
                return;
            }

            // With no JobTabIndex the job board opens. Because TabIndex starts at 3, assigning 0
            // is a change and starts the load, while a passed value of 3 loads nothing.
            if (parameters.ContainsKey("JobTabIndex")) TabIndex = (int)parameters["JobTabIndex"];
            else TabIndex = 0;
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Runs on every arrival. The result flags are cleared first, so flags from an earlier
        /// return cannot choose the tab. Results are read only when the page is reached by going
        /// back, either from the search popup or from a detail page.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            IsFromJobBoard = false;
            IsFromRecommendedJob = false;
            IsFromApplicationJob = false;
            IsFromSearch = false;

            if (NavigationMode == NavigationMode.Back)
            {
                // Stays null unless the popup returns a rank. A null rank means no filter, so the
                // full list is restored.
                RankEntity SelectedRank = new RankEntity();
                SelectedRank = null;

                if (parameters.ContainsKey("SelectedRank")) SelectedRank = (RankEntity)parameters["SelectedRank"];
                if (parameters.ContainsKey("IsFromSearchPopUp")) IsFromSearch = (bool)parameters["IsFromSearchPopUp"];

                // Filtering happens here, before TabIndex is set. LoadJobBoard then sees
                // IsFromSearch and only updates the visibility flags for the filtered list.
                if (IsFromSearch)
                {
                    if (SelectedRank != null)
                    {
                        // A rank with no RankId stands for "all ranks" and restores the full list.
                        // Otherwise the match is a case-insensitive substring of RankName in
                        // Position. For example, "mate" keeps both "Chief Mate" and "Second Mate".
                        // A job whose rank is not in the rank list has no Position and matches none.
                        AvailableJobs = SelectedRank.RankId.HasValue ?
                            new SmartObservableCollection<AvailableJobModel>(AvailableJobsContainer.Where(x => x.Position != null && x.Position.ToLower().Contains(SelectedRank.RankName.ToLower())).ToList()) :
                            new SmartObservableCollection<AvailableJobModel>(AvailableJobsContainer);
                    }
                    else AvailableJobs = new SmartObservableCollection<AvailableJobModel>(AvailableJobsContainer);
                }

                // Each flag is read only if the returning page sent it. Otherwise it keeps the
                // false value set above.
                if (parameters.ContainsKey(nameof(IsFromJobBoard)))
                {
                    IsFromJobBoard = (bool)parameters[nameof(IsFromJobBoard)];
                }

                if (parameters.ContainsKey(nameof(IsFromRecommendedJob)))
                {
                    IsFromRecommendedJob = (bool)parameters[nameof(IsFromRecommendedJob)];
                }

                if (parameters.ContainsKey(nameof(IsFromApplicationJob)))
                {
                    IsFromApplicationJob = (bool)parameters[nameof(IsFromApplicationJob)];
                }

                // Setting 3 first makes the assignment below a change even when the same tab was
                // already selected, so that tab reloads. If no flag is set, the tab stays at 3,
                // and LoadPerTab(3) has already hidden both indicators.
                TabIndex = 3;

                // Only one tab is chosen, and the job board wins when several flags are true: for
                // example, IsFromJobBoard and IsFromApplicationJob both true gives tab 0.
                if (IsFromJobBoard) TabIndex = 0;
                else if (IsFromRecommendedJob) TabIndex = 1;
                else if (IsFromApplicationJob) TabIndex = 2;
            }
        }
        #endregion

        #region -- TABS --
        /// <summary>
        /// Hides both indicators and raises IsBusy, then awaits the loader for the tab. The
        /// parameter hides the TabIndex property inside this method. Being async void, exceptions
        /// from a loader are not returned to the setter that started it.
        /// </summary>
        private async void LoadPerTab(int TabIndex)
        {
            IsBusy = true;
            IsRecordVisible = false;
            IsNoRecordVisible = false;


            // Index 3, and any value other than 0, 1 or 2, matches no loader, so the screen ends
            // up with both indicators hidden and IsBusy false.
            switch (TabIndex)
            {
                case 0:
                    await LoadJobBoard();
                    Analytics.TrackEvent("Applicant Job List has been accessed");
                    // Cleared after every load, so a later switch back to tab 0 fetches fresh data
                    // instead of keeping a search result.
                    IsFromSearch = false;
                    break;
                case 1:
                    await LoadRecommendedJobs();
                    Analytics.TrackEvent("Applicant Recommended Jobs List has been accessed");
                    IsFromSearch = false;
                    break;
                case 2:
                    await LoadAppliedJobs();
                    Analytics.TrackEvent("Applicant Applied Jobs List has been accessed");
                    IsFromSearch = false;
                    break;
                case 3:
                    break;
            }

            // Cleared here as well, because the success paths of the loaders do not clear IsBusy
            // themselves.
            IsBusy = false;
        }

        /// <summary>
        /// Fetches the applicant's applications and turns each one whose status is known into a row
        /// with a status label and colour. Offline, or any failure other than 401, shows an alert
        /// and leaves the screen; 401 logs the user out.
        /// </summary>
        private async Task LoadAppliedJobs()
        {
            AppliedJobs = new SmartObservableCollection<AppliedJobsModel>();

            // Checked before the request, so offline use leaves the screen right away without
            // calling the manager.
            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                ExecuteBackCommand();
                return;
            }

            // The result carries two status values: StatusCode, which decides the no-record and
            // failure cases, and response.StatusCode, which must be 0 for rows to be built.
            var result = await _applicantJobBoardManager.GetApplicationListOfJobs();

            // Status 25 or an empty list counts as "no records", not as an error, so no alert is
            // shown.
            if (result.StatusCode == 25 || result.ListJobSummary.Count().Equals(0))
            {
                IsBusy = false;
                IsNoRecordVisible = true;
            }
            else if (result.response.StatusCode == 0)
            {

                foreach (var itemInResult in result.ListJobSummary)
                {
                    // "{0:m}" is the culture's month-day pattern and "{0:t}" its short time. In an
                    // en-US culture, 5 March at 14:30 becomes "Applied: March 5 2:30 PM".
                    var date = string.Format("{0:m}", itemInResult.AppliedDate);
                    var time = string.Format("{0:t}", itemInResult.AppliedDate);
                    var appliedStatus = AppliedStatusTupleItem(itemInResult.StatusId);

                    // Applications whose status maps to no entry are skipped, so a list made only
                    // of such items ends with the no-record message.
                    if (appliedStatus != null)
                    {
                        AppliedJobs.Add(new AppliedJobsModel
                        {
                            ID = itemInResult.ID,
                            Title = itemInResult.Name,
                            Description = itemInResult.Description,
                            ApplicationStatus = appliedStatus.Item3,
                            AppliedDate = $"Applied: {date} {time}",
                            ApplicationStatusColor = appliedStatus.Item2
                        });
                    }
                }

                if (AppliedJobs.Count > 0) IsRecordVisible = true;
                else IsNoRecordVisible = true;
            }
            else
            {
                // Every failure except 401 shows the same message and goes back. The separate
                // branches keep the status codes apart but act the same way.
                if (result.StatusCode == 5)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    ExecuteBackCommand();
                }
                else if (result.StatusCode == 100)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    ExecuteBackCommand();
                }
                else if (result.StatusCode == 401)
                {
                    // An expired or refused login logs the user out and marks the session as not
                    // authorized instead of going back.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                    await ExecuteLogOut();
                    SetNotAuthorized();
                }
                else if (result.StatusCode == 2)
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

        /// <summary>
        /// Maps a status ID to its number as text, a colour and a label. Enum.GetValues returns the
        /// values sorted by value, and the i-th value is paired with the i-th entry of the two
        /// arrays below. For example, if StatusId equals the fourth value, the result is Red with
        /// "Rejected". A null ID becomes an empty string, which matches no number, so it returns
        /// null.
        /// </summary>
        private Tuple<string, Color, string> AppliedStatusTupleItem(int? StatusId)
        {
            // Cast<int> reads the enum values as ints, and each is turned into text so it can be
            // compared with StatusId.ToString().
            var appliedStatuses = Enum.GetValues(typeof(ApplicantJobStatusEnum))
                                      .Cast<int>()
                                      .Select(x => x.ToString())
                                      .ToArray();
            // Paired by position with the sorted enum values and with the labels below, so the
            // order here must match the order of the enum values.
            var colors = new Color[] {
                                Color.Green,
                                Color.Blue,
                                Color.Blue,
                                Color.Red,
                                Color.Red,
                                Color.Red,
                                Color.Blue
            };

            // Two positions share "Rejected", so two different status values show the same label
            // in red.
            var appliedTxtStatus = new string[] {
                                "Application Sent",
                                "Reserved",
                                "Pending Further Evaluation",
                                "Rejected",
                                "Rejected",
                                "Cancelled",
                                "Pending"
            };

            var statusTypes = new Tuple<string[], Color[], string[]>(appliedStatuses, colors, appliedTxtStatus);

            // Returns early with null when the ID is not an enum value. Otherwise the loop finds
            // the same index and builds the tuple from all three arrays.
            if (appliedStatuses.Where(x => x.Equals(StatusId.ToString())).Any())
            {
                for (int i = 0; i < statusTypes.Item1.Count(); i++)
                {
                    if (statusTypes.Item1[i].Equals(StatusId.ToString()))
                        return new Tuple<string, Color, string>(statusTypes.Item1[i], statusTypes.Item2[i], statusTypes.Item3[i]);
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the job board from the full job list and the rank list, looking up each job's
        /// position name by rank ID. It also builds the rank set the search popup offers. After a
        /// search, it only reports whether the filtered list is empty.
        /// </summary>
        private async Task LoadJobBoard()
        {
            if (!IsFromSearch)
            {
                // Cleared before fetching, so a failed load shows an empty board. The earlier
                // container is replaced only when the new load finds rows.
                AvailableJobs = new SmartObservableCollection<AvailableJobModel>();

                if (!_networkConnectivity.CheckConnection())
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                    ExecuteBackCommand();
                    return;
                }

                // The job list is requested for the current UserID, so OnNavigatingTo must have
                // set it before the tab is selected.
                var result = await _applicantJobBoardManager.GetCompleteListOfJobs(UserID);

                // No rows (status 25 or an empty list) stops here, before the rank list is
                // requested.
                if (result.StatusCode == 25 || result.ListJobSummary.Count().Equals(0))
                {
                    IsBusy = false;
                    IsNoRecordVisible = true;
                }
                else
                {
                    // Ranks are fetched only when there are jobs. Both calls must succeed with
                    // status 0 before any rows are built.
                    var ranks = await _commonServiceManager.GetListRanks();

                    if (ranks.StatusCode == 0 && result.response.StatusCode == 0)
                    {
                        // Built from this job result and the rank list. The search popup then
                        // offers only ranks that appear among the fetched jobs.
                        AvailableRanksListedJob = _rankFinder.GetAvailableListRankForJobs(result, ranks);

                        foreach (var itemInResult in result.ListJobSummary)
                        {
                            // Looks up the position name in the filtered rank set. A job whose
                            // RankId is not there gets a null Position, and the rank search skips
                            // such jobs.
                            var listRanks = AvailableRanksListedJob.Ranks.Where(x => x.RankId.Equals(itemInResult.RankId)).Select(x => x.RankName).FirstOrDefault();
                            var date = string.Format("{0:m}", itemInResult.StartDate);

                            // CanApply must have a value for every job returned, because .Value
                            // throws on null. This value later decides what the detail page
                            // receives.
                            AvailableJobs.Add(new AvailableJobModel
                            {
                                ID = itemInResult.ID,
                                Title = itemInResult.Name,
                                Description = itemInResult.Description,
                                Position = listRanks,
                                DatePosted = $"Posted: {date}",
                                CanApply = itemInResult.CanApply.Value
                            });
                        }

                        if (AvailableJobs.Count > 0)
                        {
                            IsRecordVisible = true;
                            // The container becomes this same collection object, so later searches
                            // filter the list just loaded.
                            AvailableJobsContainer = AvailableJobs;
                        }
                        else
                        {
                            IsRecordVisible = false;
                            IsNoRecordVisible = true;
                        }
                    }
                    else
                    {
                        if (result.StatusCode == 25 && ranks.StatusCode == 0)
                        {
                            IsBusy = false;
                            IsNoRecordVisible = true;
                        }
                        else
                        {
                            // The checks run in this order, and the first match wins. For example,
                            // if jobs return 401 and ranks return 5, the user sees the general
                            // error and goes back, without being logged out.
                            if (result.StatusCode == 5 || ranks.StatusCode == 5)
                            {
                                IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                                ExecuteBackCommand();
                            }
                            else if (result.StatusCode == 100 || ranks.StatusCode == 100)
                            {
                                IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                                ExecuteBackCommand();
                            }
                            else if (result.StatusCode == 401 || ranks.StatusCode == 401)
                            {
                                IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                                await ExecuteLogOut();
                                SetNotAuthorized();
                            }
                            else if (result.StatusCode == 2 || ranks.StatusCode == 2)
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
                }
            }
            else
            {
                // Reached only from a search return. AvailableJobs already holds the filtered list
                // from OnNavigatedTo, so only the indicators are updated.
                if (IsFromSearch)
                {
                    if (AvailableJobs.Count > 0)
                    {
                        IsRecordVisible = true;
                    }
                    else
                    {
                        IsRecordVisible = false;
                        IsNoRecordVisible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Fetches recommended jobs for UserID and maps them like the job board, but it looks up
        /// position names in the full rank list. No rank set is built for the search popup here.
        /// </summary>
        private async Task LoadRecommendedJobs()
        {
            // Cleared before the connectivity check, so leaving on failure leaves no stale
            // recommended rows.
            RecommendedJobs = new SmartObservableCollection<AvailableJobModel>();

            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                ExecuteBackCommand();
                return;
            }

            // Like the job board, status 25 or an empty list below means no records, with no
            // alert.
            var result = await _applicantJobBoardManager.GetRecommendedListOfJobs(UserID);

            if (result.StatusCode == 25 || result.ListJobSummary.Count().Equals(0))
            {
                IsBusy = false;
                IsNoRecordVisible = true;
            }
            else
            {
                // Ranks are needed only to name each job's position, so they are fetched only when
                // there are jobs to show.
                var ranks = await _commonServiceManager.GetListRanks();

                if (result.response.StatusCode == 0 && ranks.StatusCode == 0)
                {
                    // An empty rank list shows the no-record state even when jobs were returned.
                    if (ranks.Ranks.Count().Equals(0))
                    {
                        IsBusy = false;
                        IsNoRecordVisible = true;
                    }
                    else
                    {
                        foreach (var itemInResult in result.ListJobSummary)
                        {
                            // A job whose RankId is not in the rank list gets a null Position. The
                            // row is still added.
                            var listRanks = ranks.Ranks.Where(x => x.RankId.Equals(itemInResult.RankId)).Select(x => x.RankName).FirstOrDefault();
                            var date = string.Format("{0:m}", itemInResult.StartDate);

                            // CanApply is left at its default here. The recommended detail command
                            // sends true instead of reading it.
                            RecommendedJobs.Add(new AvailableJobModel
                            {
                                ID = itemInResult.ID,
                                Title = itemInResult.Name,
                                Description = itemInResult.Description,
                                Position = listRanks,
                                DatePosted = $"Posted: {date}"
                            });
                        }

                        if (RecommendedJobs.Count > 0)
                        {
                            IsRecordVisible = true;
                        }
                        else
                        {
                            IsRecordVisible = false;
                            IsNoRecordVisible = true;
                        }
                    }
                }
                else
                {
                    // Same order and results as the job board's failure ladder: 401 logs out only
                    // when neither call returned 5 or 100, and every other failure shows the
                    // general error and goes back.
                    if (result.StatusCode == 5 || ranks.StatusCode == 5)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                        ExecuteBackCommand();
                    }
                    else if (result.StatusCode == 100 || ranks.StatusCode == 100)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                        ExecuteBackCommand();
                    }
                    else if (result.StatusCode == 401 || ranks.StatusCode == 401)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                        await ExecuteLogOut();
                        SetNotAuthorized();
                    }
                    else if (result.StatusCode == 2 || ranks.StatusCode == 2)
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
        }

        #endregion
    }
}
