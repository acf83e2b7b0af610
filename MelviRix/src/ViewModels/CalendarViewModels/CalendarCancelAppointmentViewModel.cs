/*
 * Backs a page for cancelling a pending calendar appointment. On arrival it either takes an
 * appointment passed in by the previous page and fills the display strings from it, or fetches the
 * user's pending appointments and shows those dated today. Changing the chosen date checks the
 * date and refilters that list from a kept full copy. Save checks its inputs, sends a status
 * update with the comment, asks for device calendar permission, removes the matching device
 * calendar event, confirms, and goes back. Going back always passes the same identity values that
 * arrived in the navigation parameters.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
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
using MelviRix.Managers.Document;
using MelviRix.Managers.Notification;
using MelviRix.Managers.SeafarerSeaService;
using MelviRix.PushNotification.Services;
using Plugin.Media.Abstractions;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using IPageDialogService = Prism.Services.IPageDialogService;

namespace MelviRix.ViewModels.CalendarViewModels
{
    public class CalendarCancelAppointmentViewModel : BaseViewModel
    {
        #region Service Injections
        private ISeafarerSeaServiceManager _seafarerSeaServiceManager;
        private readonly ICalendarService _calendarService;
        private IDocumentManager _documentManager;
        private readonly ICalendarAppointmentManager _calendarAppointmentManager;
        #endregion
        /// <summary>
        /// Gets the same "UserName" navigation value as UserNameLocal; both are set in
        /// OnNavigatedTo.
        /// </summary>
        private string Username = string.Empty;

        private string _comment;

        public string Comment
        {
            get { return _comment; }
            set
            {
                SetProperty(ref _comment, value);
            }
        }
        private string tempTransaction = string.Empty;

       
        #region Properties
        private bool _islblCommentErrorVisible;
        /// <summary>
        /// Together with lblCommentError, drives the comment error label; ExecuteSaveCommand sets
        /// both when Comment is null or empty.
        /// </summary>
        public bool IslblCommentErrorVisible
        {
            get
            {
                return _islblCommentErrorVisible;
            }
            set
            {
                SetProperty(ref _islblCommentErrorVisible, value);
            }
        }
        private string _lblCommentError;
        public string lblCommentError
        {
            get
            {
                return _lblCommentError;
            }
            set
            {
                SetProperty(ref _lblCommentError, value);
            }
        }
        private string _lblDateError;
        public string lblDateError
        {
            get
            {
                return _lblDateError;
            }
            set
            {
                SetProperty(ref _lblDateError, value);
            }
        }

        private bool _islblDateErrorVisible;
        /// <summary>
        /// Set by the SelectedAppointmentUser date setter; ExecuteSaveCommand returns early, with
        /// no new message, while this is true.
        /// </summary>
        public bool IslblDateErrorVisible
        {
            get
            {
                return _islblDateErrorVisible;
            }
            set
            {
                SetProperty(ref _islblDateErrorVisible, value);
            }
        }

        private string _lblAppointmentError;
        public string lblAppointmentError
        {
            get
            {
                return _lblAppointmentError;
            }
            set
            {
                SetProperty(ref _lblAppointmentError, value);
            }
        }
        private bool _islblAppointmentErrorVisible;
        public bool IslblAppointmentErrorVisible
        {
            get
            {
                return _islblAppointmentErrorVisible;
            }
            set
            {
                SetProperty(ref _islblAppointmentErrorVisible, value);
            }
        }


        private ObservableCollection<CalendarAppointmentUserEntity> _appointmentUser;
        public ObservableCollection<CalendarAppointmentUserEntity> AppointmentUser
        {
            get
            {
                return _appointmentUser;
            }
            set
            {
                SetProperty(ref _appointmentUser, value);
            }
        }

        /// <summary>
        /// Full list returned by RetrieveAppointmentsPerUser, kept unfiltered so each date change
        /// can rebuild AppointmentUser from it rather than from an already filtered list.
        /// </summary>
        private ObservableCollection<CalendarAppointmentUserEntity> _tempAppointmentUser;
        public ObservableCollection<CalendarAppointmentUserEntity> TempAppointmentUser
        {
            get
            {
                return _tempAppointmentUser;
            }
            set
            {
                SetProperty(ref _tempAppointmentUser, value);
            }
        }
        /// <summary>
        /// This placeholder text also acts as the "nothing chosen" marker: the setter below and
        /// ExecuteSaveCommand compare against the same literal, so all copies must match exactly.
        /// </summary>
        private string _appointmentCancelDisplay = "Select Appointment to Cancel";
        public string AppointmentCancelDisplay
        {
            get { return _appointmentCancelDisplay; }
            set
            {
                SetProperty(ref _appointmentCancelDisplay, value);
                // The error is cleared only when a real appointment name is assigned; resetting to
                // the placeholder leaves any shown error in place.
                if (_appointmentCancelDisplay != "Select Appointment to Cancel")
                {
                    lblAppointmentError = string.Empty;
                    IslblAppointmentErrorVisible = false;
                }
            }
        }

        private ObservableCollection<CalendarTransactionEntity> _calendarTransaction;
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

        /// <summary>
        /// Only updated when a valid date (weekday, today or later) is picked, so it holds the last
        /// accepted date.
        /// </summary>
        private DateTime _selectedTempAppointmentDate = DateTime.Now;
        public DateTime SelectedTempAppointmentDate
        {
            get
            {
                return _selectedTempAppointmentDate;
            }
            set
            {
                SetProperty(ref _selectedTempAppointmentDate, value);
            }
        }

        private DateTime _selectedAppointmentDate = DateTime.Now;
        public DateTime SelectedAppointmentDate
        {
            get { return _selectedAppointmentDate; }
            set
            {
                // The guard skips all validation and resets when the picker assigns the value
                // already held, so re-binding the same date does not clear the chosen appointment.
                if (_selectedAppointmentDate != value)
                {
                    var oldValue = _selectedAppointmentDate;
                    SetProperty(ref _selectedAppointmentDate, value);
                    IsBusy = true;
                    // Weekend check runs first, so a past Saturday shows the weekday message, not
                    // the past-date message.
                    if (_selectedAppointmentDate.DayOfWeek == DayOfWeek.Saturday || _selectedAppointmentDate.DayOfWeek == DayOfWeek.Sunday)
                    {
                        IsBusy = false;
                        lblDateError = "Please select weekdays only.";
                        IslblDateErrorVisible = true;
                        // Day name is the first three letters of the DayOfWeek enum name, e.g.
                        // Wednesday gives "Wed" in any culture, while the month name, two-digit
                        // day and four-digit year follow the current culture's formatting.
                        AppointmentDisplay = string.Format("{0}, {1} {2}, {3}", _selectedAppointmentDate.DayOfWeek.ToString().Substring(0, 3), _selectedAppointmentDate.ToString("MMMM"), _selectedAppointmentDate.ToString("dd"), _selectedAppointmentDate.ToString("yyyy"));

                    }
                    else if (_selectedAppointmentDate.Date < DateTime.Now.Date)
                    {
                        IsBusy = false;
                        lblDateError = "Please select current and later date.";
                        IslblDateErrorVisible = true;
                        AppointmentDisplay = string.Format("{0}, {1} {2}, {3}", _selectedAppointmentDate.DayOfWeek.ToString().Substring(0, 3), _selectedAppointmentDate.ToString("MMMM"), _selectedAppointmentDate.ToString("dd"), _selectedAppointmentDate.ToString("yyyy"));
                    }
                    else
                    {
                        IsBusy = false;
                        lblDateError = string.Empty;

                        IslblDateErrorVisible = false;
                        AppointmentDisplay = string.Format("{0}, {1} {2}, {3}", _selectedAppointmentDate.DayOfWeek.ToString().Substring(0, 3), _selectedAppointmentDate.ToString("MMMM"), _selectedAppointmentDate.ToString("dd"), _selectedAppointmentDate.ToString("yyyy"));
                        // Only a valid date reaches this copy into SelectedTempAppointmentDate.
                        SelectedTempAppointmentDate = _selectedAppointmentDate;
                        IsBusy = false;
                    }

                    // AppointmentUser is only non-null after the fetch in OnNavigatedTo, which
                    // also fills TempAppointmentUser. The filter matches whole DateTime values, so
                    // an entry only shows when its Date has no time part.
                    if (AppointmentUser != null)
                    {
                        var data = TempAppointmentUser.Where(x => x.Date == _selectedAppointmentDate.Date);
                        AppointmentUser = new ObservableCollection<CalendarAppointmentUserEntity>(data);
                        IsBusy = false;
                    }
                    // Any date change, valid or not, clears the chosen appointment, office and
                    // person, so Save then asks for an appointment again.
                    AppointmentCancelDisplay = "Select Appointment to Cancel";
                    OfficeDisplay = "";
                    PersonDisplay = "";
                    IsBusy = false;
                }

            }
        }
        private string _appointmentDisplay = "";
        public string AppointmentDisplay
        {
            get
            {
                return _appointmentDisplay;
            }
            set
            {
                SetProperty(ref _appointmentDisplay, value);
            }
        }


        private CalendarCountryEntity _calendarCountry;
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


        private CalendarAppointmentUserEntity _selectedAppointmentUser;
        public CalendarAppointmentUserEntity SelectedAppointmentUser
        {
            get
            {
                return _selectedAppointmentUser;
            }
            set
            {
                SetProperty(ref _selectedAppointmentUser, value);
            }
        }

        private string _officeDisplay = "";
        public string OfficeDisplay
        {
            get
            {
                return _officeDisplay;
            }
            set
            {
                SetProperty(ref _officeDisplay, value);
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
        public CalendarTransactionEntity SelectedCalendarTransactionList
        {
            get
            {
                return _selectedCalendarTransactionList;
            }
            set
            {
                SetProperty(ref _selectedCalendarTransactionList, value);
            }
        }

        private string _transactionDisplay = "";
        public string TransactionDisplay
        {
            get
            {
                return _transactionDisplay;
            }
            set
            {
                SetProperty(ref _transactionDisplay, value);
            }
        }

        private ObservableCollection<CalendarPersonEntity> _calendarPerson;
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
            get
            {
                return _selectedCalendarPerson;
            }
            set
            {
                SetProperty(ref _selectedCalendarPerson, value);
            }
        }

        private string _personDisplay = "";
        public string PersonDisplay
        {
            get
            {
                return _personDisplay;
            }
            set
            {
                SetProperty(ref _personDisplay, value);
            }
        }

        private ObservableCollection<CalendarTimeEntity> _calendarTimeList;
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

        private CalendarTimeEntity _selectedCalendarTime;
        /// <summary>
        /// Keeps TimeDisplay in step with the selection; a null selection empties the text.
        /// </summary>
        public CalendarTimeEntity SelectedCalendarTime
        {
            get
            {
                return _selectedCalendarTime;
            }
            set
            {
                SetProperty(ref _selectedCalendarTime, value);
                if (SelectedCalendarTime != null)
                    TimeDisplay = SelectedCalendarTime.AppointmentTime;
                else
                    TimeDisplay = "";
            }
        }

        private string _timeDisplay = "";
        public string TimeDisplay
        {
            get
            {
                return _timeDisplay;
            }
            set
            {
                SetProperty(ref _timeDisplay, value);
            }
        }

        public string CalendarIcon => "\uf2c2";

        private bool _isScheduleTypeVisible;
        public bool IsScheduleTypeVisible
        {
            get
            {
                return _isScheduleTypeVisible;
            }
            set { SetProperty(ref _isScheduleTypeVisible, value); }
        }

        public string TemplateTitle => "CANCEL APPOINTMENT";
        private string _firstName;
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
            get { return _lastName; }
            set
            {
                SetProperty(ref _lastName, value);
            }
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
        private string _userNameLocal;
        public string UserNameLocal
        {
            get { return _userNameLocal; }
            set { SetProperty(ref _userNameLocal, value); }
        }

        #endregion
        #region Commands
        private DelegateCommand _backCommand;
        /// <summary>
        /// Each command is created on first read and cached, so bindings always get the same
        /// instance.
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
        /// Passes the current collection reference under a string key; the popup name and key are
        /// matched by string, so renaming either breaks the link.
        /// </summary>
        private async void ExecuteTransactionPopUpCommand()
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("CalendarTransaction", CalendarTransaction);
            await NavigationService.PushPopupPageAsync("CalendarTransactionPopUp", parameters, false);
        }

        private async void ExecutePersonPopUpCommand()
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("CalendarPerson", CalendarPerson);
            await NavigationService.PushPopupPageAsync("CalendarPersonPopUp", parameters, false);
        }

        /// <summary>
        /// Sends the date-filtered AppointmentUser list, not TempAppointmentUser, so the popup only
        /// offers appointments on the chosen date.
        /// </summary>
        private async void ExecutePopUpCommand()
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("AppointmentUser", AppointmentUser);

            await NavigationService.PushPopupPageAsync("CalendarAppointmentPopUp", parameters, false);
        }

        /// <summary>
        /// Checks run in a fixed order (appointment chosen, date error, comment), and each failure
        /// returns before any server or device call. Being async void, it returns to the command at
        /// its first await and the rest runs afterwards.
        /// </summary>
        async void ExecuteSaveCommand()
        {
            if (AppointmentCancelDisplay == "Select Appointment to Cancel")
            {

                lblAppointmentError = "Please select an Appointment to Cancel.";
                IslblAppointmentErrorVisible = true;
                return;
            }

            // No message is set here because the date setter has already shown its own error text.
            if (IslblDateErrorVisible)
                return;

            if (string.IsNullOrEmpty(Comment))
            {
                lblCommentError = "Please provide a comment.";
                IslblCommentErrorVisible = true;
                return;
            }


            // The comment error flag is not reset here, so an earlier comment error label stays
            // visible through the save.
            lblDateError = string.Empty;
            lblAppointmentError = string.Empty;
            IslblDateErrorVisible = false;
            IslblAppointmentErrorVisible = false;
            IsBusy = true;

            // Reads AppointmentID from SelectedAppointmentUser, so one must have been set, which
            // OnNavigatedTo does when the previous page passes "SelectedAppointmentUser". This
            // server update runs before the permission check, so a refused permission still leaves
            // the update sent and only skips the device event removal.
            await _calendarAppointmentManager.UpdateAppointmentStatus(new CalendarAppointmentStatusEntity
            {
                AppointmentID = SelectedAppointmentUser.AppointmentID,
                AppointmentStatusID = 1,
                Comment = Comment
            });

            // The TaskCompletionSource turns the callback-based permission check into something
            // this method can await; TrySetResult keeps a second callback call from throwing.
            var permissionSource = new TaskCompletionSource<bool>();
            _calendarService.CheckForPermission((result) =>
            {
                if (!result)
                {
                    // On refusal the alert and the navigation back are queued on the UI thread;
                    // the return inside this lambda only leaves the lambda, while the await below
                    // stops the save.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, $"Need to enable access to Calendar Application in Settings Menu", "OK");
                        NavigateToPreviousPage();
                        return;
                    });
                }
                permissionSource.TrySetResult(result);
            });

            if (!await permissionSource.Task)
                return;




            try
            {
                // Event times are built from the appointment's Date plus its start and end
                // offsets. For example a midnight Date with StartTime 09:30 and EndTime 10:00
                // gives a search window from 09:29 to 10:00, matched by TransactionName as the
                // title.
                DateTime StartDateTime = new DateTime();
                DateTime EndDateTime = new DateTime();

                DateTime StartDate = SelectedAppointmentUser.Date;
                StartDateTime = StartDate.Add(SelectedAppointmentUser.StartTime);

                DateTime EndDate = SelectedAppointmentUser.Date;
                EndDateTime = EndDate.Add(SelectedAppointmentUser.EndTime);

                // The start is moved back one minute for both the lookup and the removal, so they
                // search the same window.
                if (_calendarService.EventExists(StartDateTime.AddMinutes(-1), EndDateTime, SelectedAppointmentUser.TransactionName))
                {
                    _calendarService.RemoveEvent(StartDateTime.AddMinutes(-1), EndDateTime, SelectedAppointmentUser.TransactionName);
                }
            }
            catch (Exception)
            {
                IsBusy = false;
            }

            IsBusy = false;
            await PageDialogService.DisplayAlertAsync("", "You have successfully cancelled an appointment.", "OK");
            NavigateToPreviousPage();
        }

        /// <summary>
        /// Asks for confirmation using texts looked up by message key; only an accepted dialog
        /// leads to navigation back, with the same identity keys as NavigateToPreviousPage.
        /// </summary>
        async void ExecuteBackCommand()
        {

            var result = await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_002"), MessageHelperService.GetMessage("VALUE_HELPER_LABEL_001"), MessageHelperService.GetMessage("VALUE_HELPER_LABEL_002"));

            if (result)
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("DisplayedName", DisplayName);
                parameters.Add("ProfilePicture", ProfileImage);
                parameters.Add("CountryCode", CountryCode);
                parameters.Add("SeafarerID", UserID);
                parameters.Add("UserName", UserNameLocal);
                parameters.Add("FirstName", FirstName);
                parameters.Add("LastName", LastName);


                await NavigationService.GoBackAsync(parameters);
            }
        }

        #endregion


        #region Services Invoker
        /// <summary>
        /// Returns the identity values that OnNavigatedTo read, under the same keys, so the
        /// previous page gets back the user it was showing.
        /// </summary>
        private async void NavigateToPreviousPage()
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("SeafarerID", UserID);
            parameters.Add("UserName", UserNameLocal);
            parameters.Add("FirstName", FirstName);
            parameters.Add("LastName", LastName);

            await NavigationService.GoBackAsync(parameters);
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Hands the shared services to BaseViewModel and keeps the calendar, document, appointment
        /// and sea-service managers for this page.
        /// </summary>
        public CalendarCancelAppointmentViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IPinStorage pinStorage, ISettings settings, ISeafarerSeaServiceManager seafarerSeaServiceManager, INetworkConnectivity networkConnectivity, IPageTimeoutService pageTimeoutService, IConversationManager conversationManager, IAnnouncementManager announcementManager, INotificationRegistrationService notificationRegistrationService, ICalendarService calendarService, IDocumentManager documentManager, ICalendarAppointmentManager calendarAppointmentManager, IPicture picture) : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _seafarerSeaServiceManager = seafarerSeaServiceManager;
            _calendarService = calendarService;
            _documentManager = documentManager;
            _calendarAppointmentManager = calendarAppointmentManager;
        }

        /// <summary>
        /// Identity values are copied only when their key is present, so missing keys leave the
        /// earlier values in place. IsBusy stays true until the branch below finishes.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            var navigationType = (NavigationMode)parameters["__NavigationMode"];

            IsBusy = true;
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

            // Same key as at the top, stored a second time into the private Username field.
            if (parameters.ContainsKey("UserName"))
            {
                Username = (string)parameters["UserName"];
            }

            // Two entry paths: an appointment passed in fills the displays directly and leaves the
            // lists null, while no appointment triggers a server fetch.
            if (parameters.ContainsKey("SelectedAppointmentUser"))
            {
                try
                {
                    SelectedAppointmentUser = new CalendarAppointmentUserEntity();
                    // The as cast gives null for a value of another type, and the null check below
                    // then skips filling the displays.
                    SelectedAppointmentUser = parameters["SelectedAppointmentUser"] as CalendarAppointmentUserEntity;

                    if (SelectedAppointmentUser != null)
                    {
                        AppointmentCancelDisplay = SelectedAppointmentUser.TransactionNameDisplay;
                        OfficeDisplay = SelectedAppointmentUser.Location;
                        // Shown as first name, a space, then last name.
                        PersonDisplay = string.Format("{0} {1}", SelectedAppointmentUser.FirstName, SelectedAppointmentUser.LastName);
                        // Same day-name, month, day and year pattern as the
                        // SelectedAppointmentDate setter, built from the appointment's own date.
                        AppointmentDisplay = string.Format("{0}, {1} {2}, {3}", SelectedAppointmentUser.Date.DayOfWeek.ToString().Substring(0, 3), SelectedAppointmentUser.Date.ToString("MMMM"), SelectedAppointmentUser.Date.ToString("dd"), SelectedAppointmentUser.Date.ToString("yyyy"));
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                }
            }
            else
            {

                // Asks for this user's appointments with the Pending status, sent as the enum's
                // integer value in string form, using the UserID read above.
                var result = await _calendarAppointmentManager.RetrieveAppointmentsPerUser(UserID, Convert.ToInt32(AppointmentDetails.AppointStatus.Pending).ToString());

                TempAppointmentUser = result;
                // Starts with today's appointments, matching the default SelectedAppointmentDate
                // of DateTime.Now, though SelectedAppointmentDate itself is not set here.
                var data = TempAppointmentUser.Where(x => x.Date == DateTime.Now.Date);
                AppointmentUser = new ObservableCollection<CalendarAppointmentUserEntity>(data);
            }

            IsBusy = false;
        }

        /// <summary>
        /// Adds the offset to midnight today and formats it on a 12-hour clock with a two-digit
        /// hour, e.g. 13:05 gives "01:05 PM" in an English culture; the AM/PM text follows the
        /// current culture.
        /// </summary>
        private string FormatTime(TimeSpan tempTime)
        {
            DateTime dt = DateTime.Today.Add(tempTime);
            return dt.ToString("hh:mm tt");
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        #endregion
    }
}
