/*
 * Loads an applicant's sea-service records page by page from IApplicantSeaServiceManager into a
 * bindable collection, and moves to detail, add and back pages. OnNavigatingTo copies the profile
 * values it is given, resets paging to row 1 with a page size of 10, creates an empty collection
 * and calls OrganizeList. LoadMoreCommand calls OrganizeList again for each later page.
 * OrganizeList reads RowId and RecordCount, appends the rows that OrganizeResult converts, and
 * advances RowId. On other status codes it sets visibility flags, shows an alert and goes back, or
 * logs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.CommonServices;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantSeaService;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Applicant.ApplicantSeaService;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Models.SeaServices.ApplicantSeaServices;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantSeaServiceViewModels
{
    public class ApplicantSeaServiceViewModel : BaseViewModel
    {

        /// <summary>
        /// Source of every page of sea-service records; it is set once in the constructor and used
        /// only by OrganizeList.
        /// </summary>
        IApplicantSeaServiceManager _applicantSeaServiceManager;
        public ApplicantSeaServiceViewModel(INavigationService navigationService,
                                     IPageDialogService pageDialogService,
                                     IMessageHelper messageHelperService,
                                     INotificationManager notificationManager,
                                     IConversationManager conversationManager,
                                     IAnnouncementManager announcementManager,
                                     IPinStorage pinStorage,
                                     ISettings settings,
                                     INotificationRegistrationService notificationRegistrationService,
                                     IPageTimeoutService pageTimeoutService,
                                     IApplicantSeaServiceManager applicantSeaServiceManager,
                                     IPicture picture)
                                 : base(navigationService, pageDialogService, messageHelperService, notificationManager,
                                     conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _applicantSeaServiceManager = applicantSeaServiceManager;
            // Sends a fixed event name to App Center Analytics each time this view model is
            // constructed.
            Analytics.TrackEvent("Applicant SeaService has been accessed");
        }
         

        string _DisplayID;
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        int _ApplicantMainMenuTabIndex;
        public int ApplicantMainMenuTabIndex
        {
            get { return _ApplicantMainMenuTabIndex; }
            set { SetProperty(ref _ApplicantMainMenuTabIndex, value); }
        }

        bool _NoRecordIsVisible;
        public bool NoRecordIsVisible
        {
            get { return _NoRecordIsVisible; }
            set { SetProperty(ref _NoRecordIsVisible, value); }
        }

        bool _IsListVisible;
        public bool IsListVisible
        {
            get { return _IsListVisible; }
            set { SetProperty(ref _IsListVisible, value); }
        }

        /// <summary>
        /// RowId is the row that OrganizeList asks the manager to start from, and RecordCount is
        /// the page size. Both are set in OnNavigatingTo, and only RowId changes after that.
        /// </summary>
        public int RowId { get; set; }
        public int RecordCount { get; set; }

        /// <summary>
        /// Starts true and is set back to true on every OnNavigatingTo. OrganizeList uses it to
        /// choose between its first-page and later-page branches.
        /// </summary>
        bool _IsFirstLoad = true;
        public bool IsFirstLoad
        {
            get { return _IsFirstLoad; }
            set { SetProperty(ref _IsFirstLoad, value); }
        }

        /// <summary>
        /// Changes only when a response carries TotalServices, so a response without it keeps the
        /// previous total.
        /// </summary>
        int _TotalRecords;
        public int TotalRecords
        {
            get { return _TotalRecords; }
            set { SetProperty(ref _TotalRecords, value); }
        }

        bool _IsRefreshing;
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set { SetProperty(ref _IsRefreshing, value); }
        }

        SmartObservableCollection<ApplicantSeaServiceListModel> _ApplicantSeaServices;
        public SmartObservableCollection<ApplicantSeaServiceListModel> ApplicantSeaServices
        {
            get { return _ApplicantSeaServices; }
            set { SetProperty(ref _ApplicantSeaServices, value); }
        }

        string _CountryCode;
        public string CountryCode
        {
            get { return _CountryCode; }
            set { SetProperty(ref _CountryCode, value); }
        }

        string _UserNameLocal;
        public string UserNameLocal
        {
            get { return _UserNameLocal; }
            set { SetProperty(ref _UserNameLocal, value); }
        }

        bool _IsApplicant;
        public bool IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
        }

        string _firstName;
        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }

        string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }

        string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
        }

        string _userID;
        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value); }
        }

        string _profileImage;
        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }

        public string TemplateTitle { get { return "SEASERVICE"; } }
        public string TemplateBackButton { get { return "\uf111"; } }

        DelegateCommand _LoadMoreCommand;
        public DelegateCommand LoadMoreCommand
        {
            get { return _LoadMoreCommand ?? (_LoadMoreCommand = new DelegateCommand(ExecuteLoadMoreCommand, CanExecuteLoadMore)); }
        }

        /// <summary>
        /// Load more is allowed only while the server total is above the number of items already
        /// shown. With TotalRecords 25 and 10 items loaded this returns true; with 25 loaded it
        /// returns false. A null or empty collection always returns false.
        /// </summary>
        bool CanExecuteLoadMore()
        {
            if ((ApplicantSeaServices == null) || (ApplicantSeaServices.Count.Equals(0)))
                return false;

            return TotalRecords > ApplicantSeaServices.Count;
        }

        /// <summary>
        /// IsRefreshing stays true while the next page loads. The finally block clears it even if
        /// OrganizeList throws.
        /// </summary>
        async void ExecuteLoadMoreCommand()
        {
            try
            {
                IsRefreshing = true;
                await OrganizeList();
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        DelegateCommand<ApplicantSeaServiceListModel> _NavigateToDetailCommand;
        public DelegateCommand<ApplicantSeaServiceListModel> NavigateToDetailCommand
        {
            get { return _NavigateToDetailCommand ?? (_NavigateToDetailCommand = new DelegateCommand<ApplicantSeaServiceListModel>(ExecuteNavigateToDetailCommand)); }
        }

        /// <summary>
        /// Passes the shared profile values plus the chosen record's id to the detail page. The
        /// item is read directly, so a null item throws.
        /// </summary>
        void ExecuteNavigateToDetailCommand(ApplicantSeaServiceListModel item)
        {
            var param = new NavigationParameters();
            param.Add("DisplayedName", DisplayName);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            param.Add("SeafarerID", UserID);
            param.Add("UserName", UserNameLocal);
            param.Add("FirstName", FirstName);
            param.Add("LastName", LastName);
            param.Add("IsApplicant", IsApplicant);
            param.Add("DisplayID", DisplayID);
            param.Add("ApplicantSeaServiceItemToDetail", item.ApplicantSeaServiceId);
            param.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            // The navigation task is not awaited. The null argument leaves modal navigation
            // unspecified, and false turns off the page animation.
            NavigationService.NavigateAsync("ApplicantSeaServiceDetail", param, null, false);
        }

        DelegateCommand _AddSeaServiceCommand;
        public DelegateCommand AddSeaServiceCommand
        {
            get { return _AddSeaServiceCommand ?? (_AddSeaServiceCommand = new DelegateCommand(ExecuteAddSeaServiceCommand)); }
        }

        void ExecuteAddSeaServiceCommand()
        {
            var param = new NavigationParameters();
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
            NavigationService.NavigateAsync("AddApplicantSeaService", param, null, false);
        }

        DelegateCommand _BackCommand;
        public DelegateCommand BackCommand
        {
            get { return _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand)); }
        }
        
        /// <summary>
        /// Returns the shared profile values to the previous page. OrganizeList also calls this
        /// directly after showing the expected-error alert.
        /// </summary>
        async void ExecuteBackCommand()
        {
            var param = new NavigationParameters();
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
            await NavigationService.GoBackAsync(param);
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
        /// Each profile value is copied only when its key is present; a missing key leaves the
        /// earlier value in place. The casts throw if a value has a different type from the one
        /// expected.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            

            IsFirstLoad = true;
            if (parameters.ContainsKey("FirstName"))
                FirstName = ((string)parameters["FirstName"]);

            if (parameters.ContainsKey("LastName"))
                LastName = ((string)parameters["LastName"]);


            if (parameters.ContainsKey("SeafarerID"))
                UserID = ((string)parameters["SeafarerID"]);

            if (parameters.ContainsKey("DisplayedName"))
                DisplayName = ((string)parameters["DisplayedName"]);


            if (parameters.ContainsKey("UserName"))
                UserNameLocal = ((string)parameters["UserName"]);

            if (parameters.ContainsKey("ProfilePicture"))
                ProfileImage = ((string)parameters["ProfilePicture"]);

            if (parameters.ContainsKey("CountryCode"))
                CountryCode = ((string)parameters["CountryCode"]);

            if (parameters.ContainsKey("IsApplicant"))
                IsApplicant = ((bool)parameters["IsApplicant"]);

            if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
                ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];

            if (parameters.ContainsKey("DisplayID"))
                DisplayID = (string)parameters["DisplayID"];

            // IsBusy is held true for the first load and cleared in finally. Paging restarts at
            // row 1 with 10 records, and a new collection drops any items from an earlier visit,
            // so every arrival reloads from the start.
            try
            {
                IsBusy = true;
                RowId = 1;
                RecordCount = 10;
                ApplicantSeaServices = new SmartObservableCollection<ApplicantSeaServiceListModel>();
                await OrganizeList();
            }
            finally
            {
                IsBusy = false;
            }
        }
                
        /// <summary>
        /// Fetches one page starting at RowId and routes on the status codes. The result and
        /// result.response are both dereferenced without null checks. NoRecordFound is read from
        /// result.StatusCode, while the other branches read result.response.StatusCode.
        /// </summary>
        private async Task OrganizeList()
        {
            // This message is fetched before the call and used as the button text of both error
            // alerts below.
            var message = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            // Both flags are cleared before the request. In the branches that set neither flag,
            // both the list and the no-record view stay hidden.
            IsListVisible = false;
            NoRecordIsVisible = false;

            ApplicantRootSeaServicesEntity result = await _applicantSeaServiceManager.GetApplicantSeaServices(RowId, RecordCount); ;

            // TotalServices is nullable; without a value, TotalRecords keeps what an earlier page
            // set.
            if (result.TotalServices != null)
                TotalRecords = result.TotalServices.Value;

            #region -------------- New Settings Message Handler ----------------

            if (result.StatusCode == (int)Common.ObjectModel.EnumStatusCode.NoRecordFound)
            {
                NoRecordIsVisible = true;
            }
            else if (result.response.StatusCode == (int)Common.ObjectModel.EnumServiceStatus.Success)
            {
                // On the first page, items are appended only when both the server total and this
                // page are non-empty. Otherwise the list stays hidden and IsFirstLoad stays true,
                // so the next load takes this branch again.
                if (IsFirstLoad)
                {
                    if (!TotalRecords.Equals(0) && !result.SeaServices.Count.Equals(0))
                    {
                        IsListVisible = true;

                        ApplicantSeaServices.AddRangeListCollection(OrganizeResult(result.SeaServices));

                        // RowId advances by the items in this page, and each later load-more
                        // advances it by the items that page returned.
                        // With a page size of 10, the first load leaves RowId at 11, and every
                        // later full page moves it on by 10.
                        RowId += result.SeaServices.Count;
                        IsFirstLoad = false;
                    }
                }
                else
                {
                    IsListVisible = true;
                    // On a later page, items are appended only when the server total exceeds this
                    // page's count. With a total of 25 and RowId 11, a page of 10 gives 25 > 10,
                    // so the items are added and RowId becomes 21. A following page of 5 gives 25
                    // > 5, so RowId becomes 26.
                    if (TotalRecords > result.SeaServices.Count) // To Compensate along with ZERO Previous Count
                    {
                        ApplicantSeaServices.AddRangeListCollection(OrganizeResult(result.SeaServices));

                        RowId += result.SeaServices.Count;
                        IsFirstLoad = false;
                    }
                }
            }
            else if (result.response.StatusCode == (int)Common.ObjectModel.EnumServiceStatus.PartialSuccess)
            {
            }
            // Show message and go back
            else if (result.response.StatusCode == (int)Common.ObjectModel.EnumServiceStatus.ExpectedError)
            {

                // IsBusy is cleared before the alert is awaited. After the alert is dismissed, the
                // back command leaves the page with the profile values.
                IsBusy = false;

                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), message);
                ExecuteBackCommand();
            }
            //Go back to main page. When Session Expired, triggered session timer (connected to
            //API) results to 401 and that time, in order to avoid error, should go back to MainPage
            else if (result.response.StatusCode == (int)Common.ObjectModel.EnumServiceStatus.Error)
            {

                // After the alert, the base class's ExecuteLogOut is awaited before
                // SetNotAuthorized runs.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), message);
                await ExecuteLogOut();
                SetNotAuthorized();
            }
            // For other un-captured 400 / 500 Status Codes.
            else
            {

            }



            #endregion

        }

        /// <summary>
        /// Maps each entity to a list row. RankNameCompany joins rank and company with " - ".
        /// ServiceRange joins the start and end dates, each written as two-digit day, two-digit
        /// month and four-digit year separated by dots. A null ServiceId, ServiceDateFrom or
        /// ServiceDateTo makes .Value throw, and an empty input list gives an empty result.
        /// </summary>
        private List<ApplicantSeaServiceListModel> OrganizeResult(List<ApplicantSeaServiceEntity> seaServices)
        {
            List<ApplicantSeaServiceListModel> items = new List<ApplicantSeaServiceListModel>();

            foreach (var item in seaServices)
            {
                var rankNameCompany = $"{item.Rank} - {item.CompanyName}";
                var seaServiceRange = $"{item.ServiceDateFrom.Value.ToString("dd.MM.yyyy")} - {item.ServiceDateTo.Value.ToString("dd.MM.yyyy")}";

                items.Add(new ApplicantSeaServiceListModel
                {
                    ApplicantSeaServiceId = item.ServiceId.Value,
                    VesselName = item.VesselName,
                    RankNameCompany = rankNameCompany,
                    ServiceRange = seaServiceRange
                });
            }

            return items;
        }
    }
}
