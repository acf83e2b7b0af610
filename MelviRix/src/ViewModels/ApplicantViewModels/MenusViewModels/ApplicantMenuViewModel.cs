/*
 * Runs the applicant's main menu, a tabbed view model that loads the data for one tab each time
 * the selected tab changes. Profile details arrive through ApplicantMainMenuParametersEvent.
 * UpdateParameters copies them while IsFirstLoad is set and then assigns TabIndex, whose setter
 * calls LoadPerTab. LoadPerTab publishes the tab title and loads the dashboard, the personal or
 * experience link lists, the documents, or the conversations. The dashboard combines a
 * profile-strength score with three job counts, documents are grouped by type, and conversations
 * mirror a local Realm query while a server sync runs. Navigation leaves through event-aggregator
 * events that carry the stored profile fields and the current tab, and most of those paths set
 * IsFirstLoad again so the next parameters event reloads everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Prism.Navigation;
using Prism.Commands;
using MvvmHelpers;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Microsoft.AppCenter.Analytics;
using Prism.Services;
using Prism.Events;
using System.Collections.Specialized;

using MelviRix.Common.Settings;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.FileServices;
using MelviRix.Helpers;
using MelviRix.Models;
using MelviRix.Models.EventModels;
using MelviRix.Entities;
using MelviRix.Entities.Document;
using MelviRix.Managers;
using MelviRix.Events;
using MelviRix.Entities.Models.Documents;
using MelviRix.Repository.DataObjects;
using MelviRix.Common.Network;
using MelviRix.Managers.Document;
using MelviRix.Common.CommonServices.Grouping;
using MelviRix.Common.CommonServices.Finder.DocumentType;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Managers.Applicant.ApplicantProfileStrength;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantProfileStrength;
using MelviRix.Models.CommonModels;
using MelviRix.Managers.Applicant.ApplicantJobBoard;
using MelviRix.Entities.Applicant.ApplicantJob;
using MelviRix.PushNotification.Services;
using MelviRix.Common.PageTimeoutService;
using Realms;
using System.Reactive.Linq;

namespace MelviRix.ViewModels.ApplicantViewModels.MenusViewModels
{
    /// <summary>
    /// Holds the profile fields copied from the last accepted parameters event. Every outgoing
    /// navigation model and event payload in this class is built from these stored values, not read
    /// from the event again.
    /// </summary>
    public class ApplicantMenuViewModel : BaseViewModel
    {
        /// <summary>
        /// A single static instance shared by every overview row built in
        /// OrganizeProfileStrengthItems, so all six rows point to the same title object.
        /// </summary>
        public static readonly ProfileTitleModel groupTitle = new ProfileTitleModel
        {
            Title = "Profile Overview"
        };

        #region == Parameters =======

        public ApplicantMainMenuViewModel MainMenuVM { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        /// <summary>
        /// Overwritten on every parameters event with FirstName and LastName joined by one space,
        /// so the name carried by the event entity does not survive. For example, names "Ana" and
        /// "Cruz" give "Ana Cruz", and two null names give a single space.
        /// </summary>
        public string DisplayedName { get; set; }

        /// <summary>
        /// Sent as SeafarerID in every navigation model, and used as the applicant id for the job
        /// and document requests.
        /// </summary>
        public string SeafarerNo { get; set; }

        /// <summary>
        /// Passed to ConversationManager.GetConversations when the conversations tab syncs with the
        /// server.
        /// </summary>
        public string UserName { get; set; }

        public string ProfileImage { get; set; }

        public string CountryCode { get; set; }

        /// <summary>
        /// Copied together with BaseIsApplicant from the same event value, so the two hold the same
        /// value after a first load.
        /// </summary>
        public bool? IsApplicant { get; set; }

        /// <summary>
        /// Button text for the alerts in this class. It is read from MESSAGE_INFO_001 in
        /// UpdateParameters and again at the start of LoadDocuments.
        /// </summary>
        public string OK { get; set; }

        /// <summary>
        /// Loaded from MESSAGE_INFO_002 at the same two points as OK.
        /// </summary>
        public string Error { get; set; }

        public string DisplayID { get; set; }

        /// <summary>
        /// Starts true in the constructor. UpdateParameters copies profile data only while it is
        /// true and then clears it. The navigation paths that set it true again make the next
        /// parameters event refill the profile and restore the tab.
        /// </summary>
        public bool IsFirstLoad { get; set; }

        #endregion

        #region ==== Tab Handle =========

        /// <summary>
        /// 5 lies outside the 0–4 range that LoadPerTab handles, so it stands for "no tab loaded".
        /// It is the initial value, and every parameters event resets to it first.
        /// </summary>
        private int _TabIndex = 5;

        public int TabIndex
        {
            get { return _TabIndex; }
            set
            {
                // Loading happens only on a real change, so assigning the current index again does
                // nothing. For that reason UpdateParameters resets to 5 before it assigns the
                // event's index.
                if (_TabIndex != value)
                {
                    SetProperty(ref _TabIndex, value);
                    // The field is already updated at this point, so code that reads TabIndex
                    // during the load sees the new index. LoadPerTab is async void and runs up to
                    // its first await before this setter returns.
                    LoadPerTab(_TabIndex);
                }
            }
        }

        #endregion

        #region === Constructors ===========

        /// <summary>
        /// Services kept from the constructor for use by this class; pinStorage is also handed to
        /// the base class.
        /// </summary>
        private IEventAggregator _eventAggregator;
        private IPinStorage _pinStorage;
        private IDocumentManager _documentManager;
        private INetworkConnectivity _networkConnectivity;
        private IDocumentTypeFinder _documentTypeFinder;
        private IApplicantProfileStrengthManager _applicantProfileStrengthManager;
        private IApplicantJobBoardManager _applicantJobBoardManager;

        public ApplicantMenuViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IMessageHelper messageHelperService, IEventAggregator eventAggregator, ISettings settings,
            IPinStorage pinStorage, IDocumentManager documentManager, INetworkConnectivity networkConnectivity,
            IDocumentTypeFinder documentTypeFinder, IConversationManager conversationManager, INotificationManager notificationManager,
            IApplicantProfileStrengthManager applicantProfileStrengthManager, IApplicantJobBoardManager applicantJobBoardManager,
            IPicture picture, IAnnouncementManager announcementManager, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService) :
            base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager,
                pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _eventAggregator = eventAggregator;
            _pinStorage = pinStorage;
            _documentManager = documentManager;
            _networkConnectivity = networkConnectivity;
            _documentTypeFinder = documentTypeFinder;
            _applicantProfileStrengthManager = applicantProfileStrengthManager;
            _applicantJobBoardManager = applicantJobBoardManager;

            // Recorded once per construction of this view model, not on each tab visit.
            Analytics.TrackEvent("Applicant Menu Page has been accessed", null);

            IsFirstLoad = true;
            // The subscription is the only route by which profile data and the starting tab reach
            // this view model.
            _eventAggregator.GetEvent<ApplicantMainMenuParametersEvent>().Subscribe(UpdateParameters);
        }

        /// <summary>
        /// Applies a parameters event. It resets the tab, copies the profile only on a first load,
        /// and then refreshes the alert texts and DisplayedName. A null event or a non-first load
        /// leaves TabIndex at 5, so no tab is loaded.
        /// </summary>
        private void UpdateParameters(ApplicantMainMenuEntity obj)
        {
            // Resetting to 5 first makes the later assignment of the event's tab index count as a
            // change. The tab then reloads even when it is the same index as before; for example,
            // 3 then 5 then 3 loads the documents again.
            TabIndex = 5;
            if (obj != null)
            {
                // Later events keep the stored values until a navigation sets IsFirstLoad again.
                if (IsFirstLoad)
                {
                    FirstName = obj.FirstName;
                    LastName = obj.LastName;
                    UserName = obj.UserName;
                    SeafarerNo = obj.SeafarerID;
                    ProfileImage = obj.ProfileImage;
                    DisplayedName = obj.DisplayedName;
                    CountryCode = obj.CountryCode;
                    IsApplicant = obj.IsApplicant;
                    // This assignment starts LoadPerTab before DisplayID and BaseIsApplicant below
                    // are set, and before OK is refreshed. The load runs up to its first await at
                    // this point.
                    TabIndex = obj.ApplicantMainMenuTabIndex;
                    DisplayID = obj.DisplayID;
                    BaseIsApplicant = obj.IsApplicant;
                    // Cleared last, so the block runs in full once per cycle.
                    IsFirstLoad = false;
                }
            }

            // Refreshed on every event, even when the profile is not copied.
            OK = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            Error = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            // Runs on every event, so DisplayedName always follows the stored first and last
            // names.
            DisplayedName = string.Format("{0} {1}", FirstName, LastName);
        }

        /// <summary>
        /// Publishes ApplicantCustomNavigateEvent with the profile fields and the target page. With
        /// IsFirstLoad false and TabIndex 5 (no tab loaded), it sends menu tab 0 and leaves
        /// IsFirstLoad false. Otherwise it sends the current TabIndex and sets IsFirstLoad, so the
        /// next parameters event restores that tab.
        /// </summary>
        private void NavigateToPage(string page)
        {
            int tabIndex = 0;
            // This placeholder is replaced in both branches below.
            var parameters = new ApplicantCustomNavigateModel();

            if (IsFirstLoad == false && TabIndex.Equals(5))
            {
                parameters = new ApplicantCustomNavigateModel()
                {
                    FirstName = FirstName,
                    LastName = LastName,
                    SeafarerID = SeafarerNo,
                    UserName = UserName,
                    DisplayedName = DisplayedName,
                    ProfileImage = ProfileImage,
                    CountryCode = CountryCode,
                    IsApplicant = IsApplicant,
                    ApplicantMainMenuTabIndex = tabIndex,
                    DisplayID = DisplayID,
                    Page = page
                };
            }
            else
            {
                parameters = new ApplicantCustomNavigateModel()
                {
                    FirstName = FirstName,
                    LastName = LastName,
                    SeafarerID = SeafarerNo,
                    UserName = UserName,
                    DisplayedName = DisplayedName,
                    ProfileImage = ProfileImage,
                    CountryCode = CountryCode,
                    IsApplicant = IsApplicant,
                    ApplicantMainMenuTabIndex = TabIndex,
                    DisplayID = DisplayID,
                    Page = page
                };

                // Set only in this branch, so the next parameters event copies the profile again
                // and reselects the tab that was sent.
                IsFirstLoad = true;
            }

            _eventAggregator.GetEvent<ApplicantCustomNavigateEvent>().Publish(parameters);
        }

        /// <summary>
        /// Goes back to the previous page with the profile fields as parameters. The image travels
        /// under the key ProfilePicture and the seafarer number under SeafarerID. GoBackAsync is
        /// started without being awaited.
        /// </summary>
        private void BackToPreviousPage()
        {
            var navigationParams = new NavigationParameters();
            navigationParams.Add("DisplayedName", DisplayedName);
            navigationParams.Add("SeafarerID", SeafarerNo);
            navigationParams.Add("UserName", UserName);
            navigationParams.Add("ProfilePicture", ProfileImage);
            navigationParams.Add("FirstName", FirstName);
            navigationParams.Add("LastName", LastName);
            navigationParams.Add("CountryCode", CountryCode);
            navigationParams.Add("IsApplicant", IsApplicant);
            navigationParams.Add("DisplayID", DisplayID);

            NavigationService.GoBackAsync(navigationParams);
        }

        /// <summary>
        /// Sets list heights from a row count. With hasFrame true it sets LVHeight and FrameHeight.
        /// With hasFrame false and isGrouped true it sets LVDocumentHeight. Any other combination
        /// changes nothing. The group header height is added once, however many groups there are.
        /// </summary>
        private void OrganizeLVHeight(int ItemCount, int contentSize, int marginContentSize,
            bool hasFrame = false, bool isGrouped = false, int headerGroupHeight = 0)
        {
            if (hasFrame)
            {
                // For example, six rows on iOS at 31 plus 25 give 6*31 + 6*25 = 336, so
                // FrameHeight becomes 386. On Android, 29 plus 30 give 354 and 404.
                LVHeight = (ItemCount * contentSize) + (ItemCount * marginContentSize);
                FrameHeight = 50 + LVHeight;
            }
            else
            {
                if (isGrouped)
                {
                    // For example, four documents give 4*90 + 4*60 + 30 = 630.
                    LVDocumentHeight = (ItemCount * contentSize) + (ItemCount * marginContentSize) + headerGroupHeight;
                }
            }
        }

        /// <summary>
        /// Sends the tab title as a plain string through CustomNavigateEvent.
        /// </summary>
        private void UpdateMainMenuTabTitle(string Title)
        {
            _eventAggregator.GetEvent<CustomNavigateEvent>().Publish(Title);
        }

        /// <summary>
        /// async void, so it runs without being awaited. Exceptions from LoadDocuments are not
        /// caught here. Index 5 and any index above 4 publish nothing and load nothing. Index 5
        /// also skips CustomTabIndexEvent.
        /// </summary>
        private async void LoadPerTab(int tabIndex)
        {
            if (!tabIndex.Equals(5))
            {
                // Every index other than 5 is published here. This includes negative indexes and
                // indexes above 4, which then reach the default case and load nothing.
                _eventAggregator.GetEvent<CustomTabIndexEvent>().Publish(tabIndex);
                switch (tabIndex)
                {
                    case 0:
                        UpdateMainMenuTabTitle("Home");

                        // LoadDashboard catches its own exceptions and shows MESSAGE_ERROR_011.
                        await LoadDashboard();
                        break;
                    case 1:
                        UpdateMainMenuTabTitle("Personal");

                        // Synchronous; it only rebuilds the link list and message titles.
                        LoadPersonalDetailsTab();
                        break;
                    case 2:
                        UpdateMainMenuTabTitle("Experience");

                        // Synchronous; it only rebuilds the two experience links.
                        LoadExperienceTab();
                        break;
                    case 3:
                        UpdateMainMenuTabTitle("Documents");

                        await LoadDocuments();
                        break;
                    case 4:
                        UpdateMainMenuTabTitle("Conversations");

                        // Starts a new Realm subscription each time this tab is entered.
                        await LoadConversations();
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        #region === Navigation to other page by list ===========

        /// <summary>
        /// Created on first access and cached, so the view binds to the same command instance every
        /// time. The other commands in this class follow the same pattern.
        /// </summary>
        DelegateCommand<ItemList> _NavigateToPageCommand;
        public DelegateCommand<ItemList> NavigateToPageCommand =>
            _NavigateToPageCommand ?? (_NavigateToPageCommand = new DelegateCommand<ItemList>(ExecuteNavigateToPageCommand));

        void ExecuteNavigateToPageCommand(ItemList item)
        {
            // The item's Page string becomes the target page in NavigateToPage.
            NavigateToPage(item.Page);
        }

        #endregion

        #region ==== Profile Overview ==========

        private string _ApplicationsCount;

        /// <summary>
        /// The three counts are strings. They are reset to "0" on each dashboard load and then
        /// filled by AppliedJobs, TotalJobs and RecommendedJobs.
        /// </summary>
        public string ApplicationsCount
        {
            get { return _ApplicationsCount; }
            set { SetProperty(ref _ApplicationsCount, value); }
        }

        private string _TotalJobsCount;

        public string TotalJobsCount
        {
            get { return _TotalJobsCount; }
            set { SetProperty(ref _TotalJobsCount, value); }
        }

        private string _MatchedJobsCount;

        public string MatchedJobsCount
        {
            get { return _MatchedJobsCount; }
            set { SetProperty(ref _MatchedJobsCount, value); }
        }

        /// <summary>
        /// Height of the expanded overview list. Only OrganizeLVHeight sets it, and only with
        /// hasFrame true.
        /// </summary>
        private double _LVHeight;

        public double LVHeight
        {
            get { return _LVHeight; }
            set { SetProperty(ref _LVHeight, value); }
        }

        /// <summary>
        /// 50 while the overview is collapsed, and 50 plus LVHeight while it is expanded.
        /// </summary>
        private double _FrameHeight;

        public double FrameHeight
        {
            get { return _FrameHeight; }
            set { SetProperty(ref _FrameHeight, value); }
        }

        /// <summary>
        /// Sum of the completion weights as text. It is always a multiple of 10 between "0" and
        /// "100".
        /// </summary>
        private string _ProfilePercentageValue;

        public string ProfilePercentageValue
        {
            get { return _ProfilePercentageValue; }
            set { SetProperty(ref _ProfilePercentageValue, value); }
        }

        /// <summary>
        /// Toggled by the header command and set back to false at the start of each dashboard load.
        /// </summary>
        private bool _IsHeaderSelected;

        public bool IsHeaderSelected
        {
            get { return _IsHeaderSelected; }
            set { SetProperty(ref _IsHeaderSelected, value); }
        }

        #region --Profile Bar--

        /// <summary>
        /// Six boxes and three circles make up the strength bar. Each starts at this shared color,
        /// and OrganizeProfileStrengthBar recolors them from the score.
        /// </summary>
        private Color _FirstBoxColor = Color.FromHex("#D8D8D8");

        public Color FirstBoxColor
        {
            get { return _FirstBoxColor; }
            set { SetProperty(ref _FirstBoxColor, value); }
        }

        private Color _SecondBoxColor = Color.FromHex("#D8D8D8");

        public Color SecondBoxColor
        {
            get { return _SecondBoxColor; }
            set { SetProperty(ref _SecondBoxColor, value); }
        }

        private Color _ThirdBoxColor = Color.FromHex("#D8D8D8");

        public Color ThirdBoxColor
        {
            get { return _ThirdBoxColor; }
            set { SetProperty(ref _ThirdBoxColor, value); }
        }

        private Color _FourthBoxColor = Color.FromHex("#D8D8D8");

        public Color FourthBoxColor
        {
            get { return _FourthBoxColor; }
            set { SetProperty(ref _FourthBoxColor, value); }
        }

        private Color _FifthBoxColor = Color.FromHex("#D8D8D8");

        public Color FifthBoxColor
        {
            get { return _FifthBoxColor; }
            set { SetProperty(ref _FifthBoxColor, value); }
        }

        private Color _SixthBoxColor = Color.FromHex("#D8D8D8");

        public Color SixthBoxColor
        {
            get { return _SixthBoxColor; }
            set { SetProperty(ref _SixthBoxColor, value); }
        }

        /// <summary>
        /// Each circle has a fill color and a separate icon color. OrganizeProfileStrengthBar
        /// resets the icon colors to their own value, which differs from this initial one.
        /// </summary>
        private Color _FirstCircleColor = Color.FromHex("#D8D8D8");

        public Color FirstCircleColor
        {
            get { return _FirstCircleColor; }
            set { SetProperty(ref _FirstCircleColor, value); }
        }

        private Color _FirstCircleColorIcon = Color.FromHex("#D8D8D8");

        public Color FirstCircleColorIcon
        {
            get { return _FirstCircleColorIcon; }
            set { SetProperty(ref _FirstCircleColorIcon, value); }
        }

        private Color _SecondCircleColor = Color.FromHex("#D8D8D8");

        public Color SecondCircleColor
        {
            get { return _SecondCircleColor; }
            set { SetProperty(ref _SecondCircleColor, value); }
        }

        private Color _SecondCircleColorIcon = Color.FromHex("#D8D8D8");

        public Color SecondCircleColorIcon
        {
            get { return _SecondCircleColorIcon; }
            set { SetProperty(ref _SecondCircleColorIcon, value); }
        }

        private Color _ThirdCircleColor = Color.FromHex("#D8D8D8");

        public Color ThirdCircleColor
        {
            get { return _ThirdCircleColor; }
            set { SetProperty(ref _ThirdCircleColor, value); }
        }

        private Color _ThirdCircleColorIcon = Color.FromHex("#D8D8D8");

        public Color ThirdCircleColorIcon
        {
            get { return _ThirdCircleColorIcon; }
            set { SetProperty(ref _ThirdCircleColorIcon, value); }
        }

        #endregion

        #region --View Model Data--
        private SmartObservableCollection<GroupingService<ProfileOverviewGroupModel, ProfileOverviewModel>> _GroupedItems;

        public SmartObservableCollection<GroupingService<ProfileOverviewGroupModel, ProfileOverviewModel>> GroupedItems
        {
            get { return _GroupedItems; }
            set { SetProperty(ref _GroupedItems, value); }
        }

        /// <summary>
        /// Replaced with a new six-row list on each successful profile-strength load.
        /// </summary>
        private SmartObservableCollection<ProfileOverviewModel> _items;

        public SmartObservableCollection<ProfileOverviewModel> items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }
        #endregion

        /// <summary>
        /// Loads profile strength first, then the three job counts. The whole tab is inside a
        /// catch that clears IsBusy and shows a general error message.
        /// </summary>
        private async Task LoadDashboard()
        {
            try
            {
                // Collapses the overview frame and header, so every reload starts from the closed
                // state.
                FrameHeight = 50d;
                IsBusy = true;
                IsHeaderSelected = false;

                // Offline, nothing is requested and the stored counts and rows keep their earlier
                // values.
                if(_networkConnectivity.CheckConnection())
                {
                    // Awaited so the strength result is available before the rows and the bar are
                    // built.
                    var profileStrengthResult = await _applicantProfileStrengthManager.GetProfileStrength();
                    // OrganizeProfileStrengthItems is async void and not awaited. With status 0 it
                    // contains no await, so the rows and bar are complete before the job requests
                    // start. With an error status, its alert runs alongside the job requests.
                    OrganizeProfileStrengthItems(profileStrengthResult);
                    await OrganizeJobCount();

                    // Cleared even if OrganizeJobCount already cleared it. OrganizeJobCount's last
                    // error branch leaves IsBusy set, and this line covers that case.
                    IsBusy = false;
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                // Any exception from the awaited calls above ends here with IsBusy cleared.
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
            }
        }

        /// <summary>
        /// Requests the recommended, applied and full job lists one after another, each awaited
        /// before the next. Each list becomes a status through its count helper, and one alert is
        /// chosen from the combined statuses.
        /// </summary>
        private async Task OrganizeJobCount()
        {
            var recommendedJobs = await _applicantJobBoardManager.GetRecommendedListOfJobs(SeafarerNo);
            var appliedJobs = await _applicantJobBoardManager.GetApplicationListOfJobs();
            var allJobs = await _applicantJobBoardManager.GetCompleteListOfJobs(SeafarerNo);

            // Reset after all three requests return, so a list that fails its check shows "0"
            // instead of an earlier count.
            TotalJobsCount = "0";
            ApplicationsCount = "0";
            MatchedJobsCount = "0";

            // Each helper writes its count property and returns the status used below. The
            // returned status is stored back on the entity.
            recommendedJobs.StatusCode = RecommendedJobs(recommendedJobs);
            appliedJobs.StatusCode = AppliedJobs(appliedJobs);
            allJobs.StatusCode = TotalJobs(allJobs);
            
            // The checks run in this order, so with mixed results the first match wins. For
            // example, statuses 401, 5 and 0 show MESSAGE_ERROR_011 for the 5 and do not log out.
            if (recommendedJobs.StatusCode == 0 && appliedJobs.StatusCode == 0 && allJobs.StatusCode == 0)
            {
                IsBusy = false;
            }
            else if (recommendedJobs.StatusCode == 5 || appliedJobs.StatusCode == 5 || allJobs.StatusCode == 5)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
            }
            else if (recommendedJobs.StatusCode == 100 || appliedJobs.StatusCode == 100 || allJobs.StatusCode == 100)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
            }
            else if (recommendedJobs.StatusCode == 401 || appliedJobs.StatusCode == 401 || allJobs.StatusCode == 401)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                // Logs out before marking the session as not authorized. The same order is used in
                // every 401 branch of this class.
                await ExecuteLogOut();

                SetNotAuthorized();
            }
            else if (recommendedJobs.StatusCode == 2 || appliedJobs.StatusCode == 2 || allJobs.StatusCode == 2)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
            }
            else
            {
                // Reached for any status not listed above. It shows the alert without clearing
                // IsBusy, and LoadDashboard clears it afterwards.
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
            }
        }

        /// <summary>
        /// Turns the full job list into a count and a status. A non-empty list without status 25
        /// uses its inner response status: 0 writes the count and returns 0, and anything else is
        /// returned unchanged. Status 25 or an empty list reaches the bottom, which counts the list
        /// and returns 0.
        /// </summary>
        private int TotalJobs(JobListBoardEntity allJobs)
        {
            // With status 25 the list is not counted for this check, so count is 0 and the inner
            // block is skipped.
            int count = !allJobs.StatusCode.Equals(25) ? allJobs.ListJobSummary.Count() : 0;

            if (allJobs.StatusCode != 25 && !count.Equals(0))
            {
                if(allJobs.response.StatusCode == 0)
                {
                    count = allJobs.ListJobSummary.Count();
                    TotalJobsCount = count.ToString();
                    return allJobs.StatusCode = allJobs.response.StatusCode;
                }
                else
                {
                    // The entity's own status is returned, and TotalJobsCount keeps the "0" set by
                    // OrganizeJobCount.
                    return allJobs.StatusCode;
                }
            }

            // Reached for status 25 or an empty list. The list is counted here whatever the
            // status, and 0 is returned, so both cases count as success; for example, an empty
            // list shows "0" with status 0.
            count = allJobs.ListJobSummary.Count();
            TotalJobsCount = count.ToString();
            return 0;
        }

        /// <summary>
        /// Same rules as TotalJobs, applied to the recommended list and writing MatchedJobsCount.
        /// </summary>
        private int RecommendedJobs(RecommendedJobListBoardEntity recommendedJobs)
        {
            int count = !recommendedJobs.StatusCode.Equals(25) ? recommendedJobs.ListJobSummary.Count() : 0;

            if (recommendedJobs.StatusCode != 25 && !count.Equals(0))
            {
                if(recommendedJobs.response.StatusCode == 0)
                {
                    count = recommendedJobs.ListJobSummary.Count();
                    MatchedJobsCount = count.ToString();
                    return recommendedJobs.StatusCode = recommendedJobs.response.StatusCode;
                }
                else
                {
                    return recommendedJobs.StatusCode;
                }
            }

            count = recommendedJobs.ListJobSummary.Count();
            MatchedJobsCount = count.ToString();
            return 0;
        }

        /// <summary>
        /// Same rules as TotalJobs, applied to the application list and writing ApplicationsCount.
        /// </summary>
        private int AppliedJobs(ApplicationJobListBoardEntity appliedJobs)
        {
            int count = !appliedJobs.StatusCode.Equals(25) ? appliedJobs.ListJobSummary.Count() : 0;

            if (appliedJobs.StatusCode != 25 && !count.Equals(0))
            {
                if(appliedJobs.response.StatusCode == 0)
                {
                    count = appliedJobs.ListJobSummary.Count();
                    ApplicationsCount = count.ToString();
                    return appliedJobs.StatusCode = appliedJobs.response.StatusCode;
                }
                else
                {
                    return appliedJobs.StatusCode;
                }
            }

            count = appliedJobs.ListJobSummary.Count();
            ApplicationsCount = count.ToString();
            return 0;
        }

        /// <summary>
        /// Builds six overview rows in a fixed order and sums completion weights. Basic info,
        /// contact info and the CV are worth 10 each, certificates and courses 20 each, and other
        /// information 30, for 100 in total. For example, basic info, contact info and courses
        /// complete give 10+10+20 = 40, which shows as "40" and falls in the 31–50 bar band.
        /// </summary>
        private async void OrganizeProfileStrengthItems(ApplicantProfileStrengthEntity result)
        {
            if (result.StatusCode == 0)
            {
                // The list is recreated on every load. ExecuteProfileOverviewHeaderCommand reads
                // items.Count(), treating a list that is not loaded yet as empty.
                items = new SmartObservableCollection<ProfileOverviewModel>();

                // Each row starts in the incomplete icon and color. It is replaced by a completed
                // object when its flag is set, not modified in place.
                var ProfileOverview1 = new ProfileOverviewModel()
                {
                    IsCompletedIcon = "\uF2CC",
                    Page = "BasicInformation",
                    PageTitle = "Basic Information",
                    IsCompletedColor = Color.FromHex("#707070"),
                    Title = groupTitle
                };

                var ProfileOverview2 = new ProfileOverviewModel()
                {
                    IsCompletedIcon = "\uF2CC",
                    Page = "ContactInformation",
                    PageTitle = "Contact Information",
                    IsCompletedColor = Color.FromHex("#707070"),
                    Title = groupTitle
                };

                var ProfileOverview3 = new ProfileOverviewModel()
                {
                    IsCompletedIcon = "\uF2CC",
                    IsCompletedColor = Color.FromHex("#707070"),
                    Page = "ApplicantDocumentAdd",
                    PageTitle = "Upload CV",
                    Title = groupTitle
                };

                // Rows 3 to 5 all open ApplicantDocumentAdd, whatever their title.
                var ProfileOverview4 = new ProfileOverviewModel()
                {
                    IsCompletedIcon = "\uF2CC",
                    IsCompletedColor = Color.FromHex("#707070"),
                    Page = "ApplicantDocumentAdd",
                    PageTitle = "3 or more Certificates",
                    Title = groupTitle
                };

                var ProfileOverview5 = new ProfileOverviewModel()
                {
                    IsCompletedIcon = "\uF2CC",
                    IsCompletedColor = Color.FromHex("#707070"),
                    Page = "ApplicantDocumentAdd",
                    PageTitle = "3 or more Courses",
                    Title = groupTitle
                };

                var ProfileOverview6 = new ProfileOverviewModel()
                {
                    IsCompletedIcon = "\uF2CC",
                    IsCompletedColor = Color.FromHex("#707070"),
                    Page = "OtherInformation",
                    PageTitle = "Other Information",
                    Title = groupTitle
                };

                int value1 = 0;

                if (result.isCompleteBasicInfo)
                {
                    ProfileOverview1 = new ProfileOverviewModel()
                    {
                        IsCompletedIcon = "\uF17D",
                        Page = "BasicInformation",
                        PageTitle = "Basic Information",
                        IsCompletedColor = Color.FromHex("#1A67CE"),
                        Title = groupTitle
                    };

                    value1 += 10;
                }

                if (result.isCompleteContactInfo)
                {
                    ProfileOverview2 = new ProfileOverviewModel()
                    {
                        IsCompletedIcon = "\uF17D",
                        Page = "ContactInformation",
                        PageTitle = "Contact Information",
                        IsCompletedColor = Color.FromHex("#1A67CE"),
                        Title = groupTitle
                    };

                    value1 += 10;
                }

                if (result.hasCV)
                {
                    ProfileOverview3 = new ProfileOverviewModel()
                    {
                        IsCompletedIcon = "\uF17D",
                        Page = "ApplicantDocumentAdd",
                        PageTitle = "Upload CV",
                        IsCompletedColor = Color.FromHex("#1A67CE"),
                        Title = groupTitle
                    };

                    value1 += 10;
                }

                if (result.hasCertificates)
                {
                    // A completed certificates row is titled "Certificate" instead of "3 or more
                    // Certificates", and the courses row changes its title in the same way.
                    ProfileOverview4 = new ProfileOverviewModel()
                    {
                        IsCompletedIcon = "\uF17D",
                        Page = "ApplicantDocumentAdd",
                        PageTitle = "Certificate",
                        IsCompletedColor = Color.FromHex("#1A67CE"),
                        Title = groupTitle
                    };

                    value1 += 20;
                }

                if (result.hasCourses)
                {
                    ProfileOverview5 = new ProfileOverviewModel()
                    {
                        IsCompletedIcon = "\uF17D",
                        Page = "ApplicantDocumentAdd",
                        PageTitle = "Courses",
                        IsCompletedColor = Color.FromHex("#1A67CE"),
                        Title = groupTitle
                    };

                    value1 += 20;
                }

                if (result.isCompleteotherinfo)
                {
                    // Other information carries the largest weight, 30.
                    ProfileOverview6 = new ProfileOverviewModel()
                    {
                        IsCompletedIcon = "\uF17D",
                        Page = "OtherInformation",
                        PageTitle = "Other Information",
                        IsCompletedColor = Color.FromHex("#1A67CE"),
                        Title = groupTitle
                    };

                    value1 += 30;
                }

                // Rows are always added in this order, whichever flags are set.
                items.Add(ProfileOverview1);
                items.Add(ProfileOverview2);
                items.Add(ProfileOverview3);
                items.Add(ProfileOverview4);
                items.Add(ProfileOverview5);
                items.Add(ProfileOverview6);

                ProfilePercentageValue = value1.ToString();
                // The bar is drawn from the same number that is shown as text.
                OrganizeProfileStrengthBar(value1);
            }
            else
            {
                // Every non-zero status clears IsBusy and shows MESSAGE_ERROR_011, except 401,
                // which logs out. The rows, percentage and bar keep their earlier values.
                if (result.StatusCode == 5)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                }
                else if (result.StatusCode == 100)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                }
                else if (result.StatusCode == 401)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                    // Logs out and then marks the session as not authorized, after the alert
                    // closes.
                    await ExecuteLogOut();

                    SetNotAuthorized();
                }
                else if (result.StatusCode == 2)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                }
            }
        }

        /// <summary>
        /// Colors the bar by score band. A score of 0 or less keeps the reset colors. 1–20 colors
        /// the first circle and first box, and 21–30 adds the second box. 31–50 adds the second
        /// circle and third box. 51–70 covers the first two circles and the first four boxes, and
        /// 71–99 covers the first two circles and five boxes. Only 100 or more colors everything.
        /// </summary>
        private void OrganizeProfileStrengthBar(int ProfileStrengthPercentage)
        {
            //Resetting value and views
            FifthBoxColor = SixthBoxColor = Color.FromHex("#D8D8D8");
            // The chained assignments give all six boxes the reset color. A lower score after a
            // higher one therefore does not keep colors from the earlier call.
            FourthBoxColor = FifthBoxColor;
            ThirdBoxColor = FourthBoxColor;
            SecondBoxColor = ThirdBoxColor;
            FirstBoxColor = SecondBoxColor;

            ThirdCircleColor = Color.FromHex("#D8D8D8");
            SecondCircleColor = ThirdCircleColor;
            FirstCircleColor = SecondCircleColor;

            // Icons reset to their own color, separate from the circle fills above.
            ThirdCircleColorIcon = Color.FromHex("#C7C7C7");
            SecondCircleColorIcon = ThirdCircleColorIcon;
            FirstCircleColorIcon = SecondCircleColorIcon;

            if (ProfileStrengthPercentage >= 1 && ProfileStrengthPercentage <= 20)
            {
                FirstCircleColorIcon = Color.FromHex("#06429C");
                FirstCircleColor = FirstCircleColorIcon;
                FirstBoxColor = FirstCircleColor;
            }
            else if (ProfileStrengthPercentage > 20 && ProfileStrengthPercentage <= 30)
            {
                FirstCircleColorIcon = Color.FromHex("#06429C");
                FirstCircleColor = FirstCircleColorIcon;
                FirstBoxColor = FirstCircleColor;

                SecondBoxColor = Color.FromHex("#195ABC");
            }
            else if (ProfileStrengthPercentage > 30 && ProfileStrengthPercentage <= 50)
            {
                FirstCircleColorIcon = Color.FromHex("#06429C");
                FirstCircleColor = FirstCircleColorIcon;
                FirstBoxColor = FirstCircleColor;

                SecondBoxColor = Color.FromHex("#195ABC");

                SecondCircleColorIcon = Color.FromHex("#3B71C3");
                SecondCircleColor = SecondCircleColorIcon;
                ThirdBoxColor = SecondCircleColor;
            }
            else if (ProfileStrengthPercentage > 50 && ProfileStrengthPercentage <= 70)
            {
                FirstCircleColorIcon = Color.FromHex("#06429C");
                FirstCircleColor = FirstCircleColorIcon;
                FirstBoxColor = FirstCircleColor;

                // In this band the second circle's icon and fill, and the second box, share one
                // color.
                SecondCircleColorIcon = Color.FromHex("#195ABC");
                SecondCircleColor = SecondCircleColorIcon;
                SecondBoxColor = SecondCircleColor;

                ThirdBoxColor = Color.FromHex("#3B71C3");
                FourthBoxColor = Color.FromHex("#5686CE");
            }
            else if (ProfileStrengthPercentage > 70 && ProfileStrengthPercentage <= 99)
            {
                FirstCircleColorIcon = Color.FromHex("#06429C");
                FirstCircleColor = FirstCircleColorIcon;
                FirstBoxColor = FirstCircleColor;

                SecondBoxColor = Color.FromHex("#195ABC");

                SecondCircleColorIcon = Color.FromHex("#3B71C3");
                SecondCircleColor = SecondCircleColorIcon;
                ThirdBoxColor = SecondCircleColor;

                FourthBoxColor = Color.FromHex("#5686CE");
                FifthBoxColor = Color.FromHex("#749CD9");
            }
            else if (ProfileStrengthPercentage >= 100)
            {
                FirstCircleColorIcon = Color.FromHex("#06429C");
                FirstCircleColor = FirstCircleColorIcon;
                FirstBoxColor = FirstCircleColor;

                SecondBoxColor = Color.FromHex("#195ABC");

                SecondCircleColorIcon = Color.FromHex("#3B71C3");
                SecondCircleColor = SecondCircleColorIcon;
                ThirdBoxColor = SecondCircleColor;

                FourthBoxColor = Color.FromHex("#5686CE");
                FifthBoxColor = Color.FromHex("#749CD9");

                // Only this band colors the third circle and the sixth box. Because scores are
                // multiples of 10, only exactly 100 reaches it.
                ThirdCircleColor = Color.FromHex("#98BBF0");
                SixthBoxColor = ThirdCircleColor;

                // The third circle's icon gets a different color from its fill.
                ThirdCircleColorIcon = Color.FromHex("#3B71C3");
            }
        }
        #endregion

        #region ==== Profile Tips Pop Up ========

        DelegateCommand _MenuProfileStrengthHelpCommand;
        public DelegateCommand MenuProfileStrengthHelpCommand =>
            _MenuProfileStrengthHelpCommand ?? (_MenuProfileStrengthHelpCommand = new DelegateCommand(ExecuteMenuProfileStrengthHelpCommand));

        void ExecuteMenuProfileStrengthHelpCommand()
        {
            // Opens the help popup without awaiting it.
            NavigationService.PushPopupPageAsync("ProfileStrengthHelpPopUp");
        }
        #endregion

        #region ==== Navigation to other page by Job Status ==========

        private DelegateCommand<string> _NavigateToJobsCommand;
        public DelegateCommand<string> NavigateToJobsCommand =>
            _NavigateToJobsCommand ?? (_NavigateToJobsCommand = new DelegateCommand<string>(ExecuteNavigateToJobsCommand));

        /// <summary>
        /// Maps the tapped link to a job sub-tab: recommended is 1, applied is 2, and the job board
        /// is 0. Any other string keeps 0, the same as the job board.
        /// </summary>
        void ExecuteNavigateToJobsCommand(string page)
        {
            int tabIndex = 0;

            switch (page)
            {
                case "RecommendedJobs":
                    tabIndex = 1;
                    break;
                case "JobApplied":
                    tabIndex = 2;
                    break;
                case "JobBoard":
                    tabIndex = 0;
                    break;
            }

            // TabIndex selects the job sub-tab, while ApplicantMainMenuTabIndex carries this
            // menu's tab so it can be restored later.
            var navParams = new JobNavigateModel()
            {
                FirstName = FirstName,
                LastName = LastName,
                SeafarerID = SeafarerNo,
                UserName = UserName,
                DisplayedName = DisplayedName,
                ProfileImage = ProfileImage,
                CountryCode = CountryCode,
                IsApplicant = IsApplicant,
                TabIndex = tabIndex,
                Page = "JobTabMenu",
                ApplicantMainMenuTabIndex = TabIndex,
                DisplayID = DisplayID
            };

            // Set before publishing, so the parameters event that comes back refills the profile
            // and the tab.
            IsFirstLoad = true;
            _eventAggregator.GetEvent<JobNavigateEvent>().Publish(navParams);
        }
        #endregion

        #region ==== Profile Overview COMMANDS ==========
        private DelegateCommand<ProfileOverviewModel> _NavigateToProfileItemCommand;
        public DelegateCommand<ProfileOverviewModel> NavigateToProfileItemCommand =>
            _NavigateToProfileItemCommand ?? (_NavigateToProfileItemCommand = new DelegateCommand<ProfileOverviewModel>(ExecuteNavigateToProfileItemCommand));

        void ExecuteNavigateToProfileItemCommand(ProfileOverviewModel item)
        {
            // Row 3 to 5 taps all reach the document add page through NavigateToPage.
            NavigateToPage(item.Page);
        }

        DelegateCommand _ProfileOverviewHeaderCommand;
        public DelegateCommand ProfileOverviewHeaderCommand =>
            _ProfileOverviewHeaderCommand ?? (_ProfileOverviewHeaderCommand = new DelegateCommand(ExecuteProfileOverviewHeaderCommand));

        /// <summary>
        /// Toggles the overview. When it opens, the list height is computed from the current row
        /// count with per-platform sizes; when it closes, the frame goes back to 50. A list that
        /// has not been loaded counts as 0 rows, which gives FrameHeight 50.
        /// </summary>
        void ExecuteProfileOverviewHeaderCommand()
        {
            IsHeaderSelected = !IsHeaderSelected;

            if (IsHeaderSelected)
            {
                // Platforms other than iOS and Android keep their previous heights when the
                // overview opens.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        OrganizeLVHeight(items?.Count() ?? 0, 31, 25, true);
                        break;
                    case Device.Android:
                        OrganizeLVHeight(items?.Count() ?? 0, 29, 30, true);
                        break;
                }
            }
            else
            {
                // LVHeight is not changed here, so reopening recomputes it from the rows.
                FrameHeight = 50;
            }
        }
        #endregion

        #region ==== Documents Tab ==========

        /// <summary>
        /// Used as a scratch value in LoadDocuments. After a load it holds the last document's
        /// result, while each row keeps its own copy.
        /// </summary>
        private bool _HasValidityDateTo;

        public bool HasValidityDateTo
        {
            get { return _HasValidityDateTo; }
            set { SetProperty(ref _HasValidityDateTo, value); }
        }

        /// <summary>
        /// Reset to false at the start of each document load. It is set to true for status 28 or an
        /// empty result.
        /// </summary>
        private bool _IsEmptyDocuments;

        public bool IsEmptyDocuments
        {
            get { return _IsEmptyDocuments; }
            set { SetProperty(ref _IsEmptyDocuments, value); }
        }

        private double _LVDocumentHeight;

        public double LVDocumentHeight
        {
            get { return _LVDocumentHeight; }
            set { SetProperty(ref _LVDocumentHeight, value); }
        }

        private SmartObservableCollection<GroupingService<string, DocumentsAddModel>> _GroupedDocuments;

        public SmartObservableCollection<GroupingService<string, DocumentsAddModel>> GroupedDocuments
        {
            get { return _GroupedDocuments; }
            set { SetProperty(ref _GroupedDocuments, value); }
        }

        private DelegateCommand<DocumentsAddModel> _NavigateToViewDocumentCommand;
        public DelegateCommand<DocumentsAddModel> NavigateToViewDocumentCommand =>
            _NavigateToViewDocumentCommand ?? (_NavigateToViewDocumentCommand = new DelegateCommand<DocumentsAddModel>(ExecuteNavigateToViewDocumentCommand));

        /// <summary>
        /// Looks up the document's URL and, on status 0, publishes DocumentNavigateEvent to open
        /// PdfPage with the template title for its type code. Other outcomes show an alert. IsBusy
        /// is cleared on every exit through the finally block.
        /// </summary>
        async void ExecuteNavigateToViewDocumentCommand(DocumentsAddModel item)
        {
            try
            {
                IsBusy = true;
                // Called without await, and its result is read directly.
                var documentEntity = _documentManager.GetApplicantDocumentUrl(item.ApplicantDocumentId.ToString());

                // The message text is checked before any status code, and this path returns early
                // with the "No Document Available." alert.
                if (documentEntity.Message == "InternalServerError")
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(item.DocumentName, "No Document Available.", "Ok");
                    return;
                }

                if (documentEntity.StatusCode == 100)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                }
                else if (documentEntity.StatusCode == 401)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                    await ExecuteLogOut();

                    SetNotAuthorized();
                }
                else if (documentEntity.StatusCode == 0)
                {
                    var titleReceived = string.Empty;
                    titleReceived = _documentTypeFinder.GetDocumentTypeTemplateTitle(item.DocumentTypeCode);

                    var navParams = new DocumentNavigateModel()
                    {
                        FirstName = FirstName,
                        LastName = LastName,
                        SeafarerID = SeafarerNo,
                        UserName = UserName,
                        DisplayedName = DisplayedName,
                        ProfileImage = ProfileImage,
                        CountryCode = CountryCode,
                        IsApplicant = IsApplicant,
                        TemplateTitle = titleReceived,
                        DocumentURL = documentEntity.URL,
                        Page = "PdfPage",
                        ApplicantMainMenuTabIndex = TabIndex,
                        DisplayID = DisplayID
                    };

                    IsBusy = false;
                    // Set before publishing, so returning from the viewer reloads the profile and
                    // this tab.
                    IsFirstLoad = true;
                    _eventAggregator.GetEvent<DocumentNavigateEvent>().Publish(navParams);
                }
                else if(documentEntity.StatusCode == 28)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(item.DocumentName, "No Document Available.", "Ok");
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(item.DocumentName, "No Document Available.", "Ok");
                }
            }
            finally
            {
                // Also runs after the early return above, so IsBusy never stays set when this
                // command ends.
                IsBusy = false;
            }
        }

        private DelegateCommand<DocumentsAddModel> _DeleteDocumentCommand;
        public DelegateCommand<DocumentsAddModel> DeleteDocumentCommand =>
            _DeleteDocumentCommand ?? (_DeleteDocumentCommand = new DelegateCommand<DocumentsAddModel>(ExecuteDeleteDocumentCommand));

        /// <summary>
        /// Needs a connection and a YES answer. The item's CurrentValue is replaced with a new
        /// ApplicantDocumentValue holding only the document name before the delete is sent. On
        /// success IsBusy is cleared before LoadDocuments sets it again, so two busy overlays do
        /// not stack. On 401 the user is logged out. Other codes clear IsBusy and show an error.
        /// </summary>
        async void ExecuteDeleteDocumentCommand(DocumentsAddModel item)
        {
            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
            }
            else
            {
                // A confirmation dialog. Only a YES answer deletes.
                if (await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("APPLICANT_DOCUMENTS_NOTIF_ALERT_001"), "YES", "NO"))
                {
                    IsBusy = true;

                    var currentValue = new ApplicantDocumentValue();

                    currentValue.DocumentName = item.DocumentName;
                    item.CurrentValue = currentValue;

                    // The item itself is sent along with its id, carrying the CurrentValue set
                    // just above.
                    var result = await _documentManager.DeleteDocument(item.ApplicantDocumentId, item);

                    if (result.StatusCode == 0)
                    {
                        IsBusy = false; // Resolve busy dialog overlap
                        // Reloads the whole document list instead of removing the row locally.
                        await LoadDocuments();
                    }
                    else if (result.StatusCode == 100)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    }
                    else if (result.StatusCode == 2)
                    {
                        // Status 2 shows the offline message MESSAGE_ERROR_010, and status 5 below
                        // shows MESSAGE_ERROR_012.
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                    }
                    else if (result.StatusCode == 5)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_012"), OK);
                    }
                    else if (result.StatusCode == 401)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                        await ExecuteLogOut();

                        SetNotAuthorized();
                    }
                    else
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    }
                }
                else
                {
                    // A NO answer leaves the item and IsBusy unchanged.
                    return;
                }
            }
        }

        private DelegateCommand<DocumentsAddModel> _NavigateToEditDocumentCommand;
        public DelegateCommand<DocumentsAddModel> NavigateToEditDocumentCommand =>
            _NavigateToEditDocumentCommand ?? (_NavigateToEditDocumentCommand = new DelegateCommand<DocumentsAddModel>(ExecuteNavigateToEditDocumentCommand));

        /// <summary>
        /// Opens the add page in edit mode by sending the document's id. It sets IsFirstLoad, so
        /// the documents tab is restored afterwards.
        /// </summary>
        void ExecuteNavigateToEditDocumentCommand(DocumentsAddModel item)
        {
            var navParams = new DocumentNavigateModel()
            {
                FirstName = FirstName,
                LastName = LastName,
                SeafarerID = SeafarerNo,
                UserName = UserName,
                DisplayedName = DisplayedName,
                ProfileImage = ProfileImage,
                CountryCode = CountryCode,
                IsApplicant = IsApplicant,
                DocumentId = item.ApplicantDocumentId,
                DisplayID = DisplayID,
                ApplicantMainMenuTabIndex = TabIndex,
                Page = "ApplicantDocumentAdd"
            };

            IsFirstLoad = true;
            _eventAggregator.GetEvent<DocumentNavigateEvent>().Publish(navParams);
        }

        DelegateCommand _NavigateToAddCommand;
        public DelegateCommand NavigateToAddCommand =>
            _NavigateToAddCommand ?? (_NavigateToAddCommand = new DelegateCommand(ExecuteNavigateToAddCommand));

        void ExecuteNavigateToAddCommand()
        {
            // Opens the add page with no document id, through the shared NavigateToPage rules.
            NavigateToPage("ApplicantDocumentAdd");
        }

        /// <summary>
        /// Loads the applicant's documents, groups them by type and sizes the list. Status 28 or an
        /// empty result sets IsEmptyDocuments. Other failures show an alert, and 401 logs out.
        /// </summary>
        private async Task LoadDocuments()
        {
            IsBusy = true;

            // Refreshed here, so the alerts later in this method have their button text.
            OK = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            Error = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            IsEmptyDocuments = false;
            DocumentsAddModel documentEntityModel;

            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
            }
            else
            {
                // Only ApplicantId is filled; the seafarer number identifies the applicant.
                documentEntityModel = new DocumentsAddModel()
                {
                    ApplicantId = SeafarerNo
                };

                var documentEntity = await _documentManager.GetDocumentsPerApplicant(documentEntityModel);

                // Checked on the outer status before the inner response is read.
                if (documentEntity.StatusCode == 28)
                {
                    IsBusy = false;
                    IsEmptyDocuments = true;
                    return;
                }

                // Success is read from the inner response status, while the error branch below
                // reads the outer status.
                if (documentEntity.response.StatusCode == 0)
                {
                    List<DocumentsAddModel> documentsList = new List<DocumentsAddModel>();

                    if (documentEntity.results.Count > 0)
                    {
                        foreach (DocumentEntity document in documentEntity.results)
                        {
                            // True when the document has an end date. The value is copied into the
                            // row right after.
                            HasValidityDateTo = document.ValidityDateTo == null ? false : true;

                            documentsList.Add(new DocumentsAddModel()
                            {
                                ApplicantDocumentId = document.ApplicantDocumentId,
                                DocumentName = document.DocumentTitle,
                                CountryName = document.CountryName,
                                ValidityDateFrom = document.ValidityDateFrom,
                                ValidityDateTo = document.ValidityDateTo,
                                DocumentTypeCode = document.DocumentTypeCode,
                                DocumentType = document.DocumentTypeName,
                                HasValidityDateTo = HasValidityDateTo
                            });
                        }

                        // Sorting by type before grouping makes the groups come out in sorted
                        // order. For example, types Passport, CV, Passport give group CV with one
                        // row, then group Passport with two rows in their original order.
                        var gList = documentsList.OrderBy(x => x.DocumentType).GroupBy(x => x.DocumentType).Select(x => new GroupingService<string, DocumentsAddModel>(x.Key, x)).ToList();

                        GroupedDocuments = new SmartObservableCollection<GroupingService<string, DocumentsAddModel>>(gList);

                        // Sized from the total document count, with 90 per row, 60 margin and one
                        // 30 header allowance.
                        OrganizeLVHeight(documentsList.Count(), 90, 60, false, true, 30);
                        IsBusy = false;
                    }
                    else
                    {
                        IsBusy = false;
                        IsEmptyDocuments = true;
                    }
                }
                else
                {
                    // Status 100 shows MESSAGE_ERROR_011, status 401 logs out, and any other
                    // status shows MESSAGE_ERROR_010.
                    if (documentEntity.StatusCode == 100)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    }
                    else if (documentEntity.StatusCode == 401)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                        await ExecuteLogOut();

                        SetNotAuthorized();
                    }
                    else
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                    }
                }
            }
        }
        #endregion

        #region ==== Conversation ==============

        /// <summary>
        /// Holds the Realm subscription from the most recent LoadConversations call; disposing it
        /// stops the updates.
        /// </summary>
        public IDisposable Token;

        private MvvmHelpers.ObservableRangeCollection<ConversationDto> _Conversations;

        /// <summary>
        /// Replaced with a new collection on each load and then filled only by the Realm callback.
        /// </summary>
        public MvvmHelpers.ObservableRangeCollection<ConversationDto> Conversations
        {
            get { return _Conversations; }
            set { SetProperty(ref _Conversations, value); }
        }

        private bool _IsContainerVisible;

        /// <summary>
        /// True only after a sync that reaches the end of LoadConversations. It is hidden again at
        /// the start of each load.
        /// </summary>
        public bool IsContainerVisible
        {
            get { return _IsContainerVisible; }
            set { SetProperty(ref _IsContainerVisible, value); }
        }

        private bool _IsNoRecordVisible;

        /// <summary>
        /// Set by the Realm callback from whether the local results are empty.
        /// </summary>
        public bool IsNoRecordVisible
        {
            get { return _IsNoRecordVisible; }
            set { SetProperty(ref _IsNoRecordVisible, value); }
        }

        private DelegateCommand<ConversationDto> _NavigateToConversationCommand;
        public DelegateCommand<ConversationDto> NavigateToConversationCommand =>
            _NavigateToConversationCommand ?? (_NavigateToConversationCommand = new DelegateCommand<ConversationDto>(ExecuteNavigateToConversationCommand));

        /// <summary>
        /// Opens the conversation by id with the profile fields and the current menu tab. Unlike
        /// the document and job commands, it leaves IsFirstLoad as it is.
        /// </summary>
        void ExecuteNavigateToConversationCommand(ConversationDto item)
        {
            var navParams = new NewConversationNavigateModel()
            {
                FirstName = FirstName,
                LastName = LastName,
                SeafarerID = SeafarerNo,
                UserName = UserName,
                DisplayedName = DisplayedName,
                ProfileImage = ProfileImage,
                CountryCode = CountryCode,
                IsApplicant = IsApplicant,
                ConversationId = item.ConversationId,
                Page = "Conversation",
                ApplicantMainMenuTabIndex = TabIndex,
                DisplayID = DisplayID
            };
            _eventAggregator.GetEvent<NewConversationNavigateEvent>().Publish(navParams);
        }

        /// <summary>
        /// Shows local Realm conversations through a live subscription, then syncs with the server.
        /// The server sync updates Realm, and the subscription passes those changes to the view. On
        /// success it also records an unread-message notification.
        /// </summary>
        private async Task LoadConversations()
        {
            IsContainerVisible = false;
            IsBusy = true;

            // Created before subscribing, so the callback fills this new collection.
            Conversations = new MvvmHelpers.ObservableRangeCollection<ConversationDto>();

            // This Code Listens to Conversations in Realm and will automatically be updated when there are changes
            var data = ConversationManager.GetLocalConversations();
            // Realm calls back once with the current results and again after each change. Each
            // call clears the list and re-adds every result, so the list always mirrors the query.
            Token = data.SubscribeForNotifications((sender, changes, error) =>
            {
                IsNoRecordVisible = false;

                Conversations.Clear();
                // Added as one range with a single Add notification instead of one per item.
                Conversations.AddRange(sender, NotifyCollectionChangedAction.Add);
                if (Conversations.Count() == 0)
                    IsNoRecordVisible = true;
                else
                    IsNoRecordVisible = false;
            });

            // This code Syncs Real data from API to local database
            // If there are changes from server, changes are then automatically reflected to the view. See above.
            if (_networkConnectivity.CheckConnection().Equals(false))
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
            }
            else
            {
                var result = await ConversationManager.GetConversations(UserName);

                // On success the unread count and last unread date feed the notification text,
                // whose {number} placeholder takes the count.
                if (result.StatusCode == 0)
                {
                    // update notification count
                    await NotificationManager.AddNotification("ACT01", "You have {number} unread message(s)", result.LastUnreadMessageDate, result.UnreadCount);
                }
                else if (result.StatusCode == 100)
                {
                    // Returns early, so the container stays hidden.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    return;
                }
                else if (result.StatusCode == 401)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                    // There is no return after the logout, so the code continues to clear IsBusy
                    // and show the container.
                    await ExecuteLogOut();

                    SetNotAuthorized();
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                    return;
                }

                // Reached on success and after the 401 branch.
                IsBusy = false;
                IsContainerVisible = true;
            }
        }
        #endregion

        #region === Personal Detail Tab ===========

        public List<ItemList> PDList { get; set; }

        #region Labels
        public string PERSONAL_DETAILS_TITLE_001 { get; set; }
        public string PERSONAL_DETAILS_TITLE_002 { get; set; }
        public string PERSONAL_DETAILS_TITLE_003 { get; set; }
        #endregion

        /// <summary>
        /// Reads the three section titles from the message helper on every call.
        /// </summary>
        private void InitializeTitles()
        {
            PERSONAL_DETAILS_TITLE_001 = MessageHelperService.GetMessage("PERSONAL_DETAILS_TITLE_001");
            PERSONAL_DETAILS_TITLE_002 = MessageHelperService.GetMessage("PERSONAL_DETAILS_TITLE_002");
            PERSONAL_DETAILS_TITLE_003 = MessageHelperService.GetMessage("PERSONAL_DETAILS_TITLE_003");
        }

        /// <summary>
        /// Rebuilds the personal details links on each visit to tab 1. The titles are loaded first
        /// because the first three items use them, and the fourth title is fixed text.
        /// </summary>
        private void LoadPersonalDetailsTab()
        {
            InitializeTitles();

            PDList = new List<ItemList>()
            {
                new ItemList()
                {
                    Icon = "\uF24B",
                    Title = PERSONAL_DETAILS_TITLE_001,
                    Page = "BasicInformation"
                },
                new ItemList()
                {
                    Icon = "\uF2B3",
                    Title = PERSONAL_DETAILS_TITLE_002,
                    Page = "ContactInformation"
                },
                new ItemList()
                {
                    Icon = "\uF27D",
                    Title = PERSONAL_DETAILS_TITLE_003,
                    Page = "ApplicantAddressInformation"
                },
                new ItemList()
                {
                    Icon = "\uF1C3",
                    Title = "OTHER INFORMATION",
                    Page = "OtherInformation"
                }
            };
        }
        #endregion

        #region === Experience Tab ===========

        public List<ItemList> ExperiencePageList { get; set; }

        private void LoadExperienceTab()
        {
            // Rebuilt on each visit to tab 2. Both items share the same icon and differ only in
            // title and page.
            ExperiencePageList = new List<ItemList>()
            {
                new ItemList()
                {
                    Title = "SEASERVICE",
                    Icon = "\uF2F8",
                    Page = "ApplicantSeaService"
                },
                new ItemList()
                {
                    Title = "ONSHORE EXPERIENCE",
                    Icon = "\uF2F8",
                    Page = "ApplicantOnShoreExperience"
                }
            };
        }
        #endregion

        /// <summary>
        /// These three overrides only forward to the base class.
        /// </summary>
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
        }
    }
}
