/*
 * Loads one calendar appointment by its ID and exposes it with a formatted date, a formatted time
 * range and flags that switch between the detail view, an empty message and the action buttons.
 * OnNavigatedTo stores the identity keys from the first arrival and calls LoadAppointment. On back
 * navigation it keeps them and reloads only when told to. LoadAppointment checks the connection
 * first, then asks the appointment manager. A 401 reply logs the user out, and a reply with
 * AppointmentID 0 counts as no record. The back, comments and reschedule commands send the stored
 * identity keys on through IdentityParameters, so every page in the flow can rebuild the same
 * header.
 */
using System;
using MelviRix.Common.Common;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.CommonEntities.CalendarAppointment;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.CalendarAppointment;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels.CalendarViewModels
{
    /// <summary>
    /// Shows one appointment, loaded by the AppointmentID the list or the notification popup
    /// passes, and opens its comments, the cancel/decline popup and the reschedule popup. The
    /// crew member's identity keys are carried through every navigation, as on the sibling
    /// calendar pages.
    /// </summary>
    public class CalendarAppointmentDetailsViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Both are set once from the constructor and used only by LoadAppointment.
        /// </summary>
        INetworkConnectivity _networkConnectivity;
        ICalendarAppointmentManager _calendarAppointmentManager;

        /// <summary>
        /// Kept as text whichever type the caller sent. It is passed unchanged to the manager and
        /// to the comments and popup pages.
        /// </summary>
        private string _appointmentID;
        public string AppointmentID
        {
            get { return _appointmentID; }
            set { SetProperty(ref _appointmentID, value); }
        }

        /// <summary>
        /// Set only after a successful load, so the action and reschedule commands read data from
        /// the last appointment that loaded.
        /// </summary>
        private CalendarAppointmentUserEntity _appointment;
        public CalendarAppointmentUserEntity Appointment
        {
            get { return _appointment; }
            set { SetProperty(ref _appointment, value); }
        }

        private string _appointmentDate;
        public string AppointmentDate
        {
            get { return _appointmentDate; }
            set { SetProperty(ref _appointmentDate, value); }
        }

        /// <summary>
        /// Start and end times rendered in 12-hour form by LoadAppointment, for example 09:30 to
        /// 14:00 gives "09:30 AM - 02:00 PM" in an English culture.
        /// </summary>
        private string _appointmentTime;
        public string AppointmentTime
        {
            get { return _appointmentTime; }
            set { SetProperty(ref _appointmentTime, value); }
        }

        /// <summary>
        /// IsDetailVisible and NoRecordIsVisible are both cleared at the start of each load. At
        /// most one is switched back on, and neither is when the load stops early.
        /// </summary>
        private bool _isDetailVisible;
        public bool IsDetailVisible
        {
            get { return _isDetailVisible; }
            set { SetProperty(ref _isDetailVisible, value); }
        }

        private bool _noRecordIsVisible;
        public bool NoRecordIsVisible
        {
            get { return _noRecordIsVisible; }
            set { SetProperty(ref _noRecordIsVisible, value); }
        }

        private bool _isActionVisible;
        /// <summary>
        /// Cancel/decline and reschedule are offered only while the appointment is neither
        /// cancelled nor declined.
        /// </summary>
        public bool IsActionVisible
        {
            get { return _isActionVisible; }
            set { SetProperty(ref _isActionVisible, value); }
        }

        private string _DisplayID;
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }
        /// <summary>
        /// Identity values read from the incoming parameters and held only to be sent on with each
        /// navigation.
        /// </summary>
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DisplayName { get; set; }
        public string ProfileImage { get; set; }
        public string CountryCode { get; set; }
        public string UserNameLocal { get; set; }

        public string TemplateTitle
        {
            get { return "APPOINTMENT DETAILS"; }
        }
        public string TemplateBackButton
        {
            get { return "\uF111"; }
        }

        public CalendarAppointmentDetailsViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            IPinStorage pinStorage,
            ISettings settings,
            INetworkConnectivity networkConnectivity,
            IPageTimeoutService pageTimeoutService,
            IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            INotificationRegistrationService notificationRegistrationService,
            ICalendarAppointmentManager calendarAppointmentManager,
            IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager,
                    pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _networkConnectivity = networkConnectivity;
            _calendarAppointmentManager = calendarAppointmentManager;
        }

        /// <summary>
        /// Each command is created on first access and then reused, so bindings always see the same
        /// instance.
        /// </summary>
        DelegateCommand _backCommand;
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        async void ExecuteBackCommand()
        {
            // Sends the identity keys back, so the previous page can restore its header.
            await NavigationService.GoBackAsync(IdentityParameters());
        }

        DelegateCommand _commentsCommand;
        public DelegateCommand CommentsCommand =>
            _commentsCommand ?? (_commentsCommand = new DelegateCommand(ExecuteCommentsCommand));

        async void ExecuteCommentsCommand()
        {
            var parameters = IdentityParameters();
            parameters.Add("AppointmentID", AppointmentID);
            await NavigationService.NavigateAsync("CalendarAppointmentComments", parameters);
        }

        DelegateCommand _actionCommand;
        /// <summary>
        /// Opens the action popup, which cancels an accepted appointment and declines any other.
        /// </summary>
        public DelegateCommand ActionCommand =>
            _actionCommand ?? (_actionCommand = new DelegateCommand(ExecuteActionCommand));

        async void ExecuteActionCommand()
        {
            // Unlike the other commands, this sends only the appointment ID and status, without
            // the identity keys. It reads Appointment, so it needs a completed load.
            var parameters = new NavigationParameters();
            parameters.Add("AppointmentID", AppointmentID);
            parameters.Add("AppointmentStatusID", Appointment.AppointmentStatusID);
            await NavigationService.PushPopupPageAsync("AppointmentActionPopUp", parameters, false);
        }

        DelegateCommand _rescheduleCommand;
        public DelegateCommand RescheduleCommand =>
            _rescheduleCommand ?? (_rescheduleCommand = new DelegateCommand(ExecuteRescheduleCommand));

        /// <summary>
        /// Hands the reschedule popup the keys it builds its time slots from.
        /// </summary>
        async void ExecuteRescheduleCommand()
        {
            var parameters = IdentityParameters();
            parameters.Add("AppointmentID", AppointmentID);
            // The manager's TxnMode value goes to the popup under the key
            // AppointmentTransactionModeID.
            parameters.Add("AppointmentTransactionModeID", Appointment.TxnMode);
            // OfficeStartTime is nullable. When it has no value the key is left out entirely, so
            // the popup must allow for its absence.
            if (Appointment.OfficeStartTime != null)
                parameters.Add("OfficeStartTime", Appointment.OfficeStartTime.Value.ToString());
            // Lead time is sent as text under LeadtimeDisplay, while the interval is sent as its
            // own value.
            parameters.Add("LeadtimeDisplay", Appointment.LeadTimeInHours.ToString());
            parameters.Add("TimeIntervalInMinutes", Appointment.TimeIntervalInMinutes);
            await NavigationService.PushPopupPageAsync("AppointmentReschedulePopUp", parameters, false);
        }

        /// <summary>
        /// Builds a new parameter set on each call, so callers can add their own keys without
        /// affecting other navigations. UserID goes under SeafarerID, DisplayName under
        /// DisplayedName and UserNameLocal under UserName.
        /// </summary>
        NavigationParameters IdentityParameters()
        {
            var parameters = new NavigationParameters();
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("SeafarerID", UserID);
            parameters.Add("UserName", UserNameLocal);
            parameters.Add("FirstName", FirstName);
            parameters.Add("LastName", LastName);
            parameters.Add("DisplayID", DisplayID);
            return parameters;
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// A new arrival reads the identity keys and loads the appointment. Coming back from the
        /// popups: a cancel, decline or reschedule (IsFromReschedulePage) reloads it.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Any back navigation without IsFromReschedulePage leaves the shown appointment and
            // the stored identity fields as they were.
            if (NavigationMode == NavigationMode.Back)
            {
                if (parameters.ContainsKey("IsFromReschedulePage"))
                {
                    await LoadAppointment();
                }
                return;
            }

            // Each key is read only if present. A missing key keeps whatever value the property
            // already had.
            if (parameters.ContainsKey("UserName"))
                UserNameLocal = (string)parameters["UserName"];
            if (parameters.ContainsKey("DisplayedName"))
                DisplayName = (string)parameters["DisplayedName"];
            if (parameters.ContainsKey("SeafarerID"))
                UserID = (string)parameters["SeafarerID"];
            if (parameters.ContainsKey("ProfilePicture"))
                ProfileImage = (string)parameters["ProfilePicture"];
            if (parameters.ContainsKey("CountryCode"))
                CountryCode = (string)parameters["CountryCode"];
            if (parameters.ContainsKey("FirstName"))
                FirstName = (string)parameters["FirstName"];
            if (parameters.ContainsKey("LastName"))
                LastName = (string)parameters["LastName"];
            // Without a DisplayID the label is built from UserID, for example UserID "1024" gives
            // "Seafarer ID 1024". If SeafarerID was also missing it ends in a space.
            if (parameters.ContainsKey("DisplayID"))
                DisplayID = (string)parameters["DisplayID"];
            else
                DisplayID = "Seafarer ID " + UserID;
            // Copies the label to the base view model as well.
            this.BaseDisplayID = DisplayID;

            // The list passes the ID as an int, the notification popup as text.
            if (parameters.ContainsKey("AppointmentID"))
                AppointmentID = parameters["AppointmentID"].ToString();

            // Loads even when no AppointmentID arrived, using whatever ID is already held.
            await LoadAppointment();
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }

        async System.Threading.Tasks.Task LoadAppointment()
        {
            var OK = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            IsDetailVisible = false;
            NoRecordIsVisible = false;

            // When offline, the user sees the alert and is sent back without any request being
            // made.
            if (!_networkConnectivity.CheckConnection())
            {
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                ExecuteBackCommand();
                return;
            }

            try
            {
                IsBusy = true;
                var result = await _calendarAppointmentManager.RetrieveAppointmentDetails(AppointmentID);

                // Busy is cleared before the alert so the indicator does not stay up behind it.
                // The user is then logged out and marked as not authorised, and nothing is shown.
                if (result.StatusCode == 401)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                    await ExecuteLogOut();
                    SetNotAuthorized();
                    return;
                }

                // A reply without an appointment (an unknown ID) shows the empty message.
                if (result.AppointmentID == 0)
                {
                    NoRecordIsVisible = true;
                    return;
                }

                // The appointment and its text are set before IsDetailVisible, so the detail view
                // never appears with stale or empty fields.
                Appointment = result;
                AppointmentDate = result.Date.ToString("dd.MM.yyyy");
                AppointmentTime = DateTime.Today.Add(result.StartTime).ToString("hh:mm tt") + " - " + DateTime.Today.Add(result.EndTime).ToString("hh:mm tt");
                // Each excluded status is a value from AppointmentDetails.AppointStatus converted
                // to int so it can be compared with the status ID the manager returns.
                IsActionVisible = result.AppointmentStatusID != Convert.ToInt32(AppointmentDetails.AppointStatus.Cancelled)
                    && result.AppointmentStatusID != Convert.ToInt32(AppointmentDetails.AppointStatus.DeclineByUser)
                    && result.AppointmentStatusID != Convert.ToInt32(AppointmentDetails.AppointStatus.DeclineByContact);
                IsDetailVisible = true;
            }
            finally
            {
                // Runs on every exit from the try, including the early returns for 401 and a
                // missing record.
                IsBusy = false;
            }
        }
    }
}
