/*
 * Drives a booking form where the user picks an office, then a transaction, then a contact person,
 * then a time slot. Each choice is made in a popup page and comes back as a navigation parameter
 * to OnNavigatedTo, which loads the next list from the appointment manager and resets the later
 * display strings to their placeholders. The chosen transaction mode decides which fields are
 * shown and how much ExecuteSaveCommand requires. The display strings also act as selection state,
 * because saving checks each one against its placeholder constant. A successful save books the
 * appointment through the manager, checks device calendar permission, may add a device calendar
 * event, and then navigates back with the user context that came in.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MelviRix.Common;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Entities.CommonEntities.CalendarAppointment;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.CalendarAppointment;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Document;
using MelviRix.Managers.Notification;
using MelviRix.Managers.SeafarerSeaService;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace MelviRix.ViewModels.CalendarViewModels
{
    /// <summary>
    /// Navigation, dialogs, message lookup and the IsBusy flag come from BaseViewModel. Several
    /// setters here do more than store a value, so assigning them from code sets off the same
    /// validation and cascades as user input.
    /// </summary>
    public class CalendarAddAppointmentViewModel : BaseViewModel
    {
        /// <summary>
        /// Filled from the "UserName" parameter along with UserNameLocal. Only UserNameLocal is
        /// sent back when the page navigates away.
        /// </summary>
        private string Username = string.Empty;
        /// <summary>
        /// The calendar service handles device calendar permission and event creation. The
        /// appointment manager supplies every lookup list and performs the booking.
        /// </summary>
        readonly ISeafarerSeaServiceManager _seafarerSeaServiceManager;
        readonly ICalendarService _calendarService;
        readonly IDocumentManager _documentManager;
        readonly ICalendarAppointmentManager _calendarAppointmentManager;
        private string _DisplayID;
        /// <summary>
        /// Read in OnNavigatedTo and sent back unchanged in the parameters of both back
        /// navigations.
        /// </summary>
        public string DisplayID { get { return _DisplayID; } set { SetProperty(ref _DisplayID, value); } }

        private bool _isTxnModeReadOnlyVisible;
        /// <summary>
        /// When transaction modes load, exactly one of IsTxnModeReadOnlyVisible and
        /// IsTxnModeVisible is set true: the read-only label when a single mode returns, the picker
        /// when several do.
        /// </summary>
        public bool IsTxnModeReadOnlyVisible { get { return _isTxnModeReadOnlyVisible; } set { SetProperty(ref _isTxnModeReadOnlyVisible, value); } }
        private string _transactionModeReadOnlyDisplay;
        public string TransactionModeReadOnlyDisplay { get { return _transactionModeReadOnlyDisplay; } set { SetProperty(ref _transactionModeReadOnlyDisplay, value); } }

        private string _transactionModeIdDisplay;
        /// <summary>
        /// Holds the selected mode ID as text. Save and LoadReminders turn it back into a number
        /// with Convert.ToInt32, which returns 0 while it is still null before any mode is chosen.
        /// </summary>
        public string TransactionModeIdDisplay { get { return _transactionModeIdDisplay; } set { SetProperty(ref _transactionModeIdDisplay, value); } }
        private bool _isTxnModeVisible;
        public bool IsTxnModeVisible { get { return _isTxnModeVisible; } set { SetProperty(ref _isTxnModeVisible, value); } }



        private bool _isPersonVisible;
        /// <summary>
        /// IsPersonVisible, IsLeadtimeVisible, IsDateVisible, IsTimeVisible and IsReminderVisible
        /// are assigned only in the SelectedTxnMode setter. They only control visibility; save
        /// applies its own mode-based rules.
        /// </summary>
        public bool IsPersonVisible { get { return _isPersonVisible; } set { SetProperty(ref _isPersonVisible, value); } }


        private bool _isLeadtimeVisible;
        public bool IsLeadtimeVisible { get { return _isLeadtimeVisible; } set { SetProperty(ref _isLeadtimeVisible, value); } }


        private bool _isDateVisible;
        public bool IsDateVisible { get { return _isDateVisible; } set { SetProperty(ref _isDateVisible, value); } }


        private bool _isTimeVisible;
        public bool IsTimeVisible { get { return _isTimeVisible; } set { SetProperty(ref _isTimeVisible, value); } }


        private bool _isReminderVisible;
        public bool IsReminderVisible { get { return _isReminderVisible; } set { SetProperty(ref _isReminderVisible, value); } }


        private CalendarAppointmentTransactionModeEntity _selectedTxnMode;
        /// <summary>
        /// Setting a non-null mode copies its description and ID into the display properties, then
        /// sets the visibility flags. FaceToFace shows date, time and person. FaceToFaceEmail also
        /// shows lead time and reminder. Remote shows only the reminder. Any other ID leaves the
        /// flags as they were. Assigning null stores null and changes nothing else.
        /// </summary>
        public CalendarAppointmentTransactionModeEntity SelectedTxnMode
        {
            get { return _selectedTxnMode; }
            set
            {
                SetProperty(ref _selectedTxnMode, value);
                if (SelectedTxnMode != null)
                {
                    TransactionModeDisplay = SelectedTxnMode.Description;
                    // Both ID copies must be set before LoadReminders runs below, because that
                    // method reads TransactionModeIdDisplay and AppointmentTransactionModeID.
                    AppointmentTransactionModeID = SelectedTxnMode.AppointmentTransactionModeID;
                    TransactionModeIdDisplay = SelectedTxnMode.AppointmentTransactionModeID.ToString();
                    if (AppointmentTransactionModeID == Convert.ToInt32(Common.Common.AppointmentDetails.AppointmentTxnMode.FaceToFace))
                    {
                        IsDateVisible = true;
                        IsTimeVisible = true;
                        IsLeadtimeVisible = false;
                        IsReminderVisible = false;
                        IsPersonVisible = true;
                    }
                    else if (AppointmentTransactionModeID == Convert.ToInt32(Common.Common.AppointmentDetails.AppointmentTxnMode.FaceToFaceEmail))
                    {
                        IsDateVisible = true;
                        IsTimeVisible = true;
                        IsLeadtimeVisible = true;
                        IsReminderVisible = true;
                        IsPersonVisible = true;
                    }
                    else if (AppointmentTransactionModeID == Convert.ToInt32(Common.Common.AppointmentDetails.AppointmentTxnMode.Remote))
                    {
                        IsDateVisible = false;
                        IsTimeVisible = false;
                        IsLeadtimeVisible = false;
                        IsReminderVisible = true;
                        IsPersonVisible = false;
                    }
                    // Runs for every non-null mode because the default reminder text depends on
                    // the mode. LoadReminders is async void, so this setter returns before the
                    // reminders arrive.
                    LoadReminders();
                }
            }
        }

        private ObservableCollection<CalendarAppointmentReminderEntity> _reminders;
        /// <summary>
        /// Replaced as a whole by LoadReminders. Items are never added in place.
        /// </summary>
        public ObservableCollection<CalendarAppointmentReminderEntity> Reminders
        {
            get
            {
                return _reminders;
            }
            set
            {
                SetProperty(ref _reminders, value);
            }
        }

        private int _appointmentOfficeTransactionID;
        /// <summary>
        /// Copied from the chosen transaction in OnNavigatedTo. It keys both the transaction-mode
        /// lookup and the reminder lookup, so it must be set before either one runs.
        /// </summary>
        public int AppointmentOfficeTransactionID
        {
            get { return _appointmentOfficeTransactionID; }
            set
            {
                SetProperty(ref _appointmentOfficeTransactionID, value);
            }
        }

        private string _leadtimeDisplay;
        /// <summary>
        /// The transaction's lead time in hours, stored as text. The time-slot check and the
        /// face-to-face save request both parse it with Convert.ToInt32.
        /// </summary>
        public string LeadtimeDisplay
        {
            get { return _leadtimeDisplay; }
            set
            {
                SetProperty(ref _leadtimeDisplay, value);

            }
        }

        private string _reminderDisplay;
        /// <summary>
        /// Set only by LoadReminders. It is empty for FaceToFace, and also empty when no reminder
        /// matches the mode.
        /// </summary>
        public string ReminderDisplay
        {
            get { return _reminderDisplay; }
            set
            {
                SetProperty(ref _reminderDisplay, value);

            }
        }

        private string _transactionModeDisplay = "Select Transaction Mode";
        /// <summary>
        /// Starts as placeholder text. Save treats the value Constants.SELECT_TRANSACTION_MODE as
        /// "no mode chosen", so this string acts as state as well as a label.
        /// </summary>
        public string TransactionModeDisplay
        {
            get { return _transactionModeDisplay; }
            set
            {
                SetProperty(ref _transactionModeDisplay, value);
                // Leaving the placeholder hides an earlier "Please select transaction mode" error
                // without waiting for the next save.
                if (_transactionModeDisplay != Constants.SELECT_TRANSACTION_MODE)
                {
                    lblTransactionModeError = string.Empty;
                    IslblTransactionModeErrorVisible = false;
                }

            }
        }

        private int _appointmentTransactionModeID;
        public int AppointmentTransactionModeID
        {
            get { return _appointmentTransactionModeID; }
            set
            {
                SetProperty(ref _appointmentTransactionModeID, value);
            }
        }

        private ObservableCollection<CalendarAppointmentTransactionModeEntity> _transactionModes;
        /// <summary>
        /// Filled in OnNavigatedTo from copies of the fetched modes, so the page binds to a fresh
        /// collection for each transaction.
        /// </summary>
        public ObservableCollection<CalendarAppointmentTransactionModeEntity> TxnModeList
        {
            get
            {
                return _transactionModes;
            }
            set
            {
                SetProperty(ref _transactionModes, value);
            }
        }

        private string _lblTransactionModeError;
        /// <summary>
        /// Each lbl…Error string comes with an Isl…Visible flag. Save validation or a setter sets
        /// the pair, and it is cleared when the matching display string moves off its placeholder.
        /// </summary>
        public string lblTransactionModeError { get { return _lblTransactionModeError; } set { SetProperty(ref _lblTransactionModeError, value); } }

        private bool _islblTransactionModeErrorVisible;
        public bool IslblTransactionModeErrorVisible { get { return _islblTransactionModeErrorVisible; } set { SetProperty(ref _islblTransactionModeErrorVisible, value); } }


        private string _lblOfficeError;
        public string lblOfficeError { get { return _lblOfficeError; } set { SetProperty(ref _lblOfficeError, value); } }
        private bool _islblOfficeErrorVisible;
        public bool IslblOfficeErrorVisible { get { return _islblOfficeErrorVisible; } set { SetProperty(ref _islblOfficeErrorVisible, value); } }

        private string _lblTransactionError;
        public string lblTransactionError { get { return _lblTransactionError; } set { SetProperty(ref _lblTransactionError, value); } }
        private bool _islblTransactionErrorVisible;
        public bool IslblTransactionErrorVisible { get { return _islblTransactionErrorVisible; } set { SetProperty(ref _islblTransactionErrorVisible, value); } }

        private string _lblPersonError;
        public string lblPersonError { get { return _lblPersonError; } set { SetProperty(ref _lblPersonError, value); } }
        private bool _islblPersonErrorVisible;
        public bool IslblPersonErrorVisible { get { return _islblPersonErrorVisible; } set { SetProperty(ref _islblPersonErrorVisible, value); } }

        private string _lblTimeError;
        public string lblTimeError { get { return _lblTimeError; } set { SetProperty(ref _lblTimeError, value); } }
        private bool _islblTimeErrorVisible;
        public bool IslblTimeErrorVisible { get { return _islblTimeErrorVisible; } set { SetProperty(ref _islblTimeErrorVisible, value); } }

        private string _lblDateError;
        public string lblDateError { get { return _lblDateError; } set { SetProperty(ref _lblDateError, value); } }
        private bool _islblDateErrorVisible;
        public bool IslblDateErrorVisible { get { return _islblDateErrorVisible; } set { SetProperty(ref _islblDateErrorVisible, value); } }

        private ObservableCollection<CalendarTransactionEntity> _calendarTransaction;
        /// <summary>
        /// The transactions offered by the selected office, passed as-is to the transaction popup.
        /// </summary>
        public ObservableCollection<CalendarTransactionEntity> CalendarTransaction
        {
            get
            {
                return _calendarTransaction;
            }
            set
            {
                SetProperty(ref _calendarTransaction, value);
            }
        }

        private DateTime _selectedTempAppointmentDate = DateTime.Now;
        /// <summary>
        /// Copied from SelectedAppointmentDate in every branch of that setter, including the
        /// weekend and past-date branches, so it always holds the last date picked, valid or not.
        /// </summary>
        public DateTime SelectedTempAppointmentDate
        {
            get { return _selectedTempAppointmentDate; }
            set
            {
                SetProperty(ref _selectedTempAppointmentDate, value);

            }
        }

        private DateTime _selectedAppointmentDate = DateTime.Now;
        /// <summary>
        /// Rejects weekends and past days by showing an error but still stores the value. Save does
        /// not block on the date itself; the face-to-face path stops only on the visible date-error
        /// flag.
        /// </summary>
        public DateTime SelectedAppointmentDate
        {
            get { return _selectedAppointmentDate; }
            set
            {
                // Assigning the same value again is ignored, so the checks below and the time
                // recheck run only on a real change.
                if (_selectedAppointmentDate != value)
                {
                    SetProperty(ref _selectedAppointmentDate, value);
                    // The weekend check comes first, so a Saturday in the past gets the weekday
                    // message, not the later-date one.
                    if (_selectedAppointmentDate.DayOfWeek == DayOfWeek.Saturday || _selectedAppointmentDate.DayOfWeek == DayOfWeek.Sunday)
                    {

                        lblDateError = "Please select weekdays only.";
                        IslblDateErrorVisible = true;
                        SelectedTempAppointmentDate = _selectedAppointmentDate;
                        // The day name is the DayOfWeek enum name cut to three letters, so it is
                        // always English, such as "Wed". The "MMMM" month name follows the current
                        // culture.
                        AppointmentDisplay = $"{_selectedAppointmentDate.DayOfWeek.ToString().Substring(0, 3)}, {_selectedAppointmentDate.ToString("MMMM")} {_selectedAppointmentDate.ToString("dd")}, {_selectedAppointmentDate.ToString("yyyy")}";
                    }
                    else if (_selectedAppointmentDate.Date < DateTime.Now.Date)
                    {

                        lblDateError = "Please select a later date.";
                        IslblDateErrorVisible = true;
                        SelectedTempAppointmentDate = _selectedAppointmentDate;
                        AppointmentDisplay = $"{_selectedAppointmentDate.DayOfWeek.ToString().Substring(0, 3)}, {_selectedAppointmentDate.ToString("MMMM")} {_selectedAppointmentDate.ToString("dd")}, {_selectedAppointmentDate.ToString("yyyy")}";
                    }
                    else
                    {
                        lblDateError = string.Empty;
                        IslblDateErrorVisible = false;
                        AppointmentDisplay = $"{_selectedAppointmentDate.DayOfWeek.ToString().Substring(0, 3)}, {_selectedAppointmentDate.ToString("MMMM")} {_selectedAppointmentDate.ToString("dd")}, {_selectedAppointmentDate.ToString("yyyy")}";
                        SelectedTempAppointmentDate = _selectedAppointmentDate;
                        // Assigning the current slot back to itself reruns its setter against the
                        // new date. For example, a 09:00 slot picked for tomorrow becomes a "later
                        // time" error if the date is moved to today after 09:00.
                        if (SelectedCalendarTime != null)
                            SelectedCalendarTime = SelectedCalendarTime;
                    }
                }
            }
        }

        private string _appointmentDisplay;
        public string AppointmentDisplay
        {
            get { return _appointmentDisplay; }
            set
            {
                SetProperty(ref _appointmentDisplay, value);
            }
        }

        private CalendarCountryEntity _calendarCountry;
        /// <summary>
        /// Loaded by RetrieveCountries. Its result list feeds the office popup, and its
        /// activeSeafarers.GeneralCompanyId keys the contact lookup, so it must be loaded before
        /// either step.
        /// </summary>
        public CalendarCountryEntity CalendarCountry
        {
            get
            {
                return _calendarCountry;
            }
            set
            {
                SetProperty(ref _calendarCountry, value);
            }
        }

        private Result _selectedCalendarCountry;
        /// <summary>
        /// The office returned by the popup. It supplies OfficeID for the transaction lookup and
        /// the booking, Location for display, and OfficeStartTime for building time slots.
        /// </summary>
        public Result SelectedCalendarCountry
        {
            get { return _selectedCalendarCountry; }
            set
            {
                SetProperty(ref _selectedCalendarCountry, value);
            }
        }

        private string _officeDisplay = "Select Office";
        /// <summary>
        /// Placeholder text as state: save requires this to differ from Constants.SELECT_OFFICE in
        /// both the face-to-face and the short path.
        /// </summary>
        public string OfficeDisplay
        {
            get { return _officeDisplay; }
            set
            {
                SetProperty(ref _officeDisplay, value);
                if (_officeDisplay != Constants.SELECT_OFFICE)
                {
                    lblOfficeError = string.Empty;
                    IslblOfficeErrorVisible = false;
                }
            }
        }

        private ObservableCollection<CalendarTransactionListEntity> _calendarTransactionList;
        public ObservableCollection<CalendarTransactionListEntity> CalendarTransactionList
        {
            get
            {
                return _calendarTransactionList;
            }
            set
            {
                SetProperty(ref _calendarTransactionList, value);
            }
        }

        private CalendarTransactionEntity _selectedCalendarTransactionList;
        /// <summary>
        /// The transaction returned by its popup. It supplies the display name, lead time, slot
        /// interval, the office-transaction ID used for lookups, and the transaction ID sent in the
        /// booking.
        /// </summary>
        public CalendarTransactionEntity SelectedCalendarTransactionList
        {
            get { return _selectedCalendarTransactionList; }
            set
            {
                SetProperty(ref _selectedCalendarTransactionList, value);
            }
        }

        private string _transactionDisplay = "Select Transaction";
        public string TransactionDisplay
        {
            get { return _transactionDisplay; }
            set
            {
                SetProperty(ref _transactionDisplay, value);
                if (_transactionDisplay != Constants.SELECT_TRANSACTION)
                {
                    lblTransactionError = string.Empty;
                    IslblTransactionErrorVisible = false;
                }
            }
        }

        private ObservableCollection<CalendarPersonEntity> _calendarPerson;
        /// <summary>
        /// Contacts for the chosen transaction, handed to the person popup. It is emptied whenever
        /// the office or the transaction changes.
        /// </summary>
        public ObservableCollection<CalendarPersonEntity> CalendarPerson
        {
            get
            {
                return _calendarPerson;
            }
            set
            {
                SetProperty(ref _calendarPerson, value);
            }
        }

        private CalendarPersonEntity _selectedCalendarPerson;
        public CalendarPersonEntity SelectedCalendarPerson
        {
            get { return _selectedCalendarPerson; }
            set
            {
                SetProperty(ref _selectedCalendarPerson, value);
            }
        }

        private string _personDisplay = "Select Person";
        public string PersonDisplay
        {
            get { return _personDisplay; }
            set
            {
                SetProperty(ref _personDisplay, value);
                if (_personDisplay != Constants.SELECT_PERSON)
                {
                    lblPersonError = string.Empty;
                    IslblPersonErrorVisible = false;
                }

            }
        }

        private ObservableCollection<CalendarTimeEntity> _calendarTimeList;
        /// <summary>
        /// Slot strings shaped "start - end", built in OnNavigatedTo when a person is chosen. Both
        /// the time setter and save split them on '-'.
        /// </summary>
        public ObservableCollection<CalendarTimeEntity> CalendarTimeList
        {
            get
            {
                return _calendarTimeList;
            }
            set
            {
                SetProperty(ref _calendarTimeList, value);
            }
        }

        /// <summary>
        /// Compares against currentDate plus the lead time. Example: at 10:00 with a 2-hour lead,
        /// the minimum is 12:00, so 12:00 returns false and 12:30 returns true.
        /// </summary>
        public bool IsValidHours(DateTime currentDate, DateTime appointmentDate, int leadTimeInHours)
        {
            bool isValid = false;
            DateTime minimum = currentDate.AddHours(leadTimeInHours);
            // Strictly later is required, so an appointment exactly at the lead-time boundary is
            // rejected.
            if (appointmentDate > minimum)
            {
                isValid = true;
            }

            return isValid;
        }


        private CalendarTimeEntity _selectedCalendarTime;
        /// <summary>
        /// Validates a slot against the selected date and the current time. A passing slot is
        /// copied into TimeDisplay. A failing slot shows an error and puts TimeDisplay back to its
        /// placeholder, which save then treats as no time chosen, even though the slot object stays
        /// selected.
        /// </summary>
        public CalendarTimeEntity SelectedCalendarTime
        {
            get { return _selectedCalendarTime; }
            set
            {
                SetProperty(ref _selectedCalendarTime, value);
                if (SelectedCalendarTime != null)
                {
                    // Only the start half of the "start - end" text is used here. DateTime.Parse
                    // must be able to read it, which FormatTime's output allows.
                    string[] tempTime = SelectedCalendarTime.AppointmentTime.Split(new char[] { '-' });
                    TimeSpan tempST = new TimeSpan();
                    tempST = DateTime.Parse(tempTime[0].Trim()).TimeOfDay;
                    // Adds the slot start to midnight of the selected date, so the check below
                    // uses the full appointment moment.
                    DateTime tempAppointmentStart = SelectedAppointmentDate.Date.Add(tempST);

                    // "At or before now" counts as too late, including a slot starting this very
                    // minute.
                    if (tempAppointmentStart <= DateTime.Now)
                    {
                        lblTimeError = "Please select a later time.";
                        IslblTimeErrorVisible = true;
                        TimeDisplay = Constants.SELECT_TIME;
                    }
                    else if (!IsValidHours(DateTime.Now, tempAppointmentStart, Convert.ToInt32(LeadtimeDisplay)) && AppointmentTransactionModeID == Convert.ToInt32(Common.Common.AppointmentDetails.AppointmentTxnMode.FaceToFaceEmail))
                    {
                        lblTimeError = "Time is less than lead time.";
                        IslblTimeErrorVisible = true;
                        TimeDisplay = Constants.SELECT_TIME;
                    }

                    else
                    {
                        TimeDisplay = SelectedCalendarTime.AppointmentTime;
                    }
                }
                else
                {
                    TimeDisplay = Constants.SELECT_TIME;
                }

            }
        }

        private string _timeDisplay = "Select Time";
        /// <summary>
        /// Moving off the Constants.SELECT_TIME placeholder clears the time error. The
        /// SelectedCalendarTime setter writes the placeholder back on any rejected slot.
        /// </summary>
        public string TimeDisplay
        {
            get { return _timeDisplay; }
            set
            {
                SetProperty(ref _timeDisplay, value);
                if (_timeDisplay != Constants.SELECT_TIME)
                {
                    lblTimeError = string.Empty;
                    IslblTimeErrorVisible = false;
                }

            }
        }

        public string CalendarIcon { get { return "\uF2C2"; } }

        private bool _isScheduleTypeVisible;

        public bool IsScheduleTypeVisible
        {
            get
            {
                return _isScheduleTypeVisible;
            }
            set
            {
                SetProperty(ref _isScheduleTypeVisible, value);
            }
        }

        public string TemplateTitle { get { return Constants.BOOK_APPOINTMENT; } }

        private string _firstName;
        /// <summary>
        /// FirstName, LastName, DisplayName, UserID, ProfileImage, CountryCode and UserNameLocal
        /// hold the user context read in OnNavigatedTo and are sent back on every back navigation.
        /// UserID is also the booking user in save requests.
        /// </summary>
        public string FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                SetProperty(ref _firstName, value);
            }
        }
        private string _lastName;
        public string LastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                SetProperty(ref _lastName, value);
            }
        }
        private string _displayName;
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                SetProperty(ref _displayName, value);
            }
        }
        private string _userID;
        public string UserID
        {
            get
            {
                return _userID;
            }
            set
            {
                SetProperty(ref _userID, value);
            }
        }
        private string _profileImage;
        public string ProfileImage
        {
            get
            {
                return _profileImage;
            }
            set
            {
                SetProperty(ref _profileImage, value);
            }
        }
        private string _countryCode;
        public string CountryCode
        {
            get
            {
                return _countryCode;
            }
            set
            {
                SetProperty(ref _countryCode, value);
            }
        }


        private string _userNameLocal;
        public string UserNameLocal
        {
            get
            {
                return _userNameLocal;
            }
            set
            {
                SetProperty(ref _userNameLocal, value);
            }
        }

        private DelegateCommand _backCommand;
        /// <summary>
        /// Each command is created the first time it is read and then reused, so bindings always
        /// get the same instance.
        /// </summary>
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(ExecuteSaveCommand));

        private DelegateCommand _popUpCommand;
        public DelegateCommand PopUpCommand => _popUpCommand ?? (_popUpCommand = new DelegateCommand(ExecutePopUpCommand));


        private DelegateCommand _popUpPersonCommand;
        public DelegateCommand PopUpPersonCommand => _popUpPersonCommand ?? (_popUpPersonCommand = new DelegateCommand(ExecutePersonPopUpCommand));

        private DelegateCommand _popUpTransactionCommand;
        public DelegateCommand PopUpTransactionCommand => _popUpTransactionCommand ?? (_popUpTransactionCommand = new DelegateCommand(ExecuteTransactionPopUpCommand));

        /// <summary>
        /// Passes the shared services to the base class and keeps the managers this page uses.
        /// </summary>
        public CalendarAddAppointmentViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IPinStorage pinStorage, ISettings settings, ISeafarerSeaServiceManager seafarerSeaServiceManager, INetworkConnectivity networkConnectivity, IPageTimeoutService pageTimeoutService, IConversationManager conversationManager, IAnnouncementManager announcementManager, INotificationRegistrationService notificationRegistrationService, ICalendarService calendarService, IDocumentManager documentManager, ICalendarAppointmentManager calendarAppointmentManager, IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _seafarerSeaServiceManager = seafarerSeaServiceManager;
            _calendarService = calendarService;
            _documentManager = documentManager;
            _calendarAppointmentManager = calendarAppointmentManager;
        }

        /// <summary>
        /// The picked transaction comes back to OnNavigatedTo under "SelectedTransaction".
        /// </summary>
        private async void ExecuteTransactionPopUpCommand()
        {
            var navigationParams = new NavigationParameters();
            navigationParams.Add("CalendarTransaction", CalendarTransaction);
            await NavigationService.PushPopupPageAsync("CalendarTransactionPopUp", navigationParams, false);
        }

        /// <summary>
        /// The picked contact comes back to OnNavigatedTo under "SelectedPerson", which triggers
        /// building the time slots.
        /// </summary>
        private async void ExecutePersonPopUpCommand()
        {
            var navigationParams = new NavigationParameters();
            navigationParams.Add("CalendarPerson", CalendarPerson);
            await NavigationService.PushPopupPageAsync("CalendarPersonPopUp", navigationParams, false);
        }


        /// <summary>
        /// Reads CalendarCountry.result, so CalendarCountry must already be loaded by
        /// OnNavigatedTo. The picked office comes back under "SelectedCountry".
        /// </summary>
        private async void ExecutePopUpCommand()
        {
            var navigationParams = new NavigationParameters();
            navigationParams.Add("CalendarCountry", CalendarCountry.result);
            await NavigationService.PushPopupPageAsync("CalendarCountryPopUp", navigationParams, false);
        }

        /// <summary>
        /// Validates by comparing display strings with their placeholders and stops at the first
        /// failure, showing only that error. Only the mode is checked before the path splits. The
        /// two face-to-face modes require every field and add a device event. Any other mode
        /// requires only office and transaction.
        /// </summary>
        private async void ExecuteSaveCommand()
        {

            if (_transactionModeDisplay == Constants.SELECT_TRANSACTION_MODE )
            {
                lblTransactionModeError = "Please select transaction mode";
                IslblTransactionModeErrorVisible = true;
                return;
            }
            else
            {
                // FaceToFace and FaceToFaceEmail share this full path. Remote and any other ID
                // take the short path in the else branch.
                if (Convert.ToInt32(TransactionModeIdDisplay) == Convert.ToInt32(Common.Common.AppointmentDetails.AppointmentTxnMode.FaceToFace) || Convert.ToInt32(TransactionModeIdDisplay) == Convert.ToInt32(Common.Common.AppointmentDetails.AppointmentTxnMode.FaceToFaceEmail))
                {
                    if (_officeDisplay == Constants.SELECT_OFFICE)
                    {
                        lblOfficeError = "Please select an Office.";
                        IslblOfficeErrorVisible = true;
                        return;
                    }
                    if (_transactionDisplay == Constants.SELECT_TRANSACTION)
                    {
                        lblTransactionError = "Please select a Transaction";
                        IslblTransactionErrorVisible = true;
                        return;
                    }
                    if (_personDisplay == Constants.SELECT_PERSON)
                    {
                        lblPersonError = "Please select a Person";
                        IslblPersonErrorVisible = true;
                        return;
                    }
                    if (_timeDisplay == Constants.SELECT_TIME)
                    {
                        lblTimeError = "Please select a Time";
                        IslblTimeErrorVisible = true;
                        return;
                    }
                    // The date error was already shown by the SelectedAppointmentDate setter, so
                    // save just stops here without a new message.
                    if (IslblDateErrorVisible == true)
                    {
                        return;
                    }
                    // Clears all four error pairs, since any error still shown would be left over
                    // from an earlier attempt.
                    lblOfficeError = string.Empty;
                    lblTransactionError = string.Empty;
                    lblPersonError = string.Empty;
                    lblTimeError = string.Empty;
                    IslblOfficeErrorVisible = false;
                    IslblTransactionErrorVisible = false;
                    IslblPersonErrorVisible = false;
                    IslblTimeErrorVisible = false;
                    // Every return below clears IsBusy again. The permission-denied path does this
                    // from the main-thread callback.
                    IsBusy = true;
                    // Example in a culture with AM/PM: "08:00 AM - 08:30 AM" splits into 08:00:00
                    // and 08:30:00 times. Each is added to the selected date to give the device
                    // event's start and end.
                    string[] tempTime = SelectedCalendarTime.AppointmentTime.Split(new char[] { '-' });
                    TimeSpan tempST = new TimeSpan();
                    TimeSpan tempET = new TimeSpan();
                    DateTime tempAppointmentStart = DateTime.Now;
                    DateTime tempAppointmentEnd = DateTime.Now;
                    tempST = DateTime.Parse(tempTime[0].Trim()).TimeOfDay;
                    tempET = DateTime.Parse(tempTime[1].Trim()).TimeOfDay;
                    tempAppointmentStart = SelectedAppointmentDate.Date.Add(tempST);
                    tempAppointmentEnd = SelectedAppointmentDate.Date.Add(tempET);
                    // The date is sent as "yyyy-MM-dd" and the times as TimeSpan strings such as
                    // "08:30:00". The transaction, contact and office selections are read
                    // directly, so all of them must have been picked.
                    var result = await _calendarAppointmentManager.AddAppointment(new CalendarAppointmentCreationEntity
                    {
                        AppointmentTransactionID = SelectedCalendarTransactionList.AppointmentTransactionID,
                        AppointmentContactID = SelectedCalendarPerson.AppointmentContactID,
                        Date = SelectedAppointmentDate.Date.ToString("yyyy-MM-dd"),
                        StartTime = tempST.ToString(),
                        EndTime = tempET.ToString(),
                        UserID = UserID,
                        OfficeID = SelectedCalendarCountry.OfficeID,
                        TxnMode = Convert.ToInt32(TransactionModeIdDisplay),
                        LeadTimeInHours = Convert.ToInt32(LeadtimeDisplay),
                    });
                    // Server messages are matched as exact strings against constants. Any message
                    // not listed is treated as success and the flow continues.
                    if (result.Message == Constants.APPOINTMENT_OVERLAPS_WITH_EXISTING)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, Constants.APPOINTMENT_OVERLAPS_WITH_EXISTING, Constants.COMMON_OK);
                        return;
                    }
                    if (result.Message == Constants.DATE_LESS_THAN_LEAD_TIME)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, Constants.DATE_LESS_THAN_LEAD_TIME, Constants.COMMON_OK);
                        return;
                    }
                    if (result.Message == Constants.APPOINTMENT_ALRADY_EXIST)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, Constants.APPOINTMENT_ALRADY_EXIST, Constants.COMMON_OK);
                        return;
                    }
                    // This message ends the save silently: busy is cleared but no alert is shown.
                    if (result.Message == "Please select a date later than today.")
                    {
                        IsBusy = false;
                        return;
                    }
                    // On denial the permission callback shows the settings message and navigates
                    // back on the main thread, and AddEvent below is not called.
                    var permissionSource = new TaskCompletionSource<bool>();
                    _calendarService.CheckForPermission(isGranted =>
                    {
                        if (!isGranted)
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, "Need to enable access to Calendar Application in Settings Menu", Constants.COMMON_OK);
                                NavigateToPreviousPage();
                            });
                        permissionSource.TrySetResult(isGranted);
                    });

                    if (!await permissionSource.Task)
                        return;

                    // Creates a device calendar entry titled with the transaction name, from slot
                    // start to slot end. Its completion callback ignores the outcome, so the
                    // success message does not depend on it.
                    _calendarService.AddEvent(tempAppointmentStart, tempAppointmentEnd, TransactionDisplay, string.Empty, string.Empty, success => { });

                    IsBusy = false;

                    // NavigateToPreviousPage is async void, so navigation starts and the success
                    // alert is shown without waiting for it to finish.
                    NavigateToPreviousPage();
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, "You have successfully booked an appointment.", Constants.COMMON_OK);
                }
                else
                {
                    if (_officeDisplay == Constants.SELECT_OFFICE)
                    {
                        lblOfficeError = "Please select an Office.";
                        IslblOfficeErrorVisible = true;
                        return;
                    }
                    if (_transactionDisplay == Constants.SELECT_TRANSACTION)
                    {
                        lblTransactionError = "Please select a Transaction";
                        IslblTransactionErrorVisible = true;
                        return;
                    }
                    lblOfficeError = string.Empty;
                    lblTransactionError = string.Empty;
                    lblPersonError = string.Empty;
                    lblTimeError = string.Empty;
                    IslblOfficeErrorVisible = false;
                    IslblTransactionErrorVisible = false;
                    IslblPersonErrorVisible = false;
                    IslblTimeErrorVisible = false;
                    IsBusy = true;
                    var result = await _calendarAppointmentManager.AddAppointment(new CalendarAppointmentCreationEntity
                    {
                        AppointmentTransactionID = SelectedCalendarTransactionList.AppointmentTransactionID,
                        UserID = UserID,
                        OfficeID = SelectedCalendarCountry.OfficeID,
                        TxnMode = Convert.ToInt32(TransactionModeIdDisplay),
                    });
                    if (result.Message == Constants.APPOINTMENT_ALRADY_EXIST)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, Constants.APPOINTMENT_ALRADY_EXIST, Constants.COMMON_OK);
                        return;
                    }
                    // Same permission bridge as the full path. On denial the main-thread callback
                    // clears busy, shows the settings message and navigates back, and this method
                    // returns.
                    var permissionSource = new TaskCompletionSource<bool>();
                    _calendarService.CheckForPermission(isGranted =>
                    {
                        if (!isGranted)
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, "Need to enable access to Calendar Application in Settings Menu", Constants.COMMON_OK);
                                NavigateToPreviousPage();
                            });
                        permissionSource.TrySetResult(isGranted);
                    });

                    if (!await permissionSource.Task)
                        return;
                    IsBusy = false;

                    NavigateToPreviousPage();
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, "You have successfully booked an appointment.", Constants.COMMON_OK);
                }
            }

        }

        /// <summary>
        /// Asks for confirmation with labels from the message helper. A true result leaves the page
        /// with the same parameter keys OnNavigatedTo reads; otherwise the page stays.
        /// </summary>
        private async void ExecuteBackCommand()
        {
            if (await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_002"), MessageHelperService.GetMessage(ScreenLabelKeys.VALUE_HELPER_LABEL_001), MessageHelperService.GetMessage(ScreenLabelKeys.VALUE_HELPER_LABEL_002)))
            {
                NavigationParameters navigationParams = new NavigationParameters();
                navigationParams.Add("DisplayedName", DisplayName);
                navigationParams.Add("ProfilePicture", ProfileImage);
                navigationParams.Add("CountryCode", CountryCode);
                navigationParams.Add("SeafarerID", UserID);
                navigationParams.Add("UserName", UserNameLocal);
                navigationParams.Add("FirstName", FirstName);
                navigationParams.Add("LastName", LastName);
                navigationParams.Add("DisplayID", DisplayID);
                await NavigationService.GoBackAsync(navigationParams);
            }
        }

        /// <summary>
        /// Leaves without confirmation, carrying the same user-context keys as the back command.
        /// Being async void, callers cannot await it.
        /// </summary>
        private async void NavigateToPreviousPage()
        {

            NavigationParameters navigationParams = new NavigationParameters();
            navigationParams.Add("DisplayedName", DisplayName);
            navigationParams.Add("ProfilePicture", ProfileImage);
            navigationParams.Add("CountryCode", CountryCode);
            navigationParams.Add("SeafarerID", UserID);
            navigationParams.Add("UserName", UserNameLocal);
            navigationParams.Add("FirstName", FirstName);
            navigationParams.Add("LastName", LastName);
            navigationParams.Add("DisplayID", DisplayID);
            await NavigationService.GoBackAsync(navigationParams);

        }

        /// <summary>
        /// Fetches the reminders for AppointmentOfficeTransactionID. For FaceToFaceEmail and Remote
        /// it shows the Reminders text of the first entry whose TxnMode matches the selected mode.
        /// For any other mode, or when nothing matches, ReminderDisplay becomes empty.
        /// </summary>
        private async void LoadReminders()
        {
            Reminders = new ObservableCollection<CalendarAppointmentReminderEntity>();
            Reminders = await _calendarAppointmentManager.RetrieveReminders(AppointmentOfficeTransactionID);

            var defaultVal = string.Empty;
            if (Convert.ToInt32(TransactionModeIdDisplay) == Convert.ToInt32(Common.Common.AppointmentDetails.AppointmentTxnMode.FaceToFaceEmail) || Convert.ToInt32(TransactionModeIdDisplay) == Convert.ToInt32(Common.Common.AppointmentDetails.AppointmentTxnMode.Remote))
            {
                // FirstOrDefault with ?. and ?? turns "no matching reminder" into an empty string.
                defaultVal = Reminders.Where(a => a.TxnMode == AppointmentTransactionModeID).FirstOrDefault()?.Reminders ?? string.Empty;
            }

            ReminderDisplay = defaultVal;
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Every popup return re-enters here. The keys are checked independently, so a single call
        /// may handle an office, a transaction and a person in that order, each stage resetting the
        /// ones after it.
        /// </summary>
        public async override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            var navigationMode = (NavigationMode)parameters["__NavigationMode"];
            // Context values are assigned only when their key is present, so values from an
            // earlier visit stay when a popup returns without them.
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
            if (parameters.ContainsKey("UserName"))
                Username = (string)parameters["UserName"];
            if (parameters.ContainsKey("DisplayID"))
                DisplayID = (string)parameters["DisplayID"];

            if (parameters.ContainsKey("SelectedCountry"))
            {
                try
                {
                    
                    //Transaction
                    SelectedCalendarCountry = parameters["SelectedCountry"] as Result;
                    if (SelectedCalendarCountry != null)
                    {
                        // The transactions, persons and times belong to the previous office, so
                        // their displays go back to placeholders before the new office name is
                        // shown.
                        OfficeDisplay = Constants.SELECT_OFFICE;
                        TransactionDisplay = Constants.SELECT_TRANSACTION;
                        PersonDisplay = Constants.SELECT_PERSON;
                        TimeDisplay = Constants.SELECT_TIME;
                        OfficeDisplay = SelectedCalendarCountry.Location;
                        IsBusy = true;
                        // A failure here shows the alert in the catch. The person and time lists
                        // are emptied only after the transaction fetch succeeds.
                        CalendarTransaction = await _calendarAppointmentManager.RetrieveTransactions(SelectedCalendarCountry.OfficeID);
                        CalendarTransactionList = new ObservableCollection<CalendarTransactionListEntity>();
                        CalendarPerson = new ObservableCollection<CalendarPersonEntity>();
                        CalendarTimeList = new ObservableCollection<CalendarTimeEntity>();
                    }
                    else
                    {
                        OfficeDisplay = Constants.SELECT_OFFICE;
                    }
                    // Clears busy for both the found and the missing-office cases.
                    IsBusy = false;
                 
                }
                catch (Exception)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, "Unable to retrieve transactions for the selected office.", Constants.COMMON_OK);
                }
            }
            else
            {
                //Offices
                CalendarCountry = await _calendarAppointmentManager.RetrieveCountries();
            }

            if (parameters.ContainsKey("SelectedTransaction"))
            {
                //Person
                SelectedCalendarTransactionList = parameters["SelectedTransaction"] as CalendarTransactionEntity;
                if (SelectedCalendarTransactionList != null)
                {
                    TransactionDisplay = Constants.SELECT_TRANSACTION;
                    PersonDisplay = Constants.SELECT_PERSON;
                    TimeDisplay = Constants.SELECT_TIME;
                    // Resets the person and time displays before showing the new transaction name,
                    // since both depend on it.
                    TransactionDisplay = SelectedCalendarTransactionList.Name;
                    IsBusy = true;
                    // The lead time and office-transaction ID are stored before any lookup,
                    // because the mode, reminder and time-slot logic all read them.
                    LeadtimeDisplay = SelectedCalendarTransactionList.LeadTimeInHours.ToString();
                    AppointmentOfficeTransactionID = SelectedCalendarTransactionList.AppointmentOfficeTransactionID;
                    CalendarPerson = new ObservableCollection<CalendarPersonEntity>();
                    CalendarTimeList = new ObservableCollection<CalendarTimeEntity>();
                    // Contacts are keyed by the company ID from CalendarCountry and by the chosen
                    // transaction's ID.
                    CalendarPerson = await _calendarAppointmentManager.RetrieveContactPerson(CalendarCountry.activeSeafarers.GeneralCompanyId, SelectedCalendarTransactionList.AppointmentTransactionID);
                    IsBusy = false;
                    var txnModeList = await _calendarAppointmentManager.RetrieveTransactionModes(AppointmentOfficeTransactionID);

                    ObservableCollection<CalendarAppointmentTransactionModeEntity> transactionModes = txnModeList;
                    // Copies only the mode ID and description into a new collection, which becomes
                    // the picker's source.
                    var tempTxnModeList = new SmartObservableCollection<CalendarAppointmentTransactionModeEntity>();

                    foreach (var txnMode in transactionModes)
                    {
                        CalendarAppointmentTransactionModeEntity tempAppointmentTransactionModeEntity = new CalendarAppointmentTransactionModeEntity();
                        tempAppointmentTransactionModeEntity.AppointmentTransactionModeID = txnMode.AppointmentTransactionModeID;
                        tempAppointmentTransactionModeEntity.Description = txnMode.Description;
                        tempTxnModeList.Add(tempAppointmentTransactionModeEntity);
                    }
                    TxnModeList = tempTxnModeList;

                    // With a single mode the user has nothing to choose, so it is selected
                    // automatically and shown read-only. Assigning SelectedTxnMode runs its
                    // setter, which sets the visibility flags and loads reminders. With several
                    // modes, that setter runs when the user picks one.
                    if (TxnModeList.Count == 1)
                    {
                        CalendarAppointmentTransactionModeEntity calendarAppointmentTransactionModeEntity = new CalendarAppointmentTransactionModeEntity();
                        calendarAppointmentTransactionModeEntity.AppointmentOfficeTransactionID = this.TxnModeList[0].AppointmentOfficeTransactionID;
                        calendarAppointmentTransactionModeEntity.AppointmentTransactionModeID = this.TxnModeList[0].AppointmentTransactionModeID;
                        calendarAppointmentTransactionModeEntity.Description = this.TxnModeList[0].Description;
                        TransactionModeReadOnlyDisplay = this.TxnModeList[0].Description;
                        IsTxnModeReadOnlyVisible = true;
                        IsTxnModeVisible = false;
                        SelectedTxnMode = calendarAppointmentTransactionModeEntity;
                    }
                    else
                    {
                        IsTxnModeReadOnlyVisible = false;
                        IsTxnModeVisible = true;
                    }


                }
                else
                {
                    TransactionDisplay = Constants.SELECT_TRANSACTION;
                }
            }
            if (parameters.ContainsKey("SelectedPerson"))
            {
                //Time
                SelectedCalendarPerson = parameters["SelectedPerson"] as CalendarPersonEntity;
                if (SelectedCalendarPerson != null)
                {
                    // Placeholders first, then the chosen name. A new person clears any previously
                    // picked time.
                    PersonDisplay = Constants.SELECT_PERSON;
                    TimeDisplay = Constants.SELECT_TIME;
                    PersonDisplay = SelectedCalendarPerson.FullName;

                    var firstSlotStartTime = new TimeSpan(12, 0, 0);
                    // Slots stop at a fixed 18:00, whatever the office.
                    var lastSlotEndTime = new TimeSpan(18, 0, 0);

                    TimeSpan firstSlotEndTime = new TimeSpan();
                    TimeSpan slotEndTime = new TimeSpan();
                    var interval = SelectedCalendarTransactionList.TimeIntervalInMinutes;
                    // If OfficeStartTime cannot be parsed, TryParse leaves the value at zero and
                    // the slots start at midnight.
                    TimeSpan.TryParse(SelectedCalendarCountry.OfficeStartTime, out firstSlotEndTime);
                    slotEndTime = firstSlotEndTime.Add(new TimeSpan(0, interval, 0));

                    CalendarTimeList = new ObservableCollection<CalendarTimeEntity>();
                    // The first slot is always added, even if it would run past 18:00.
                    CalendarTimeList.Add(new CalendarTimeEntity
                    {
                        AppointmentTime = $"{FormatTime(firstSlotEndTime)} - {FormatTime(slotEndTime)}"
                    });

                    firstSlotEndTime = slotEndTime;

                    // Example with start 08:00 and a 30-minute interval: the slots run
                    // 08:00–08:30, 08:30–09:00, up to 17:30–18:00, then 18:30 breaks the loop.
                    // With 45 minutes the last slot is 17:00–17:45, because 17:45–18:30 would pass
                    // 18:00; a partial slot is never listed.
                    for (var slotStartTime = firstSlotEndTime; slotStartTime < lastSlotEndTime; slotStartTime = slotEndTime)
                    {
                        // This reassigns the value the loop update already set, so each slot
                        // starts where the one before it ended.
                        slotStartTime = slotEndTime;
                        slotEndTime = slotEndTime.Add(new TimeSpan(0, interval, 0));
                        if (slotEndTime <= lastSlotEndTime)
                            CalendarTimeList.Add(new CalendarTimeEntity
                            {
                                AppointmentTime = $"{FormatTime(slotStartTime)} - {FormatTime(slotEndTime)}"
                            });
                        else
                            break;

                    }

                }
                else
                {
                    PersonDisplay = Constants.SELECT_PERSON;
                }
            }
        }

        /// <summary>
        /// Output is 12-hour "hh:mm tt", e.g. 13:30 becomes "01:30 PM", or 24-hour "HH:mm" when the
        /// current culture has no AM/PM designators. Slot strings are split on
        /// '-', so this text must never contain that character, and it must parse back with
        /// DateTime.Parse.
        /// </summary>
        private string FormatTime(TimeSpan tempTime)
        {
            // Today's date is used only as an anchor for DateTime formatting; the date part never
            // appears in the output.
            DateTime tempDate = DateTime.Today.Add(tempTime);
            DateTimeFormatInfo dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
            string sendDateTime = (string.IsNullOrEmpty(dateTimeFormat.AMDesignator) || string.IsNullOrEmpty(dateTimeFormat.PMDesignator)) ? tempDate.ToString("HH:mm") : tempDate.ToString("hh:mm tt");

            return sendDateTime;
        }

        /// <summary>
        /// All parameter handling happens in OnNavigatedTo; this override only defers to the base.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }
    }
}
