/*
 * Backs a page that lists a seafarer's non-SOLTAZO sea service records, loaded in pages as the
 * incremental list view scrolls. OnNavigatingTo copies the incoming identity values (user name,
 * seafarer ID, display name, picture, country code, display ID) into fields. The list then runs
 * LoadMoreItemsCommand, which calls LoadSeaServices to fetch the next page with that user name and
 * append it to SeaServices. HasMoreItems and IsLoadingIncrementally tell the list when to ask
 * again. The back and detail commands send the same identity values on, so the next page can
 * rebuild its header.
 */
using System;
using MelviRix.Entities;
using MelviRix.Entities.SeafarerSeaService;
using MelviRix.Enums;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.SeafarerSeaService;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Input;
using MelviRix.Common.Network;
using MelviRix.Common.LocalStorage;
using Xamarin.Forms;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.ComponentModel;
using MelviRix.Managers.Notification;
using MelviRix.Managers.Conversation;
using MelviRix.Common.Settings;
using MelviRix.Common.FileServices;
using MelviRix.PushNotification.Services;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.PageTimeoutService;
using IncrementalListView.FormsPlugin;

namespace MelviRix.ViewModels
{
	public class NonSOLTAZOSeaServiceListViewModel : BaseViewModel, INavigationAware, ISupportIncrementalLoading
	{
		private string userNameLocal = string.Empty;
		private string FirstName = string.Empty;
		private string LastName = string.Empty;
		/// <summary>
		/// Handed to the base class as well; this copy is not read again in the code shown.
		/// </summary>
		private IPinStorage _pinStorage;
		private INonSOLTAZOSeafarerSeaServiceManager _seafarerSeaServiceManager;
		private INetworkConnectivity _networkConnectivity;

        public NonSOLTAZOSeaServiceListViewModel(INavigationService navigationService, IPageDialogService pageDialogService, INetworkConnectivity networkConnectivity, IMessageHelper messageHelperService, INotificationManager notificationManager, INonSOLTAZOSeafarerSeaServiceManager seafarerSeaServiceManager, IPinStorage pinStorage, IConversationManager conversationManager, IAnnouncementManager announcementManager, ISettings settings, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService,IPicture picture) : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
			_pinStorage = pinStorage;
			_seafarerSeaServiceManager = seafarerSeaServiceManager;
			_networkConnectivity = networkConnectivity;
            // Sent once per view model construction, before any navigation parameters arrive.
            Analytics.TrackEvent("Non SOLTAZO Sea Service List Page has been accessed");
            // Runs in the constructor so the collection and load command exist before the view
            // binds. The first load still needs OnNavigatingTo to have set userNameLocal, or the
            // request goes out with an empty user name.
            Initialize();
        }

        /// <summary>
        /// Number of records asked for on each incremental load.
        /// </summary>
        public int PageSize { get; set; } = 10;

        private string _DisplayID;
		public string DisplayID
		{
			get { return _DisplayID; }
			set { SetProperty(ref _DisplayID, value); }
		}

