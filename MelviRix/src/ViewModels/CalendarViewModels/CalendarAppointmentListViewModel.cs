/*
 * Loads one seafarer's calendar appointments and turns them into display rows for a list page,
 * with navigation back or into a single appointment. OnNavigatingTo copies the seafarer's identity
 * values from the navigation parameters into bindable properties and then starts the fetch.
 * ExecuteGetDataCommand asks the appointment manager for that user's appointments with any of four
 * status values, and builds a new row per result with a status color, row color and formatted date
 * and time. The fetch ends with either the list or the empty message visible. Both outgoing
 * navigations send the same identity keys that OnNavigatingTo reads, so context survives a round
 * trip.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using MelviRix.Helpers;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Settings;
using MelviRix.Managers.Notification;
using MelviRix.Managers.SeafarerSeaService;
using System;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using MelviRix.Managers.CalendarAppointment;
using MelviRix.Entities.CommonEntities.CalendarAppointment;
using MelviRix.Common.Common;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Document;
using MelviRix.PushNotification.Services;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.Constants;
using MelviRix.Common.FileServices;

namespace MelviRix.ViewModels.CalendarViewModels
{
    public class CalendarAppointmentListViewModel : BaseViewModel
    {
        #region -- Private fields --

        /// <summary>
        /// The injected services are kept for the view model's lifetime. Only
        /// _calendarAppointmentManager is called in the code shown here.
        /// </summary>
        ISeafarerSeaServiceManager _seafarerSeaServiceManager;

        private ICalendarService _calendarService;
        IDocumentManager _documentManager;
        ICalendarAppointmentManager _calendarAppointmentManager;

        private string _DisplayID;
        public string DisplayID
        {
            get => _DisplayID;
            set => SetProperty(ref _DisplayID, value);
        }

        string _rowColor;
        public string RowColor
        {
            get { return _rowColor; }
            set { SetProperty(ref _rowColor, value); }
        }

        bool _appointmentlistVisibility;
        public bool AppointmentListVisibility
        {
            get { return _appointmentlistVisibility; }
            set { SetProperty(ref _appointmentlistVisibility, value); }
        }

        bool _messageVisibility;
        public bool MessageVisibility
        {
            get { return _messageVisibility; }
            set { SetProperty(ref _messageVisibility, value); }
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

        string _profileImage;
        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }

        string _countryCode;
        public string CountryCode
        {
            get { return _countryCode; }
            set { SetProperty(ref _countryCode, value); }
        }


        string _userNameLocal;
        public string UserNameLocal
        {
            get { return _userNameLocal; }
            set { SetProperty(ref _userNameLocal, value); }
        }

        string _userID;
        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value); }
        }

        /// <summary>
        /// This is fixed header text for the page template and is not localized here.
        /// </summary>
        public string TemplateTitle => "APPOINTMENTS";
        public string TemplateBackButton => "\uF111";
        private string Username = string.Empty;
        string _statusColor;
        public string StatusColor
        {
            get { return _statusColor; }
            set { SetProperty(ref _statusColor, value); }
        }

        /// <summary>
        /// The status filter is a comma-separated list of the integer values of four AppointStatus
        /// members, in the order BCM_Confirmed, Proposed, PendingApproval_BCM,
        /// PendingApproval_External. It is built once per instance and passed as is to
        /// RetrieveAppointmentsPerUser.
        /// </summary>
        private string statuses = Convert.ToInt32(AppointmentDetails.AppointStatus.BCM_Confirmed).ToString() + "," + Convert.ToInt32(AppointmentDetails.AppointStatus.Proposed).ToString() +
                                      "," + Convert.ToInt32(AppointmentDetails.AppointStatus.PendingApproval_BCM).ToString()+"," + Convert.ToInt32(AppointmentDetails.AppointStatus.PendingApproval_External).ToString();

        /// <summary>
        /// This is replaced as a whole collection after each successful fetch, never edited item by
        /// item, so the view sees a single property change per load.
        /// </summary>
        SmartObservableCollection<CalendarAppointmentUserEntity> _Appointments;
        public SmartObservableCollection<CalendarAppointmentUserEntity> Appointments
        {
            get { return _Appointments; }
            set { SetProperty(ref _Appointments, value); }
        }

        string _appointmentID;
        public string AppointmentID
        {
            get { return _appointmentID; }
            set { SetProperty(ref _appointmentID, value); }
        }
        #endregion


        /// <summary>
        /// The shared page services go to BaseViewModel. The four feature-specific services are
        /// stored in fields for this page.
        /// </summary>
        public CalendarAppointmentListViewModel
        (INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
           IPinStorage pinStorage,
            ISettings settings,
            ISeafarerSeaServiceManager seafarerSeaServiceManager,
        INetworkConnectivity networkConnectivity,
        IPageTimeoutService pageTimeoutService, IConversationManager conversationManager, IAnnouncementManager announcementManager ,INotificationRegistrationService notificationRegistrationService, ICalendarService calendarService ,IDocumentManager documentManager, ICalendarAppointmentManager calendarAppointmentManager,IPicture picture)
        : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService,picture)
        {
            _seafarerSeaServiceManager = seafarerSeaServiceManager;
            _calendarService = calendarService;
            _documentManager= documentManager;
            _calendarAppointmentManager = calendarAppointmentManager;


        }

        #region -- Public Properties --

        DelegateCommand _getDataCommand;
        /// <summary>
        /// The command is created on first access and then reused, so bindings always get the same
        /// instance.
        /// </summary>
        public DelegateCommand GetDataCommand =>
        _getDataCommand ?? (_getDataCommand = new DelegateCommand(ExecuteGetDataCommand));


        DelegateCommand _backCommand;
        public DelegateCommand BackCommand =>
        _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));


        /// <summary>
        /// Passes the identity values back under the same keys OnNavigatingTo reads, so the
        /// previous page can restore the seafarer it was showing. Some keys differ from the
        /// property names: DisplayedName maps to DisplayName, ProfilePicture to ProfileImage, and
        /// SeafarerID to UserID.
        /// </summary>
        async void ExecuteBackCommand()
        {
            NavigationParameters keys = new NavigationParameters();
            keys.Add("DisplayedName", DisplayName);
            keys.Add("ProfilePicture", ProfileImage);
            keys.Add("CountryCode", CountryCode);
            keys.Add("SeafarerID", UserID);
            keys.Add("UserName", UserNameLocal);
            keys.Add("FirstName", FirstName);
            keys.Add("LastName", LastName);
            keys.Add("DisplayID", DisplayID);

            await NavigationService.GoBackAsync(keys);
        }

        DelegateCommand<CalendarAppointmentUserEntity> _viewAppointmentDetailsCommand;
        public DelegateCommand<CalendarAppointmentUserEntity> ViewAppointmentDetailsCommand =>
        _viewAppointmentDetailsCommand ?? (_viewAppointmentDetailsCommand = new DelegateCommand<CalendarAppointmentUserEntity>(ExecuteViewAppointmentDetailsCommand));


        /// <summary>
        /// Sends the tapped row's AppointmentID together with the full identity set to the details
        /// page. That page can then send the identity back when returning here.
        /// </summary>
        public async void ExecuteViewAppointmentDetailsCommand(CalendarAppointmentUserEntity obj)
        {

            NavigationParameters keys = new NavigationParameters();
            keys.Add("AppointmentID", obj.AppointmentID);
            keys.Add("DisplayedName", DisplayName);
            keys.Add("ProfilePicture", ProfileImage);
            keys.Add("CountryCode", CountryCode);
            keys.Add("SeafarerID", UserID);
            keys.Add("UserName", UserNameLocal);
            keys.Add("FirstName", FirstName);
            keys.Add("LastName", LastName);
            keys.Add("DisplayID", DisplayID);

            await NavigationService.NavigateAsync("CalendarAppointmentDetails", keys);
        }

        /// <summary>
        /// Only forwards to the base class; this page keeps no state that needs clearing when it is
        /// left.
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
        /// This is async void, so callers such as OnNavigatingTo cannot await it. The list fills in
        /// later, after the manager call completes.
        /// </summary>
        async void ExecuteGetDataCommand()
        {
            ObservableCollection<CalendarAppointmentUserEntity> result;

            // IsBusy is cleared only after the list or the message has been chosen. If the
            // retrieval throws, the message is shown and IsBusy is cleared.
            IsBusy = true;
            try
            {
                // Uses whatever UserID holds at call time, so the SeafarerID parameter must be
                // read before this runs.
                result = await _calendarAppointmentManager.RetrieveAppointmentsPerUser(UserID, statuses);
            }
            catch (Exception)
            {
                MessageVisibility = true;
                AppointmentListVisibility = false;
                IsBusy = false;
                return;
            }


            // A count of zero shows the message instead of the list. The previous Appointments
            // collection stays assigned but hidden.
            if (result.Count > 0) {

                SmartObservableCollection<CalendarAppointmentUserEntity> Plugin = new SmartObservableCollection<CalendarAppointmentUserEntity>();

                foreach (CalendarAppointmentUserEntity obj in result)
                {
                    // Each row starts with defaults, status color #F3BE53 and row color #FFFFFF.
                    // Proposed rows and any unlisted status keep both defaults.
                    string statusColor = "#F3BE53";
                    string listDate = string.Empty;
                    string listTime = string.Empty;
                    bool IsListDateTimVisible = false;
                    string _rowColor = "#FFFFFF";
                    // The checks are an else-if chain, so one status changes at most one color.
                    // PendingApproval_External changes only the row color to #FDF2DC and keeps the
                    // default status color.
                    if (obj.AppointmentStatusID == Convert.ToInt32(AppointmentDetails.AppointStatus.PendingApproval_BCM))
                    {
                        statusColor = "#EB4D4D";
                    }
                    else if (obj.AppointmentStatusID == Convert.ToInt32(AppointmentDetails.AppointStatus.BCM_Confirmed))
                    {
                        statusColor = "#46C846";
                    }
                    else if (obj.AppointmentStatusID == Convert.ToInt32(AppointmentDetails.AppointStatus.PendingApproval_External))
                    {
                        _rowColor = "#FDF2DC";
                    }
                    // Rows in FW transaction mode get empty date and time text, and
                    // IsListDateTimeVisible stays false, so the view hides that line.
                    if (obj.TxnMode == Convert.ToInt32(AppointmentDetails.AppointmentTxnMode.FW))
                    {
                        listDate = "";
                        listTime = "";
                    }
                    else
                    {
                        // Date.Date drops any time-of-day from the stored date before the TimeSpan
                        // start and end are added. For example, StartTime 09:30 and EndTime 14:00
                        // give the time text "09:30 AM - 02:00 PM", using the current culture's
                        // AM/PM designators.
                        DateTime appStartDate = obj.Date.Date + obj.StartTime;
                        DateTime appEndDate = obj.Date.Date + obj.EndTime;
                        listDate = obj.Date.ToString("MMMM dd,yyyy");
                        listTime = appStartDate.ToString("hh:mm tt") + " - " + appEndDate.ToString("hh:mm tt");
                        IsListDateTimVisible = true;
                    }
                    // Only the listed fields are copied into a new display entity. Fields such as
                    // Date, TxnMode and AppointmentStatusID are not assigned on the copy.
                    CalendarAppointmentUserEntity plugin = new CalendarAppointmentUserEntity()
                    {
                        ListDate = listDate,
                        TransactionName = obj.TransactionName,
                        StatusName = obj.StatusName,
                        AppointmentID = obj.AppointmentID,
                        StartTime = obj.StartTime,
                        EndTime = obj.EndTime,
                        Description = obj.Description,
                        ListTime = listTime,
                        StatusColor = statusColor,
                        IsListDateTimeVisible = IsListDateTimVisible,
                        RowColor = _rowColor
                    };
                    Plugin.Add(plugin);
                }
                // The collection is assigned only after every row is built, then the visibility
                // flags switch together.
                Appointments = Plugin;
                MessageVisibility = false;
                AppointmentListVisibility = true;
            }
            else
            {
                MessageVisibility = true;
                AppointmentListVisibility = false;
            }
            IsBusy = false;
        }


        /// <summary>
        /// Every key is optional. If a key is absent, the matching property keeps its previous
        /// value, which is null on the first visit.
        /// </summary>
        public async override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            var mode = (NavigationMode)parameters["__NavigationMode"];

            if (parameters.ContainsKey("UserName"))
            {
                UserNameLocal = (string)parameters["UserName"];
            }
            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (string)parameters["DisplayedName"];
            }
            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (string)parameters["SeafarerID"];
            }
            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
            }
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }

            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
            }
            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
            }

            // UserName is read a second time into the private Username field as well as
            // UserNameLocal.
            if (parameters.ContainsKey("UserName"))
            {
                Username = (string)parameters["UserName"];
            }
            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }
            // Called directly rather than through GetDataCommand. The fetch therefore runs on
            // every navigation to this page, including returns from the details page, and always
            // after all parameters are applied.
            ExecuteGetDataCommand();
        }

        #endregion

    }
}
