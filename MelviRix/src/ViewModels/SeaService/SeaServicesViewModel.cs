/*
 * Backs a paged list of a seafarer's sea service records, split across three tabs and fetched
 * through the sea service manager. OnNavigatedTo reads the seafarer identity and username from the
 * navigation parameters and then sets TabIndex, whose setter clears the list and starts
 * LoadSeaServices for that tab's type code. LoadMoreCommand later appends further pages through
 * LoadServices. Both loaders share the start index, page size, current type code and TotalRecords
 * fields, and both turn each returned entity into a display row with addList. Timeouts and
 * authorization failures lead to alerts and to navigating back or logging out, and the back and
 * detail commands pass the identity values on to the next page.
 */
using AiForms.Layouts;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.SeafarerSeaService;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Managers.SeafarerSeaService;
using MelviRix.Models.SeaServices;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MelviRix.ViewModels.SeaService
{
    public class SeaServicesViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Source of the paged sea service data; both loaders call its GetSeaServices with the
        /// username, type code, 1-based start index and page size.
        /// </summary>
        ISeafarerSeaServiceManager _seafarerSeaServiceManager;
        private IPinStorage _pinStorage;

        public SeaServicesViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            ISeafarerSeaServiceManager seafarerSeaServiceManager,
            IPinStorage pinStorage,
            IMessageHelper messageHelper,
            IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            ISettings settings,
            INotificationRegistrationService notificationRegistrationService,
            IPageTimeoutService pageTimeoutService,
            IPicture picture) : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _seafarerSeaServiceManager = seafarerSeaServiceManager;
            _pinStorage = pinStorage;
            // The analytics event is recorded each time this view model is constructed, not on
            // each navigation to it.
            Analytics.TrackEvent("Sea service menu Page has been accessed");
        }

        #region -- Public properties --
        private DelegateCommand _helpCommand;
        private string _DisplayID;
        /// <summary>
        /// Compared with the list count in CanExecuteLoadMore; while it stays 0, an empty list
        /// cannot load more.
        /// </summary>
        int flag = 0;
        private bool _canPopup = true;

        public bool CanPopup
        {
            get { return _canPopup; }
            set { SetProperty(ref _canPopup, value); }
        }

        /// <summary>
        /// ObservesCanExecute ties the command's enabled state to CanPopup, so the command is
        /// disabled while ExecuteHelpCommand is pushing a popup.
        /// </summary>
        public DelegateCommand HelpCommand =>
        _helpCommand ?? (_helpCommand = new DelegateCommand(ExecuteHelpCommand).ObservesCanExecute(() => CanPopup));

        async void ExecuteHelpCommand()
        {
            // CanPopup stays false until the awaited popup push completes, which keeps a second
            // tap from pushing another help popup.
            CanPopup = false;
            var param = new NavigationParameters();
            param.Add("ExperienceHelp", "ExperienceHelp");
            await NavigationService.PushPopupPageAsync("ExperienceHelp", param);
            CanPopup = true;
        }

        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        private SmartObservableCollection<SeaServicesListModel> _SeaServices;
        public SmartObservableCollection<SeaServicesListModel> SeaServices
        {
            get { return _SeaServices; }
            set { SetProperty(ref _SeaServices, value); }
        }
        #endregion

        #region -- Private property --
        string Username = string.Empty;
        /// <summary>
        /// 1-based index of the first record to request; it is reset to 1 for a new tab and set to
        /// the row count plus flagCtr before each load-more.
        /// </summary>
        int countItemSeaServices = 1;
        /// <summary>
        /// Offset added to the current count to get the next start index; for example, 10 rows
        /// shown gives a start of 11.
        /// </summary>
        int flagCtr = 1;
        /// <summary>
        /// Page size sent with every request.
        /// </summary>
        int itemLoaded = 10;
        /// <summary>
        /// Set by ExecuteLoadMoreCommand and cleared in the finally block of LoadServices, so a
        /// second load-more is ignored while a page request is still running.
        /// </summary>
        private bool _isLoadingMore;
        private int _ctrFlag;
        private int ctrFlag
        {
            get { return _ctrFlag; }
            set { SetProperty(ref _ctrFlag, value); }
        }
        #endregion

        #region -- Public property --
        private string _UserID;
        public string UserID
        {
            get { return _UserID; }
            set { SetProperty(ref _UserID, value); }
        }

        private string _DisplayName;
        public string DisplayName
        {
            get { return _DisplayName; }
            set { SetProperty(ref _DisplayName, value); }
        }

        private string _ProfileImage;
        public string ProfileImage
        {
            get { return _ProfileImage; }
            set { SetProperty(ref _ProfileImage, value); }
        }

        private string _countryCode;
        public string CountryCode
        {
            get { return _countryCode; }
            set { SetProperty(ref _countryCode, value); }
        }

        /// <summary>
        /// Type code of the tab being shown (C, P or H); LoadSeaServices sets it, and page loads,
        /// row building and detail navigation reuse it.
        /// </summary>
        string SeaServiceType = string.Empty;
        private string _ServiceType;
        public string ServiceType
        {
            get { return _ServiceType; }
            set { SetProperty(ref _ServiceType, value); }
        }

        /// <summary>
        /// Starts at 3, an index that triggers no load, so assigning 0, 1 or 2 in OnNavigatedTo
        /// counts as a change and starts the first load.
        /// </summary>
        private int _TabIndex = 3;
        public int TabIndex
        {
            get { return _TabIndex; }
            set
            {
                // Assigning the current value again does nothing, so reselecting the same tab
                // neither clears nor reloads the list.
                if (_TabIndex != value)
                {
                    SetProperty(ref _TabIndex, value);
                    // A fresh collection is set before the load starts, so the previous tab's rows
                    // are dropped and LoadSeaServices appends into an empty list.
                    SeaServices = new SmartObservableCollection<SeaServicesListModel>();
                    ctrFlag = 0;
                    // Tab 0 maps to type C, tab 1 to P and tab 2 to H; any other index leaves the
                    // list empty without sending a request.
                    if (_TabIndex == 0)
                        Services("C");
                    else if (_TabIndex == 1)
                        Services("P");
                    else if (_TabIndex == 2)
                        Services("H");
                }
            }
        }

        /// <summary>
        /// Being async void lets the TabIndex setter start a load without awaiting it, so the
        /// setter returns as soon as the request is underway.
        /// </summary>
        private async void Services(string SeaServiceType)
        {
            await LoadSeaServices(SeaServiceType);
        }

        private bool _IsRefreshing;
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set { SetProperty(ref _IsRefreshing, value); }
        }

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

        public string FirstName { get; set; }
        public string LastName { set; get; }
        public string TemplateTitle => MessageHelperService.GetMessage("SEASERVICES_VIEW_LABEL_005");
        public string TemplateBackButton => "\uf111";
        #endregion

        #region -- CommandExecute --

        #region  BackCommand

        private DelegateCommand _backCommand;
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Hands the identity values back to the previous page; the loaders also call this after a
        /// timeout or an error.
        /// </summary>
        private async void ExecuteBackCommand()
        {
            var obj = new NavigationParameters();
            obj.Add("SeafarerID", UserID);
            obj.Add("DisplayedName", DisplayName);
            obj.Add("ProfilePicture", ProfileImage);
            obj.Add("CountryCode", CountryCode);
            obj.Add("DisplayID", DisplayID);
            obj.Add("FirstName", FirstName);
            obj.Add("LastName", LastName);

            await NavigationService.GoBackAsync(obj);
        }
        #endregion

        #region NavigateToCurrentSeaServiceDetailCommand
        private DelegateCommand<SeaServicesListModel> _NavigateToCurrentSeaServiceDetailCommand;
        public DelegateCommand<SeaServicesListModel> NavigateToCurrentSeaServiceDetailCommand =>
            _NavigateToCurrentSeaServiceDetailCommand ?? (_NavigateToCurrentSeaServiceDetailCommand = new DelegateCommand<SeaServicesListModel>(ExecuteNavigateToCurrentSeaServiceDetailCommand));


        /// <summary>
        /// Opens the detail page for the tapped row, passing its ServiceId together with the
        /// username, the identity values and the current tab's type code under TYPE.
        /// </summary>
        private async void ExecuteNavigateToCurrentSeaServiceDetailCommand(SeaServicesListModel item)
        {
            var obj = new NavigationParameters();
            obj.Add("SeaServiceID", item.ServiceId);
            obj.Add("UserName", Username);
            obj.Add("DisplayedName", DisplayName);
            obj.Add("SeafarerID", UserID);
            obj.Add("ProfilePicture", ProfileImage);
            obj.Add("CountryCode", CountryCode);
            obj.Add("TYPE", SeaServiceType);
            obj.Add("DisplayID", DisplayID);
            obj.Add("FirstName", FirstName);
            obj.Add("LastName", LastName);

            await NavigationService.NavigateAsync("SeaServiceDetailView", obj);
        }

        #endregion

        #region -- LoadMoreCommand --
        private DelegateCommand _LoadMoreCommand;
        public DelegateCommand LoadMoreCommand => _LoadMoreCommand ?? (_LoadMoreCommand = new DelegateCommand(ExecuteLoadMoreCommand, CanExecuteLoadMore));

        /// <summary>
        /// Load-more is allowed when a list exists, its count differs from flag, and TotalRecords
        /// exceeds the rows held; for example, 10 of 25 allows it and 25 of 25 does not. Any
        /// exception counts as not allowed.
        /// </summary>
        private bool CanExecuteLoadMore()
        {
            try
            {
                if (SeaServices == null || SeaServices.Count.Equals(flag))
                    return false;

                if (TotalRecords <= SeaServices.Count)
                    return false;

                return true;
            }
            catch { return false; }
        }

        private void ExecuteLoadMoreCommand()
        {
            try
            {
                // IsRefreshing is raised first, and the finally block clears it even when the
                // guard below returns early.
                IsRefreshing = true;

                // A page request is still in flight, so this call is dropped.
                if (_isLoadingMore)
                    return;

                // Next start index: with 10 rows and flagCtr at 1, the request starts at record
                // 11.
                countItemSeaServices = SeaServices.Count + flagCtr;
                _isLoadingMore = true;
                // LoadServices is async void and not awaited, so this method returns once the
                // request has started, and its finally block then clears IsRefreshing;
                // _isLoadingMore stays set until that request finishes.
                LoadServices();

                return;
            }
            catch { IsRefreshing = false; }
            finally { IsRefreshing = false; }
        }

        /// <summary>
        /// Fetches the next page for the current type code and appends it to SeaServices; it relies
        /// on ExecuteLoadMoreCommand having set countItemSeaServices.
        /// </summary>
        private async void LoadServices()
        {
            try
            {
                var errMsg = MessageHelperService.GetMessage("MESSAGE_INFO_001");

                // The 1-based start index one past the current item count begins the next page of
                // itemLoaded (10) records. Appending therefore continues from where the list ends.
                SeaServicesRootEntity result = await _seafarerSeaServiceManager.GetSeaServices(Username, SeaServiceType, countItemSeaServices, itemLoaded);

                // When no further records exist, the load ends silently and the list is left as it
                // is.
                if (result.StatusCode == StatusCodes.NoRecordFound)
                    return;

                // A timeout alerts the user and navigates back to the previous page.
                if (result.StatusCode == StatusCodes.NetworkTimeout)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), errMsg);
                    ExecuteBackCommand();
                }
                else if (result.StatusCode == StatusCodes.NotAuthorized)
                {
                    // An authorization failure shows an alert, logs the user out and marks the
                    // session as not authorized before stopping.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), errMsg);
                    await ExecuteLogOut();
                    SetNotAuthorized();
                    return;
                }
                else if (result.StatusCode == StatusCodes.ErrorOccured)
                {
                    // An error during a page load ends it without an alert, unlike an error during
                    // the first load.
                    return;
                }


                // Rows are appended only while the server total still exceeds the rows held.
                if (TotalRecords > SeaServices.Count)
                    SeaServices.AddRangeListCollection(addList(result.Services));

                errMsg = null;
                result = null;


            }
            catch { IsBusy = false; }
            finally { _isLoadingMore = false; }
        }


        /// <summary>
        /// Turns service entities into display rows. It formats the date range, chooses the title
        /// and subtitle by status code, and picks the text and border colors from the status color;
        /// an empty input gives an empty list.
        /// </summary>
        private List<SeaServicesListModel> addList(List<SeaServicesEntity> result)
        {
            List<SeaServicesListModel> x = new List<SeaServicesListModel>();
            string ServiceStatusColorBorder = string.Empty;
            foreach (var request in result)
            {
                // A missing From or To date becomes an empty string, and "day" stays singular
                // unless the length exceeds 1, so a length of 1 reads "(1 day)" and 0 reads "(0
                // day)". For status code CRS the title is the course and the subtitle is "Vessel -
                // Rank"; for any other status the vessel is the title and the rank is the
                // subtitle.
                string ServiceStatusCodeTxtColor = string.Empty,
                       serviceFrom = request.ServiceFrom.HasValue ? request.ServiceFrom.Value.ToString("dd.MM.yyyy") : string.Empty,
                       serviceTo = request.ServiceTo.HasValue ? request.ServiceTo.Value.ToString("dd.MM.yyyy") : string.Empty,
                       day = request.LengthOfService > 1 ? "days" : "day",
                       serviceRange = string.Format("{0} - {1} ({2} {3})", serviceFrom, serviceTo, request.LengthOfService, day),
                       subTitle = request.ServiceStatusCode == "CRS" ? request.Vessel + " - " + request.Rank : request.Rank,
                       title = request.ServiceStatusCode == "CRS" ? request.Course : request.Vessel;

                // Black text is used on the six listed status colors, and white text on any other
                // value, including null or empty.
                ServiceStatusCodeTxtColor = (request.ServiceStatusColor != "#00FF7F" &&
                    request.ServiceStatusColor != "#00FFFF" &&
                    request.ServiceStatusColor != "#CCCC99" &&
                    request.ServiceStatusColor != "#FFFF00" &&
                    request.ServiceStatusColor != "#FFFFFF" &&
                    request.ServiceStatusColor != "#FF66FF") ? "#FFFFFF" : "#000000";

                // A white status fill gets a black border so the badge keeps a visible outline;
                // every other color is used as its own border.
                ServiceStatusColorBorder = request.ServiceStatusColor == "#FFFFFF" ? "#000000" : request.ServiceStatusColor;

                // Each row carries the current tab's type code from the field, not a value from
                // the entity.
                x.Add(new SeaServicesListModel
                {
                    ServiceId = request.ServiceId,
                    ServiceStatusCode = request.ServiceStatusCode,
                    ServiceStatusColor = request.ServiceStatusColor,
                    ServiceStatusColorBorder = ServiceStatusColorBorder,
                    ServiceStatusCodeTxtColor = ServiceStatusCodeTxtColor,
                    Title = title,
                    SubTitle = subTitle,
                    ServiceRange = serviceRange,
                    SeaServiceType = SeaServiceType
                });
            }

            return x;
        }

        #endregion

        /// <summary>
        /// Hides the no-record label at the start of each tab load.
        /// </summary>
        private void NoRecordVisible() => NoRecordIsVisible = false;
        /// <summary>
        /// Loads the first page for a tab: it resets the start index to 1, fetches itemLoaded
        /// records, stores the server total and fills SeaServices. IsBusy is held for the whole
        /// load and released in finally.
        /// </summary>
        async Task LoadSeaServices(string serviceType)
        {
            try
            {
                IsBusy = true;
                string errMsg = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                NoRecordVisible();
                // Stored in the field because LoadServices, addList and detail navigation read the
                // type code from there rather than from a parameter.
                SeaServiceType = serviceType;
                List<SeaServicesListModel> x = new List<SeaServicesListModel>();
                countItemSeaServices = 1;
                SeaServicesRootEntity result = await _seafarerSeaServiceManager.GetSeaServices(Username, SeaServiceType, countItemSeaServices, itemLoaded);

                // On a timeout it logs an analytics event, alerts the user and navigates back.
                if (result.StatusCode == StatusCodes.NetworkTimeout)
                {
                    Analytics.TrackEvent("SeaServices: Network Time-Out");
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), errMsg);
                    ExecuteBackCommand();
                }
                else if (result.StatusCode == StatusCodes.NotAuthorized)
                {
                    // As in LoadServices, the user is alerted and logged out and the load stops.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), errMsg);
                    await ExecuteLogOut();
                    SetNotAuthorized();
                    return;
                }

                // On an error it logs an analytics event, shows a different error message and
                // navigates back.
                if (result.StatusCode == StatusCodes.ErrorOccured)
                {
                    Analytics.TrackEvent("SeaServices: Network Error");
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), errMsg);
                    ExecuteBackCommand();
                }


                // With no rows the list is set to null, which also makes CanExecuteLoadMore return
                // false, and the no-record label is shown.
                if (result.Services == null || result.Services.Count.Equals(0))
                {
                    SeaServices = null;
                    NoRecordIsVisible = true;
                    return;
                }

                // Server total of records for this type; CanExecuteLoadMore and LoadServices read
                // it to decide whether more pages remain.
                TotalRecords = result.TotalServices;
                x = addList(result.Services);
                // Appends to whichever collection SeaServices holds once the request has returned.
                SeaServices.AddRangeListCollection(x);

                errMsg = null;
                result = null;

            }
            finally { IsBusy = false; }
        }

        #endregion

        #region -- Overrides --
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Returning from another page, such as the detail view, keeps the current tab and
            // list; parameters are read and the list loaded only on forward navigation.
            if (NavigationMode == Prism.Navigation.NavigationMode.Back)
                return;

            if (parameters.ContainsKey("SeafarerID"))
                UserID = (string)parameters["SeafarerID"];
            if (parameters.ContainsKey("DisplayedName"))
                DisplayName = (string)parameters["DisplayedName"];
            if (parameters.ContainsKey("ProfilePicture"))
                ProfileImage = (string)parameters["ProfilePicture"];
            if (parameters.ContainsKey("CountryCode"))
                CountryCode = (string)parameters["CountryCode"];

            // Username must be set before TabIndex below, because assigning TabIndex starts a load
            // that sends Username with the request.
            if (parameters.ContainsKey("UserName"))
                Username = (string)parameters["UserName"];
            if (parameters.ContainsKey("DisplayID"))
                DisplayID = (string)parameters["DisplayID"];

            // Without ServiceSelectedTab the first tab (type C) is shown; Convert.ToInt32 accepts
            // the value as a boxed number or a numeric string.
            if (parameters.ContainsKey("ServiceSelectedTab"))
                TabIndex = Convert.ToInt32(parameters["ServiceSelectedTab"]);
            else
                TabIndex = 0;

            if (parameters.ContainsKey("FirstName"))
                FirstName = (string)parameters["FirstName"];
            if (parameters.ContainsKey("LastName"))
                LastName = (string)parameters["LastName"];

            // A new empty collection is assigned after the tab load has started; LoadSeaServices
            // reads SeaServices only after its request returns and appends to whichever collection
            // is set at that point.
            SeaServices = new SmartObservableCollection<SeaServicesListModel>();
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Turns on HelpVisibility, inherited from the base view model, as the page is about to
            // be shown.
            HelpVisibility = true;
        }
        #endregion

    }
}