		private SmartObservableCollection<NonSOLTAZOSeaServicesEntity> _seaServices;
		public SmartObservableCollection<NonSOLTAZOSeaServicesEntity> SeaServices
		{
			get { return _seaServices; }
			set { SetProperty(ref _seaServices, value); }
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

		private string _countryCode;

		public string CountryCode
		{
			get { return _countryCode; }
			set { SetProperty(ref _countryCode, value); }
		}

		private bool _noRecordIsVisible;

        public bool NoRecordIsVisible
		{
			get { return _noRecordIsVisible; }
			set { SetProperty(ref _noRecordIsVisible, value); }
		}

        private int _TotalRecords;

        public int TotalRecords
        {
            get => _TotalRecords;
            set
            {
                SetProperty(ref _TotalRecords, value);
            }
        }

        DelegateCommand _backCommand;
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

		DelegateCommand<NonSOLTAZOSeaServicesEntity> _navigateToDetailCommand;
		public DelegateCommand<NonSOLTAZOSeaServicesEntity> NavigateToDetailCommand => _navigateToDetailCommand ?? (_navigateToDetailCommand = new DelegateCommand<NonSOLTAZOSeaServicesEntity>(ExecuteNavigateToDetailCommand));

        public string TemplateTitle => "NON-SOLTAZO SEASERVICE";

        public string TemplateBackButton => "\uF111";

		/// <summary>
		/// Sends back the same identity keys this page received, so the previous page can rebuild
		/// its header from them.
		/// </summary>
		private async void ExecuteBackCommand()
        {
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("SeafarerID", UserID);
            navigationParameters.Add("DisplayedName", DisplayName);
            navigationParameters.Add("UserName", userNameLocal);
            navigationParameters.Add("ProfilePicture", ProfileImage);
            navigationParameters.Add("CountryCode", CountryCode);
            navigationParameters.Add("DisplayID", DisplayID);

            await NavigationService.GoBackAsync(navigationParameters);
        }

        /// <summary>
        /// Called with the tapped row, which must be non-null because its OtherServiceId is read
        /// and passed on as a string. IsBusy stays true across the 500 ms delay and the navigation,
        /// and is cleared only after NavigateAsync returns.
        /// </summary>
        private async void ExecuteNavigateToDetailCommand(NonSOLTAZOSeaServicesEntity item)
        {
            IsBusy = true;

            await Task.Delay(500);

            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("SeafarerID", UserID);
            navigationParameters.Add("DisplayedName", DisplayName);
            navigationParameters.Add("UserName", userNameLocal);
            navigationParameters.Add("ProfilePicture", ProfileImage);
            navigationParameters.Add("CountryCode", CountryCode);
            navigationParameters.Add("NonSOLTAZOSeaServiceID", item.OtherServiceId.ToString());
            navigationParameters.Add("DisplayID", DisplayID);

            await NavigationService.NavigateAsync("NonSOLTAZOSeaServiceDetail", navigationParameters);

            IsBusy = false;

        }

        public void Initialize()
        {
            // Starts empty; LoadSeaServices takes its page index from this collection's count.
            SeaServices = new SmartObservableCollection<NonSOLTAZOSeaServicesEntity>();

            // The incremental list view runs this command when it needs more rows and HasMoreItems
            // is true.
            LoadMoreItemsCommand = new Command(async () => await LoadSeaServices());
            // Set to true so the list asks for the first page as soon as it binds.
            HasMoreItems = true;
        }

        private async Task LoadSeaServices()
        {

            try
            {
                // Both flags are cleared in the finally block, so they reset on every path,
                // including early returns and swallowed exceptions.
                IsLoadingIncrementally = true;
                IsBusy = true;

                var loadingMessage = MessageHelperService.GetMessage("MESSAGE_INFO_001");

                // Built from the number of rows already loaded, not from a page count. Trace: on
                // the first call 0 rows gives 1; after one full page of 10 rows the next call
                // passes 11 with a PageSize of 10.
                var pageIndex = SeaServices.Count + 1;

                // The request goes out before the connectivity check, and its result is used only
                // when the check passes.
                var seaServicesRoot = await _seafarerSeaServiceManager.GetSeaServices(userNameLocal, pageIndex, PageSize);

                // When offline, the page shows an alert and navigates back.
                if (!_networkConnectivity.CheckConnection())
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));

                    await NavigationService.GoBackAsync();

                }
                else if (seaServicesRoot.StatusCode != Convert.ToInt32(CultureStatus.Successful_NoRecord))
                {
                    if (seaServicesRoot.StatusCode == Convert.ToInt32(CultureStatus.Error_Exception))
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), loadingMessage);
                        ExecuteBackCommand();

                    }
                    else if (seaServicesRoot.StatusCode == Convert.ToInt32(CultureStatus.Error_UnAuthorized))
                    {
                        IsBusy = false;
                        // On an unauthorized status the user is logged out and marked not
                        // authorized. The return skips the append, but the finally block still
                        // clears the busy flags.
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), loadingMessage);
                        await ExecuteLogOut();
                        SetNotAuthorized();
                        return;
                    }
                    else if (seaServicesRoot.StatusCode == Convert.ToInt32(CultureStatus.Error_NotFound))
                    {
                        // Not found leaves the list and HasMoreItems as they were.
                        return;
                    }

                    // Rows are appended, so SeaServices grows by one page per successful call.
                    SeaServices.AddRangeListCollection(seaServicesRoot.Services);
                    TotalRecords = seaServicesRoot.TotalServices;
                    // Trace: with TotalServices 25, after the first page of 10 rows, 25 > 10, so
                    // HasMoreItems stays true. Once 25 rows are held, it becomes false. With a
                    // total of 0 and no rows, the else branch shows the no-record label.
                    if (TotalRecords > SeaServices.Count())
                    {
                        HasMoreItems = true;
                        if (SeaServices.Count() == 0)
                        {
                            NoRecordIsVisible = false;
                        }
                    }
                    else
                    {
                        if (SeaServices.Count() == 0)
                        {
                            NoRecordIsVisible = true;
                        }
                        HasMoreItems = false;
                    }

                }

            }
            catch (Exception)
            {

            }
            finally
            {
                // Clearing IsLoadingIncrementally here lets the list trigger the next load.
                IsLoadingIncrementally = false;
                IsBusy = false;
            }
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
        /// Runs before the page appears, so the fields are set before the list asks for its first
        /// page. Each key is optional: a missing key keeps the field's current value. A present key
        /// whose value is not a string makes the cast throw.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            if (parameters.ContainsKey("UserName"))
            {
                userNameLocal = (string)parameters["UserName"];
            }
            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (string)parameters["SeafarerID"];
            }
            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
            }
            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
            }
            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (string)parameters["DisplayedName"];
            }
            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
            }
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }
            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }
        }

        /// <summary>
        /// Part of ISupportIncrementalLoading. These are plain auto-properties, so setting them
        /// raises no property-changed notification.
        /// </summary>
        public bool HasMoreItems { get; set; }

        public bool IsLoadingIncrementally { get; set; }

        public ICommand LoadMoreItemsCommand { get; set; }
    }
}
