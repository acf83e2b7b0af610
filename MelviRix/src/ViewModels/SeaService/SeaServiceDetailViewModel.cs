/*
 * Loads one sea service record for a seafarer and exposes it as bindable properties for a detail
 * page. On forward navigation, OnNavigatedTo copies identifying values from the navigation
 * parameters, sets IsBusy and awaits ProcessDetailView, which asks the sea service manager for the
 * record by username and sea service id. ProcessDetailView branches on the returned status code.
 * On success it fills formatted dates, labels, type text and length of service; otherwise it shows
 * a no-record state, an alert followed by going back, or an alert followed by logout.
 * ExecuteBackCommand hands the seafarer identity values back to the previous page.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Entities.SeafarerSeaService;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Managers.SeafarerSeaService;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels.SeaService
{
    /// <summary>
    /// Most state is plain bindable properties raised through SetProperty; ProcessDetailView is the
    /// only shown place that derives display values from the fetched entity.
    /// </summary>
    public class SeaServiceDetailViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// The source of the detail record; ProcessDetailView makes its only shown call.
        /// </summary>
        private ISeafarerSeaServiceManager _seafarerSeaServiceManager;
        private IPinStorage _pinStorage;

        private string _DisplayID;
        private string _lblServiceFrom;
        private string _lblServiceTo;
        private bool _IsCourseVisible;
        private bool _NoRecordIsVisible;

        private string _SeaServiceType;
        private int _SeaServiceID;
        private string _UserID;
        private string _DisplayName;
        private string _ProfileImage;
        private string _Username;
        private string _countryCode;

        private bool _SeaServiceDetailIsVisible;
        private SeaServiceDetailEntity _SeaServiceDetailEntity;
        private bool _IsHistorical;
        private string _ServiceFrom;
        private string _ServiceTo;
        private string _ServiceType;
        private bool _isLeaveDaysVisible;
        private int _lengthOfServiceColumn;

        public SeaServiceDetailViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, ISeafarerSeaServiceManager seafarerSeaServiceManager, IPinStorage pinStorage, IConversationManager conversationManager, IAnnouncementManager announcementManager, ISettings settings, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _seafarerSeaServiceManager = seafarerSeaServiceManager;
            _pinStorage = pinStorage;
            // The analytics event is sent when the view model is built, not on each later
            // navigation to the page.
            Analytics.TrackEvent("Sea service detail Page has been accessed");
        }

        /// <summary>
        /// FirstName and LastName raise no change notification; in the shown code they are only
        /// received in OnNavigatedTo and passed back in ExecuteBackCommand.
        /// </summary>
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string DisplayID 
        {
            get { return _DisplayID; }
            set
            {
                SetProperty(ref _DisplayID, value);
            }
        }

        public string lblServiceFrom
        {
            get { return _lblServiceFrom; }
            set
            {
                SetProperty(ref _lblServiceFrom, value);
            }
        }
        public string lblServiceTo
        {
            get { return _lblServiceTo; }
            set
            {
                SetProperty(ref _lblServiceTo, value);
            }
        }

        public bool IsCourseVisible
        {
            get { return _IsCourseVisible; }
            set
            {
                SetProperty(ref _IsCourseVisible, value);
            }
        }

        public bool NoRecordIsVisible
        {
            get { return _NoRecordIsVisible; }
            set
            {
                SetProperty(ref _NoRecordIsVisible, value);
            }
        }

        /// <summary>
        /// The type code the calling page expects, taken from the "TYPE" parameter;
        /// ProcessDetailView treats a fetched record of another type as missing.
        /// </summary>
        public string SeaServiceType 
        {
            get { return _SeaServiceType; }
            set 
            {
                SetProperty(ref _SeaServiceType, value);
            }
        }

        /// <summary>
        /// Together with Username this is the key sent to GetSeaServiceDetail, so both must be set
        /// before ProcessDetailView runs.
        /// </summary>
        public int SeaServiceID 
        {
            get { return _SeaServiceID; }
            set 
            {
                SetProperty(ref _SeaServiceID, value);
            }
        }

        public string UserID
        {
            get { return _UserID; }
            set
            {
                SetProperty(ref _UserID, value);
            }
        }

        public string DisplayName 
        {
            get { return _DisplayName; }
            set 
            {
                SetProperty(ref _DisplayName, value);
            }
        }

        public string ProfileImage 
        {
            get { return _ProfileImage; }
            set 
            {
                SetProperty(ref _ProfileImage, value);
            }
        }

        public string Username 
        {
            get { return _Username; }
            set 
            {
                SetProperty(ref _Username, value);
            }
        }

        public string CountryCode 
        {
            get { return _countryCode; }
            set 
            {
                SetProperty(ref _countryCode, value);
            }
        }

        /// <summary>
        /// SeaServiceDetailIsVisible and NoRecordIsVisible are set as a pair: at most one is true.
        /// Both stay false while loading, in the alert branches and for any unhandled status code.
        /// </summary>
        public bool SeaServiceDetailIsVisible 
        {
            get { return _SeaServiceDetailIsVisible; }
            set 
            {
                SetProperty(ref _SeaServiceDetailIsVisible, value);
            }
        }

        public SeaServiceDetailEntity SeaServiceDetailEntity 
        {
            get { return _SeaServiceDetailEntity; }
            set 
            {
                SetProperty(ref _SeaServiceDetailEntity, value);
            }
        }

        /// <summary>
        /// True only for type "H" records whose status is not "Course".
        /// </summary>
        public bool IsHistorical 
        {
            get { return _IsHistorical; }
            set 
            {
                SetProperty(ref _IsHistorical, value);
            }
        }

        public string ServiceFrom
        {
            get { return _ServiceFrom; }
            set
            {
                SetProperty(ref _ServiceFrom, value);
            }
        }

        public string ServiceTo
        {
            get { return _ServiceTo; }
            set
            {
                SetProperty(ref _ServiceTo, value);
            }
        }

        /// <summary>
        /// Display text for the record type: "C" maps to "Current", "P" to "Planned" and every
        /// other code to "Historical".
        /// </summary>
        public string ServiceType
        {
            get { return _ServiceType; }
            set
            {
                SetProperty(ref _ServiceType, value);
            }
        }

        /// <summary>
        /// True exactly when the record has a LeaveDays value; it also drives
        /// LengthOfServiceColumn.
        /// </summary>
        public bool IsLeaveDaysVisible
        {
            get { return _isLeaveDaysVisible; }
            set { SetProperty(ref _isLeaveDaysVisible, value); }
        }

        /// <summary>
        /// 1 when leave days are shown, otherwise 0.
        /// </summary>
        public int LengthOfServiceColumn
        {
            get { return _lengthOfServiceColumn; }
            set { SetProperty(ref _lengthOfServiceColumn, value); }
        }

        private string _LengthOfService;
        /// <summary>
        /// Text such as "1 day" or "12 days", built at the end of the success branch of
        /// ProcessDetailView.
        /// </summary>
        public string LengthOfService
        {
            get { return _LengthOfService; }
            set
            {
                SetProperty(ref _LengthOfService, value);
            }
        }

        /// <summary>
        /// Looked up through the message helper on every read rather than cached.
        /// </summary>
        public string TemplateTitle
        {
            get { return MessageHelperService.GetMessage("SEASERVICES_TITLE_001"); }
        }

        public string TemplateBackButton
        {
            get { return "\uF111"; }
        }


        private DelegateCommand _backCommand;
        /// <summary>
        /// The command is created on first access and the same instance is returned afterwards.
        /// </summary>
        public DelegateCommand BackCommand
        {
            get
            {
                return _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));
            }
        }

        /// <summary>
        /// Sends the seafarer identity values back using the same keys OnNavigatedTo reads;
        /// SeaServiceID and TYPE are not returned. Because this is async void, callers in
        /// ProcessDetailView cannot await it, so they return before GoBackAsync completes.
        /// </summary>
        private async void ExecuteBackCommand()
        {

            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("UserName", Username);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("DisplayID", DisplayID);
            parameters.Add("FirstName", FirstName);
            parameters.Add("LastName", LastName);
            await NavigationService.GoBackAsync(parameters);
        }

        /// <summary>
        /// Must run after OnNavigatedTo has set Username, SeaServiceID and SeaServiceType. The
        /// success and status-4 branches leave IsBusy to the caller, while the alert branches clear
        /// it themselves first.
        /// </summary>
        async Task ProcessDetailView()
        {
            // Both panels are hidden before the request so nothing from an earlier state shows
            // while the fetch is pending.
            SeaServiceDetailIsVisible = false;
            NoRecordIsVisible = false;

            // Used as the cancel-button text of every alert shown below.
            string message = this.MessageHelperService.GetMessage("MESSAGE_INFO_001");
            SeaServiceDetailEntity seaServiceDetailEntity = await _seafarerSeaServiceManager.GetSeaServiceDetail(Username, SeaServiceID);
            if (seaServiceDetailEntity.StatusCode.Equals(0))
            {
                // Even a successful fetch is shown as "no record" when its type differs from the
                // one the previous page asked for; for example, a "P" record opened with TYPE "C".
                if (seaServiceDetailEntity.ServiceType != this.SeaServiceType)
                {
                    SeaServiceDetailIsVisible = false;
                    NoRecordIsVisible = true;
                    return;
                }

                SeaServiceDetailIsVisible = true;
                NoRecordIsVisible = false;
                // Example: ServiceType "H" with ServiceStatus "Voyage" gives true; "H" with
                // "Course", or any "C" record, gives false.
                if (seaServiceDetailEntity.ServiceType == "H" && seaServiceDetailEntity.ServiceStatus != "Course")
                    IsHistorical = true;
                else
                    IsHistorical = false;

                if (seaServiceDetailEntity.ServiceType == "C")
                    this.ServiceType = "Current";
                else if (seaServiceDetailEntity.ServiceType == "P")
                    this.ServiceType = "Planned";
                else
                    this.ServiceType = "Historical";
                seaServiceDetailEntity.LeaveDays = seaServiceDetailEntity.LeaveDays == null ? default(double?) : seaServiceDetailEntity.LeaveDays;
                // Dates use two-digit day and month and a four-digit year, separated by dots; a
                // missing date becomes an empty string rather than failing.
                this.ServiceFrom = seaServiceDetailEntity.ServiceFrom == null ? string.Empty : seaServiceDetailEntity.ServiceFrom.Value.ToString("dd.MM.yyyy");
                this.ServiceTo = seaServiceDetailEntity.ServiceTo == null ? string.Empty : seaServiceDetailEntity.ServiceTo.Value.ToString("dd.MM.yyyy");
                this.IsLeaveDaysVisible = seaServiceDetailEntity.LeaveDays == null ? false : true;
                // Example: LeaveDays 3.5 makes IsLeaveDaysVisible true and the column 1; null
                // LeaveDays gives false and 0.
                this.LengthOfServiceColumn = IsLeaveDaysVisible ? 1 : 0;
                this.SeaServiceDetailEntity = seaServiceDetailEntity;

                // Course records show the course section and swap the from/to captions for
                // course-specific message keys.
                if(seaServiceDetailEntity.ServiceStatus == "Course")
                {
                    this.IsCourseVisible = true;
                    lblServiceFrom = MessageHelperService.GetMessage("SEA_SERVICE_DETAIL_LABEL_012");
                    lblServiceTo = MessageHelperService.GetMessage("SEA_SERVICE_DETAIL_LABEL_013");
                }
                else
                {
                    this.IsCourseVisible = false;
                    lblServiceFrom = MessageHelperService.GetMessage("SEA_SERVICE_DETAIL_LABEL_004");
                    lblServiceTo = MessageHelperService.GetMessage("SEA_SERVICE_DETAIL_LABEL_005");
                }

                // Values of 1 or less get the singular word: 0 gives "0 day", 1 gives "1 day", 2
                // gives "2 days".
                this.LengthOfService = seaServiceDetailEntity.LengthOfService <= 1 ? $"{seaServiceDetailEntity.LengthOfService} day" : $"{seaServiceDetailEntity.LengthOfService} days";
            }
            else if (seaServiceDetailEntity.StatusCode.Equals(100))
            {
                // The busy flag is cleared before the alert so the indicator does not stay up over
                // the dialog; after the alert closes the page navigates back.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, this.MessageHelperService.GetMessage("MESSAGE_ERROR_011"), message);
                ExecuteBackCommand();
            }
            else if (seaServiceDetailEntity.StatusCode.Equals(401))
            {
                // Unauthorized: the alert is shown first, then the session is logged out, then the
                // view model is marked not authorized, in that order.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, this.MessageHelperService.GetMessage("MESSAGE_ERROR_014"), message);
                await ExecuteLogOut();
                this.SetNotAuthorized();
            }
            else if (seaServiceDetailEntity.StatusCode.Equals(4))
            {
                // Status 4 means no record: the page stays open with the no-record panel and no
                // alert.
                this.SeaServiceDetailIsVisible = false;
                this.NoRecordIsVisible = true;
            }
            else if (seaServiceDetailEntity.StatusCode.Equals(2))
            {
                // Same flow as status 100 but with a different error message, then back
                // navigation.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, this.MessageHelperService.GetMessage("MESSAGE_ERROR_010"), message);
                ExecuteBackCommand();
            }
        }
        #region -- Overrides --
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public async override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Returning to this page from a later page keeps the record already loaded instead of
            // fetching it again.
            if (this.NavigationMode.Equals(NavigationMode.Back))
                return;

            // Each value is copied only when its key is present, so a missing key leaves the
            // previous value in place. The casts require the sender to pass an int for
            // SeaServiceID and strings for the rest.
            if (parameters.ContainsKey("SeaServiceID"))
                this.SeaServiceID = (int)parameters["SeaServiceID"];

            if (parameters.ContainsKey("SeafarerID"))
                this.UserID = (string)parameters["SeafarerID"];

            if (parameters.ContainsKey("DisplayedName"))
                this.DisplayName = (string)parameters["DisplayedName"];

            if (parameters.ContainsKey("ProfilePicture"))
                this.ProfileImage = (string)parameters["ProfilePicture"];

            if (parameters.ContainsKey("CountryCode"))
                this.CountryCode = (string)parameters["CountryCode"];

            if (parameters.ContainsKey("TYPE"))
                this.SeaServiceType = (string)parameters["TYPE"];
            if (parameters.ContainsKey("UserName"))
                this.Username = (string)parameters["UserName"];

            if (parameters.ContainsKey("DisplayID"))
                this.DisplayID = (string)parameters["DisplayID"];
            if (parameters.ContainsKey("FirstName"))
                this.FirstName = (string)parameters["FirstName"];
            if (parameters.ContainsKey("LastName"))
                this.LastName = (string)parameters["LastName"]; 

            // The busy indicator covers the whole fetch. The error branches clear it early, and
            // the final assignment clears it for the remaining paths.
            IsBusy = true;

            await ProcessDetailView();

            IsBusy = false;
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {

            base.OnNavigatingTo(parameters);
        }
        #endregion -- Overrides --
    }


}
