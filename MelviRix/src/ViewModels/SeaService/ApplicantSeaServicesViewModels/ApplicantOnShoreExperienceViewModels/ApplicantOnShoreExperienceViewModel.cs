/*
 * Backs a paged list of an applicant's on-shore experience entries. When the page is being
 * navigated to, OnNavigatingTo copies identity values from the navigation parameters, resets
 * paging to row 1 with 10 records per request and calls OrganizeList for the first batch.
 * LoadMoreCommand calls OrganizeList again for later batches. OrganizeList asks the on-shore
 * experience manager for a batch, maps it through OrganizeResult into list rows and switches list
 * and no-record visibility, or answers error status codes with a dialog followed by going back or
 * logging out. The back, add and detail commands pass the identity values on under the same keys
 * OnNavigatingTo reads, so those values survive each page change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Entities;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Managers.Applicant.ApplicantSeaService;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Models.SeaServices.ApplicantSeaServices;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Settings;
using MelviRix.Common.FileServices;
using Microsoft.AppCenter.Analytics;

namespace MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantOnShoreExperienceViewModels
{
    /// <summary>
    /// Dialogs, messages, navigation, logout and the IsBusy flag come from BaseViewModel; the
    /// constructor hands it every service except the on-shore experience manager.
    /// </summary>
    public class ApplicantOnShoreExperienceViewModel : BaseViewModel
    {
        #region Fields and Properties   
        /// <summary>
        /// Source of the paged entries, set once in the constructor and used only by OrganizeList.
        /// </summary>
        IApplicantOnShoreExperienceManager _applicantOnShoreExperienceManager;
        private string _DisplayID;
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }
        private int _ApplicantMainMenuTabIndex;
        public int ApplicantMainMenuTabIndex
        {
            get { return _ApplicantMainMenuTabIndex; }
            set { SetProperty(ref _ApplicantMainMenuTabIndex, value); }
        }
        /// <summary>
        /// True from each OnNavigatingTo until the first non-empty batch is shown. OrganizeList
        /// uses it to choose between first-load handling and appending. An empty first result
        /// leaves it true.
        /// </summary>
        private bool _IsFirstLoad;
        public bool IsFirstLoad
        {
            get { return _IsFirstLoad; }
            set { SetProperty(ref _IsFirstLoad, value); }
        }
        /// <summary>
        /// RowId is the 1-based starting row of the next request and RecordCount the batch size.
        /// OnNavigatingTo resets them to 1 and 10, and only OrganizeList advances RowId.
        /// </summary>
        public int RowId { get; set; }
        public int RecordCount { get; set; }
        /// <summary>
        /// Total reported by the server. CanExecuteLoadMore compares it with the loaded count: with
        /// 25 in total and 10 loaded, more can be fetched; with 25 loaded, none can.
        /// </summary>
        private int _TotalRecords;
        public int TotalRecords
        {
            get { return _TotalRecords; }
            set { SetProperty(ref _TotalRecords, value); }
        }
        private bool _NoRecordIsVisible;
        public bool NoRecordIsVisible
        {
            get { return _NoRecordIsVisible; }
            set { SetProperty(ref _NoRecordIsVisible, value); }
        }
        private bool _IsRefreshing;
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set { SetProperty(ref _IsRefreshing, value); }
        }
        private bool _IsListVisible;
        public bool IsListVisible
        {
            get { return _IsListVisible; }
            set { SetProperty(ref _IsListVisible, value); }
        }
        /// <summary>
        /// Replaced with a fresh empty collection on every OnNavigatingTo, so arriving at the page
        /// again reloads from the first row instead of keeping earlier rows.
        /// </summary>
        private SmartObservableCollection<ApplicantOnShoreExperienceListModel> _ApplicantOnShoreExperiences;
        public SmartObservableCollection<ApplicantOnShoreExperienceListModel> ApplicantOnShoreExperiences
        {
            get { return _ApplicantOnShoreExperiences; }
            set { SetProperty(ref _ApplicantOnShoreExperiences, value); }
        }
        /// <summary>
        /// This and the identity properties below are only carried along. They are filled from
        /// navigation parameters and sent on unchanged by every command.
        /// </summary>
        private string _CountryCode;
        public string CountryCode
        {
            get { return _CountryCode; }
            set { SetProperty(ref _CountryCode, value); }
        }
        private string _UserNameLocal;
        public string UserNameLocal
        {
            get { return _UserNameLocal; }
            set { SetProperty(ref _UserNameLocal, value); }
        }
        private bool _IsApplicant;
        public bool IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
        }
        private string _firstName;
        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }
        private string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }
        private string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
        }
        private string _userID;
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
        #endregion

        #region TemplateReuseComponents
        public string TemplateTitle { get { return "ONSHORE EXPERIENCE"; } }
        public string TemplateBackButton { get { return "\uF111"; } }
        #endregion

        public ApplicantOnShoreExperienceViewModel(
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
            IApplicantOnShoreExperienceManager applicantOnShoreExperienceManager,
            IPicture picture
            )
            : base(
                navigationService,
                pageDialogService,
                messageHelperService,
                notificationManager,
                conversationManager,
                announcementManager,
                pinStorage,
                settings,
                notificationRegistrationService,
                pageTimeoutService,
                picture

                )
        {
            _applicantOnShoreExperienceManager = applicantOnShoreExperienceManager;

            // Records an App Center event each time an instance is built.
            Analytics.TrackEvent("Applicant OnShore Experience Detail Page has been accessed");
        }

        #region Commands
        DelegateCommand _BackCommand;
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));
        /// <summary>
        /// Hands the identity values back to the previous page under the same keys this page reads.
        /// OrganizeList also calls it after the status 100 alert.
        /// </summary>
        private async void ExecuteBackCommand()
        {
            NavigationParameters prm = new NavigationParameters();
            prm.Add("DisplayedName", DisplayName);
            prm.Add("ProfilePicture", ProfileImage);
            prm.Add("CountryCode", CountryCode);
            prm.Add("SeafarerID", UserID);
            prm.Add("UserName", UserNameLocal);
            prm.Add("FirstName", FirstName);
            prm.Add("LastName", LastName);
            prm.Add("IsApplicant", IsApplicant);
            prm.Add("DisplayID", DisplayID);
            prm.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);

            // Prism delivers these parameters to the previous page's navigation callbacks.
            await NavigationService.GoBackAsync(prm);
        }
        DelegateCommand _AddOnShoreExperienceCommand;
        public DelegateCommand AddOnShoreExperienceCommand => _AddOnShoreExperienceCommand ?? (_AddOnShoreExperienceCommand = new DelegateCommand(ExecuteAddOnShoreExperienceCommand));
        /// <summary>
        /// Opens the add page with the identity values but no entry ID.
        /// </summary>
        private async void ExecuteAddOnShoreExperienceCommand()
        {
            NavigationParameters prm = new NavigationParameters();
            prm.Add("DisplayedName", DisplayName);
            prm.Add("ProfilePicture", ProfileImage);
            prm.Add("CountryCode", CountryCode);
            prm.Add("SeafarerID", UserID);
            prm.Add("UserName", UserNameLocal);
            prm.Add("FirstName", FirstName);
            prm.Add("LastName", LastName);
            prm.Add("IsApplicant", IsApplicant);
            prm.Add("DisplayID", DisplayID);
            prm.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);

            await NavigationService.NavigateAsync("AddApplicantOnShoreExperience", prm);
        }
        DelegateCommand<ApplicantOnShoreExperienceListModel> _NavigateToDetailCommand;
        public DelegateCommand<ApplicantOnShoreExperienceListModel> NavigateToDetailCommand => _NavigateToDetailCommand ?? (_NavigateToDetailCommand = new DelegateCommand<ApplicantOnShoreExperienceListModel>(ExecuteNavigateToDetailCommand));

        /// <summary>
        /// Adds the tapped row's ID under ApplicantOnShoreItemToDetail, so the detail page receives
        /// which entry to show along with the identity values.
        /// </summary>
        void ExecuteNavigateToDetailCommand(ApplicantOnShoreExperienceListModel item)
        {
            NavigationParameters prm = new NavigationParameters();
            prm.Add("DisplayedName", DisplayName);
            prm.Add("ProfilePicture", ProfileImage);
            prm.Add("CountryCode", CountryCode);
            prm.Add("SeafarerID", UserID);
            prm.Add("UserName", UserNameLocal);
            prm.Add("FirstName", FirstName);
            prm.Add("LastName", LastName);
            prm.Add("IsApplicant", IsApplicant);
            prm.Add("DisplayID", DisplayID);
            prm.Add("ApplicantOnShoreItemToDetail", item.ID);
            prm.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);

            NavigationService.NavigateAsync("ApplicantOnShoreExperienceDetail", prm);
        }
        DelegateCommand _LoadMoreCommand;
        public DelegateCommand LoadMoreCommand => _LoadMoreCommand ?? (_LoadMoreCommand = new DelegateCommand(ExecuteLoadMoreCommand, CanExecuteLoadMore));
        /// <summary>
        /// Returns false for a missing or empty list, so paging can start only after a first batch
        /// has been shown. Otherwise it returns true while fewer rows are loaded than TotalRecords.
        /// </summary>
        private bool CanExecuteLoadMore()
        {
            if (ApplicantOnShoreExperiences == null || ApplicantOnShoreExperiences.Count.Equals(0))
                return false;

            return TotalRecords > ApplicantOnShoreExperiences.Count;
        }
        /// <summary>
        /// IsRefreshing is raised for the fetch and cleared in finally, so the indicator stops even
        /// if OrganizeList throws.
        /// </summary>
        private async void ExecuteLoadMoreCommand()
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
        #endregion   
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// IsFirstLoad is set before anything else, so the OrganizeList call below takes the
        /// first-load path. A key that is absent leaves its property at its earlier value.
        /// </summary>
        public async override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            IsFirstLoad = true;

            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (String)parameters["FirstName"];
            }
            if (parameters.ContainsKey("LastName"))
            {
                LastName = (String)parameters["LastName"];
            }
            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (String)parameters["SeafarerID"];
            }
            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (String)parameters["DisplayedName"];
            }
            if (parameters.ContainsKey("UserName"))
            {
                UserNameLocal = (String)parameters["UserName"];
            }
            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (String)parameters["ProfilePicture"];
            }
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (String)parameters["CountryCode"];
            }
            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (Boolean)parameters["IsApplicant"];
            }
            // Stored only so the commands can pass it on unchanged.
            if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
            {
                ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
            }
            if(parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }

            try
            {
                // Paging is reset here to row 1, 10 per request and an empty collection. IsBusy is
                // cleared in finally whether the fetch succeeds or throws.
                IsBusy = true;
                RowId = 1;
                RecordCount = 10;
                ApplicantOnShoreExperiences = new SmartObservableCollection<ApplicantOnShoreExperienceListModel>();
                await OrganizeList();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fetches one page and routes on its status. The no-record notice is hidden first, and the
        /// list too on a first load, so a first load starts from a state where neither shows. Each branch below
        /// then decides which, if either, becomes visible.
        /// </summary>
        private async Task OrganizeList()
        {
            // Text for the dismiss button of the alerts in the error branches below.
            string messageSorry = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            if (IsFirstLoad)
                IsListVisible = false;
            NoRecordIsVisible = false;

            var res = await _applicantOnShoreExperienceManager.GetApplicantOnShoreExperiences(RowId, RecordCount);

            // TotalRecords keeps its old value when the response carries no total.
            if (res.TotalServices != null)
                this.TotalRecords = (int)res.TotalServices;

            // Status 20 is read from the result itself and shows the notice without touching the
            // list. Every other code is read from the nested response.
            if (res.StatusCode == 20)
                this.NoRecordIsVisible = true;
            else
            {
                if (res.response.StatusCode == 0)
                {
                    if (this.IsFirstLoad)
                    {
                        // A zero total and an empty batch both count as no data. Returning here
                        // leaves IsFirstLoad true and the list hidden.
                        if (TotalRecords.Equals(0) || res.OnShoreExperiences.Count.Equals(0))
                        {
                            this.NoRecordIsVisible = true;
                            return;
                        }
                        this.IsListVisible = true;
                        // OrganizeResult turns the entities into rows, which are added to the
                        // bound collection in one range call.
                        this.ApplicantOnShoreExperiences.AddRangeListCollection(OrganizeResult(res.OnShoreExperiences));
                        // RowId advances past the batch just received, a running total from 1.
                        // With RecordCount 10 and a first batch of 10, RowId becomes 11.
                        this.RowId += res.OnShoreExperiences.Count;
                        this.IsFirstLoad = false;
                    }
                    else
                    {
                        // A later batch is appended only when TotalRecords is larger than the
                        // batch's size. Otherwise nothing is added and RowId stays where it was.
                        if (TotalRecords <= res.OnShoreExperiences.Count)
                            return;

                        this.ApplicantOnShoreExperiences.AddRangeListCollection(OrganizeResult(res.OnShoreExperiences));
                        this.RowId += res.OnShoreExperiences.Count;
                        this.IsFirstLoad = false;
                    }
                }
                else if (res.response.StatusCode == 3)
                    return;
                else if (res.response.StatusCode == 100)
                {
                    // Status 100: IsBusy is cleared before the alert, and the user is sent back
                    // once it closes. Status 3 above returns with nothing shown. Any other status
                    // changes nothing beyond the visibility flags set at the top.
                    IsBusy = false;
                    await this.PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), messageSorry);
                    ExecuteBackCommand();
                }
                else if (res.response.StatusCode == 401)
                {
                    // Status 401: after the alert, the user is logged out and then marked as not
                    // authorized, in that order.
                    IsBusy = false;
                    await this.PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), messageSorry);
                    await ExecuteLogOut();
                    SetNotAuthorized();
                }
            }
        }

        /// <summary>
        /// Maps each entity to a list row, keeping input order. The range string holds both dates
        /// in dd.MM.yyyy form, with a two-digit day and month and a four-digit year, joined by " -
        /// ". An empty input gives an empty list.
        /// </summary>
        private List<ApplicantOnShoreExperienceListModel> OrganizeResult(List<ApplicantOnShoreEntity> OnShoreExperiences)
        {
            List<ApplicantOnShoreExperienceListModel> listApplicantOnShoreExperiences = new List<ApplicantOnShoreExperienceListModel>();
            foreach (var x in OnShoreExperiences)
            {
                string ServiceRange = x.ServiceDateFrom.Value.ToString("dd.MM.yyyy") + " - " + x.ServiceDateTo.Value.ToString("dd.MM.yyyy");

                listApplicantOnShoreExperiences.Add(new ApplicantOnShoreExperienceListModel()
                {
                    ID = x.OnShoreServiceId.Value,
                    Position = x.Position,
                    Company = x.Company,
                    ServiceRange = ServiceRange
                });
            }
            return listApplicantOnShoreExperiences;
        }
    }
}
