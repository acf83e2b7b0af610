/*
 * Backs a popup that reschedules an appointment. The caller passes user details and appointment
 * settings as navigation parameters, and OnNavigatedTo turns the office start time and slot
 * interval into a list of time slots that end by 18:00. The user then picks a date, a slot and a
 * comment. Setters on SelectedAppointmentDate, SelectedCalendarTime and TimeDisplay validate each
 * choice and keep the error labels in step, while Comment and IslblTimeErrorVisible recolour the
 * submit label. ExecuteSaveCommand checks these states again, splits the chosen slot text back
 * into start and end times, and sends a Reschedule status update through the calendar appointment
 * manager; the response decides whether the popup goes back, logs out, reports a conflict or
 * returns to the details page.
 */
using MelviRix.Entities;
using MelviRix.Managers;
using MelviRix.Managers.CalendarAppointment;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Document;
using MelviRix.Managers.Notification;
using MelviRix.Managers.SeafarerSeaService;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using MelviRix.Helpers;
using Prism.Services;
using Plugin.Media;
using Plugin.Media.Abstractions;
using MelviRix.Entities.CommonEntities.CalendarAppointment;
using MelviRix.PushNotification.Services;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Common;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.FileServices;
using MelviRix.Common.Network;
using MelviRix.Common.Settings;
using System.Globalization;

namespace MelviRix.ViewModels.PopUpViewModels
{
    public class AppointmentReschedulePopUpViewModel : BaseViewModel
    {

        #region Property Declaration
        /// <summary>
        /// Zero duration, used as the initial OfficeStartTime, so without an OfficeStartTime
        /// parameter the slot list starts at 12:00 AM.
        /// </summary>
        static TimeSpan defaultTime = new TimeSpan(0,0,0);
        string _DisplayID;
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value, nameof(DisplayID)); }
        }

        string _firstName;
        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value, nameof(FirstName)); }
        }

        string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value, nameof(LastName)); }
        }

        string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value, nameof(DisplayName)); }
        }

        string _userID;
        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value, nameof(UserID)); }
        }

        string _profileImage;
        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value, nameof(ProfileImage)); }
        }

        string _countryCode;
        public string CountryCode
        {
            get { return _countryCode; }
            set { SetProperty(ref _countryCode, value, nameof(CountryCode)); }
        }

        string _userNameLocal;
        public string UserNameLocal
        {
            get { return _userNameLocal; }
            set { SetProperty(ref _userNameLocal, value, nameof(UserNameLocal)); }
        }

        string _appointmentID;
        public string AppointmentID
        {
            get { return _appointmentID; }
            set { SetProperty(ref _appointmentID, value, nameof(AppointmentID)); }
        }

        int _timeIntervalInMinutes;
        public int TimeIntervalInMinutes
        {
            get { return _timeIntervalInMinutes; }
            set { SetProperty(ref _timeIntervalInMinutes, value, nameof(TimeIntervalInMinutes)); }
        }

        int _appointmentTransactionModeID;
        public int AppointmentTransactionModeID
        {
            get { return _appointmentTransactionModeID; }
            set { SetProperty(ref _appointmentTransactionModeID, value, nameof(AppointmentTransactionModeID)); }
        }
        TimeSpan? _officeStartTime = defaultTime;
        public TimeSpan? OfficeStartTime
        {
            get { return _officeStartTime; }
            set { SetProperty(ref _officeStartTime, value, nameof(OfficeStartTime)); }
        }

        /// <summary>
        /// Lead time in hours, held as text; SelectedCalendarTime converts it with Convert.ToInt32,
        /// where a null string gives 0 hours.
        /// </summary>
        string _leadtimeDisplay;
        public string LeadtimeDisplay
        {
            get { return _leadtimeDisplay; }
            set { SetProperty(ref _leadtimeDisplay, value, nameof(LeadtimeDisplay)); }
        }

        /// <summary>
        /// Grey means the comment is empty or a time error shows, and blue means saving can go
        /// ahead. It starts grey because the comment starts empty.
        /// </summary>
        Color _lblBtnSubmitColor = Color.FromHex("#B7B7B7");
        public Color lblBtnSubmitColor
        {
            get { return _lblBtnSubmitColor; }
            set { SetProperty(ref _lblBtnSubmitColor, value, nameof(lblBtnSubmitColor)); }
        }

        string _comment;
        public string Comment
        {
            get { return _comment; }
            // Recomputes the submit colour with the same rule as CanExecuteSaveCommand. Date
            // errors are not part of this rule, so ExecuteSaveCommand checks IslblDateErrorVisible
            // on its own.
            set
            {
                SetProperty(ref _comment, value, nameof(Comment));
                if (string.IsNullOrWhiteSpace(Comment) || IslblTimeErrorVisible)
                {
                    lblBtnSubmitColor = Color.FromHex("#B7B7B7");
                }
                else
                {
                    lblBtnSubmitColor = Color.FromHex("#0076FF");
                }
            }            
        }

        bool _isTimeVisible = true;
        public bool IsTimeVisible
        {
            get { return _isTimeVisible; }
            set { SetProperty(ref _isTimeVisible, value, nameof(IsTimeVisible)); }
        }

        bool _isDateVisible = true;
        public bool IsDateVisible
        {
            get { return _isDateVisible; }
            set { SetProperty(ref _isDateVisible, value, nameof(IsDateVisible)); }
        }
        
        string _lblTimeError;
        public string lblTimeError
        {
            get { return _lblTimeError; }
            set { SetProperty(ref _lblTimeError, value, nameof(lblTimeError)); }
        }

        bool _islblTimeErrorVisible;
        public bool IslblTimeErrorVisible
        {
            get { return _islblTimeErrorVisible; }
            // Repeats the colour rule from Comment so that a change to either input keeps the
            // label in step.
            set
            {
                SetProperty(ref _islblTimeErrorVisible, value, nameof(IslblTimeErrorVisible));
                if (string.IsNullOrWhiteSpace(Comment) || IslblTimeErrorVisible)
                {
                    lblBtnSubmitColor = Color.FromHex("#B7B7B7");
                }
                else
                {
                    lblBtnSubmitColor = Color.FromHex("#0076FF");
                }
            }
        }

        string _lblDateError;
        public string lblDateError
        {
            get { return _lblDateError; }
            set { SetProperty(ref _lblDateError, value, nameof(lblDateError)); }
        }

        bool _islblDateErrorVisible;
        public bool IslblDateErrorVisible
        {
            get { return _islblDateErrorVisible; }
            set { SetProperty(ref _islblDateErrorVisible, value, nameof(IslblDateErrorVisible)); }
        }

        /// <summary>
        /// Mirrors SelectedAppointmentDate after every change, including dates rejected as weekend
        /// or past.
        /// </summary>
        DateTime _selectedTempAppointmentDate = DateTime.Now;
        public DateTime SelectedTempAppointmentDate
        {
            get { return _selectedTempAppointmentDate; }
            set { SetProperty(ref _selectedTempAppointmentDate, value, nameof(SelectedTempAppointmentDate)); }
        }
        DateTime _selectedAppointmentDate = DateTime.Now;
        public DateTime SelectedAppointmentDate
        {
            get { return _selectedAppointmentDate; }
            // Runs only when the date actually changes. Weekend is checked before past, so a past
            // Saturday reports the weekday message. Every branch rewrites AppointmentDisplay as a
            // three-letter day name, full month name, two-digit day and four-digit year.
            set
            {
                if (_selectedAppointmentDate != value)
                {
                    SetProperty(ref _selectedAppointmentDate, value, nameof(SelectedAppointmentDate));
                    if (_selectedAppointmentDate.DayOfWeek == DayOfWeek.Saturday || _selectedAppointmentDate.DayOfWeek == DayOfWeek.Sunday)
                    {
                        lblDateError = "Please select weekdays only.";
                        IslblDateErrorVisible = true;
                        SelectedTempAppointmentDate = _selectedAppointmentDate;
                        AppointmentDisplay = string.Format("{0}, {1} {2}, {3}", _selectedAppointmentDate.DayOfWeek.ToString().Substring(0, 3), _selectedAppointmentDate.ToString("MMMM"),
                                                                                _selectedAppointmentDate.ToString("dd"), _selectedAppointmentDate.ToString("yyyy"));
                        // Returning here skips the slot revalidation that an accepted date
                        // triggers.
                        return;
                    }
                    else if (_selectedAppointmentDate.Date < DateTime.Now.Date)
                    {
                        // Only date parts are compared, so today passes even late in the day, and
                        // the slot check then rejects times that have already gone by.
                        lblDateError = "Please select a later date.";
                        IslblDateErrorVisible = true;
                        SelectedTempAppointmentDate = _selectedAppointmentDate;
                        AppointmentDisplay = string.Format("{0}, {1} {2}, {3}", _selectedAppointmentDate.DayOfWeek.ToString().Substring(0, 3), _selectedAppointmentDate.ToString("MMMM"),
                                                                                _selectedAppointmentDate.ToString("dd"), _selectedAppointmentDate.ToString("yyyy"));
                        return;
                    }
                    else
                    {
                        lblDateError = string.Empty;
                        IslblDateErrorVisible = false;
                        AppointmentDisplay = string.Format("{0}, {1} {2}, {3}", _selectedAppointmentDate.DayOfWeek.ToString().Substring(0, 3), _selectedAppointmentDate.ToString("MMMM"),
                                                                                _selectedAppointmentDate.ToString("dd"), _selectedAppointmentDate.ToString("yyyy"));
                        SelectedTempAppointmentDate = _selectedAppointmentDate;
                        // Assigning the slot to itself reruns its setter, which checks the chosen
                        // time again against the new date and the lead time.
                        if (SelectedCalendarTime != null)
                            SelectedCalendarTime = SelectedCalendarTime;
                    }
                }
            }
        }

        string _appointmentDisplay;
        public string AppointmentDisplay
        {
            get { return _appointmentDisplay; }
            set { SetProperty(ref _appointmentDisplay, value, nameof(AppointmentDisplay)); }
        }

        ObservableCollection<CalendarTimeEntity> _calendarTimeList;
        public ObservableCollection<CalendarTimeEntity> CalendarTimeList
        {
            get { return _calendarTimeList; }
            set { SetProperty(ref _calendarTimeList, value, nameof(CalendarTimeList)); }
        }

        CalendarTimeEntity _selectedCalendarTime;
        public CalendarTimeEntity SelectedCalendarTime
        {
            get { return _selectedCalendarTime; }
            set
            {
                SetProperty(ref _selectedCalendarTime, value, nameof(SelectedCalendarTime));
                if (SelectedCalendarTime != null)
                {
                    // Slot text is built in OnNavigatedTo as 'hh:mm tt - hh:mm tt', so splitting
                    // on '-' gives the start and end parts; that format must stay free of hyphens.
                    string[] time = SelectedCalendarTime.AppointmentTime.Split('-');                    

                    TimeSpan tempStartTime = new TimeSpan();
                    tempStartTime = DateTime.Parse(time[0].Trim(), CultureInfo.InvariantCulture).TimeOfDay;
                    // SelectedAppointmentDate may carry a time of day from DateTime.Now, so only
                    // its date part is combined with the slot start here.
                    var tempAppointmentDate = SelectedAppointmentDate.Date.Add(tempStartTime);
                    // Example: at 10:15 today, the 10:00 AM slot is rejected here, while 10:30 AM
                    // goes on to the lead-time check.
                    if (tempAppointmentDate <= DateTime.Now)
                    {
                        // TimeDisplay is set first because its setter writes the generic 'Please
                        // select a Time' message; the specific message assigned next replaces it.
                        TimeDisplay = "Select Time";
                        lblTimeError = "Please select a later time.";
                        IslblTimeErrorVisible = true;
                        return;
                    }

                    // The lead time applies only to face-to-face appointments, although
                    // LeadtimeDisplay is converted before the mode is compared.
                    if (!IsValidHours(DateTime.Now, tempAppointmentDate, Convert.ToInt32(LeadtimeDisplay)) && AppointmentTransactionModeID == Convert.ToInt32(AppointmentDetails.AppointmentTxnMode.FaceToFace))
                    {
                        TimeDisplay = "Select Time";
                        lblTimeError = "Time is less than lead time.";
                        IslblTimeErrorVisible = true;
                        return;
                    }

                    // An accepted slot puts its text in TimeDisplay, whose setter clears the time
                    // error and so enables saving if a comment exists.
                    TimeDisplay = SelectedCalendarTime.AppointmentTime;
                }
                else
                {
                    TimeDisplay = "Select Time";
                }
            }
        }

        /// <summary>
        /// 'Select Time' is a sentinel: both the TimeDisplay setter and ExecuteSaveCommand treat it
        /// as no slot chosen.
        /// </summary>
        string _timeDisplay = "Select Time";
        public string TimeDisplay
        {
            get { return _timeDisplay; }
            set
            {
                SetProperty(ref _timeDisplay, value, nameof(TimeDisplay));
                // Any other value counts as a valid choice. The sentinel turns the time error on,
                // which greys the submit label.
                if (_timeDisplay != "Select Time")
                {
                    lblTimeError = string.Empty;
                    IslblTimeErrorVisible = false;
                }
                else
                {
                    IslblTimeErrorVisible = true;
                    lblTimeError = "Please select a Time";
                }
            }
        }

        public string CalendarIcon
        {
            get
            {
                return "\uF2C2";
            }
        }

        /// <summary>
        /// Returns true only when appointmentDate is strictly after currentDate plus the lead
        /// hours. With now at 10:00 and a lead of 2, 12:00 fails and 12:30 passes. A lead of 0
        /// still needs a time later than currentDate.
        /// </summary>
        public bool IsValidHours(DateTime currentDate, DateTime appointmentDate, int leadTimeInHours)
        {
            bool isValid = false;
            DateTime leadTimeDate = currentDate.AddHours(leadTimeInHours);

            if (appointmentDate > leadTimeDate)
            {
                isValid = true;
            }

            return isValid;
        }

        #endregion

        #region Constructor
        private ISeafarerSeaServiceManager _seafarerSeaServiceManager;
        private ICalendarService _calendarService;
        private IDocumentManager _documentManager;
        private ICalendarAppointmentManager _calendarAppointmentManager;

        public AppointmentReschedulePopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService,
                                                   INotificationManager notificationManager, IPinStorage pinStorage, ISettings settings, ISeafarerSeaServiceManager seafarerSeaServiceManager, 
                                                   INetworkConnectivity networkConnectivity, IPageTimeoutService pageTimeoutService, IConversationManager conversationManager, 
                                                   IAnnouncementManager announcementManager, INotificationRegistrationService notificationRegistrationService, ICalendarService calendarService, IDocumentManager documentManager, ICalendarAppointmentManager calendarAppointmentManager, IPicture picture) : 
                                base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _seafarerSeaServiceManager = seafarerSeaServiceManager;
            _calendarService = calendarService;
            _documentManager = documentManager;
            _calendarAppointmentManager = calendarAppointmentManager;
        }
        #endregion

        #region Commands
        DelegateCommand _SaveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                // The command is created once and cached. CanExecuteSaveCommand uses the same
                // condition as the submit colour.
                return _SaveCommand ?? (_SaveCommand = new DelegateCommand(ExecuteSaveCommand, CanExecuteSaveCommand));
            }
        }

        bool CanExecuteSaveCommand()
        {
            if (string.IsNullOrWhiteSpace(Comment) || IslblTimeErrorVisible)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Sends the user details back under the same keys that OnNavigatingTo reads, such as
        /// DisplayedName and SeafarerID.
        /// </summary>
        void BackToPreviousPage()
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("SeafarerID", UserID);
            parameters.Add("UserName", UserNameLocal);
            parameters.Add("FirstName", FirstName);
            parameters.Add("LastName", LastName);
            parameters.Add("DisplayID", DisplayID);
            NavigationService.GoBackAsync(parameters);
        }


        /// <summary>
        /// Checks the form again before sending. An empty comment returns silently, an unchosen
        /// slot shows the time error, and a visible date error stops the save.
        /// </summary>
        async void ExecuteSaveCommand()
        {
            if (string.IsNullOrWhiteSpace(Comment))
                return;

            if (_timeDisplay == "Select Time")
            {
                lblTimeError = "Please select a Time";
                IslblTimeErrorVisible = true;
                return;
            }
            else if (IslblDateErrorVisible)
            {
                return;
            }

            IsBusy = true;
            // The slot text is parsed again into start and end TimeOfDay values. Only the date
            // part of SelectedAppointmentDate is sent, so the time of day it may carry from
            // DateTime.Now is dropped.
            string[] time = SelectedCalendarTime.AppointmentTime.Split('-');
            TimeSpan startTime = new TimeSpan();
            TimeSpan endTime = new TimeSpan();
            startTime = DateTime.Parse(time[0].Trim(), CultureInfo.InvariantCulture).TimeOfDay;
            endTime = DateTime.Parse(time[1].Trim(), CultureInfo.InvariantCulture).TimeOfDay;
            
            // The update gives the appointment the Reschedule status and carries the new date, the
            // start and end of the slot, and the comment.
            CalendarAppointmentStatusEntity result =  await _calendarAppointmentManager.UpdateAppointmentStatus(new CalendarAppointmentStatusEntity()
            {
                AppointmentID = Convert.ToInt32(AppointmentID),
                AppointmentStatusID = Convert.ToInt32(AppointmentDetails.AppointStatus.Reschedule),
                Date = SelectedAppointmentDate.Date,
                StartTime = startTime,
                EndTime = endTime,
                Comment = this.Comment,
            });
            string title = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            // Status codes are tested before message text, so a 100 or 401 response never reaches
            // the message comparisons. Code 100 shows an error and returns to the previous page
            // with the user details.
            if (result.StatusCode == 100)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), title);
                BackToPreviousPage();
            }
            else if (result.StatusCode == 401)
            {
                // A 401 shows a message, logs out and then marks the session as not authorized.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), title);
                await ExecuteLogOut();
                SetNotAuthorized();
            }
            else if (result.Message == "Appointment time overlaps with existing.")
            {
                // The conflict messages are matched by exact text, so any other message falls
                // through to the success branch.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync("", "Appointment time overlaps with existing.", "OK");
            }
            else if (result.Message == "Appointment already exist.")
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync("", "Appointment already exist.", "OK");
            }
            else
            {
                // Every response not matched above is treated as success.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync("", "You have successfully reschedule an appointment.", "OK");
                ExecuteGoToDetailsCommand();
            }
        }

        /// <summary>
        /// Closes the popup and hands back the appointment ID, along with an IsFromReschedulePage
        /// flag given as the string 'TRUE'.
        /// </summary>
        async void ExecuteGoToDetailsCommand()
        {
            NavigationParameters parameters = new NavigationParameters();            
            parameters.Add("AppointmentID", AppointmentID);
            parameters.Add("IsFromReschedulePage", "TRUE");
            
            await NavigationService.PopupGoBackAsync(parameters);
        }


        DelegateCommand _CloseMenuCommand;

        public DelegateCommand CloseMenuCommand
        {
            get
            {
                return _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand));
            }
        }
        /// <summary>
        /// Closes the popup without parameters, so nothing is saved or returned.
        /// </summary>
        async void ExecuteCloseMenuCommand()
        {
            await NavigationService.PopupGoBackAsync();
        }
        #endregion

        #region Navigation Overrides
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Renders a time of day in 12-hour invariant form, so 13:30 becomes '01:30 PM'.
        /// SelectedCalendarTime and ExecuteSaveCommand parse this text back with the same culture.
        /// </summary>
        string FormatTime(TimeSpan tempTime)
        {
            DateTime t2 = DateTime.Today.Add(tempTime);
            return t2.ToString("hh:mm tt", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads the appointment settings first, because the slot list below depends on
        /// OfficeStartTime and TimeIntervalInMinutes.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            
            if (parameters.ContainsKey("AppointmentTransactionModeID"))
                AppointmentTransactionModeID = Convert.ToInt32((parameters["AppointmentTransactionModeID"]));

            if (parameters.ContainsKey("OfficeStartTime"))
            {
                var officeStartTime = TimeSpan.Parse(parameters["OfficeStartTime"].ToString());
                OfficeStartTime = officeStartTime;
            }

            if (parameters.ContainsKey("LeadtimeDisplay"))
                LeadtimeDisplay = (string)(parameters["LeadtimeDisplay"]);

            if (parameters.ContainsKey("TimeIntervalInMinutes"))
                TimeIntervalInMinutes = Convert.ToInt32(parameters["TimeIntervalInMinutes"]);

            if (parameters.ContainsKey("AppointmentID"))
                AppointmentID = parameters["AppointmentID"].ToString();


            // A new collection replaces any earlier one. Resetting TimeDisplay to the sentinel
            // turns on the time error, so saving stays disabled until a slot is picked.
            CalendarTimeList = new ObservableCollection<CalendarTimeEntity>(); //Clear list
            TimeDisplay = "Select Time";
            
            TimeSpan t1 = new TimeSpan();
            TimeSpan t2 = new TimeSpan();
            TimeSpan timeShiftEnd = new TimeSpan(18, 0, 0);
            int mins = TimeIntervalInMinutes;

            // A null OfficeStartTime gives an empty string, which TryParse rejects, leaving t1 at
            // zero (midnight).
            string strIpOffCommHrrsStrt = OfficeStartTime.ToString();
            TimeSpan.TryParse(strIpOffCommHrrsStrt, out t1);
            t2 = t1.Add(new TimeSpan(0, mins, 0));
            // The first slot is added before the 18:00 check, so it appears even if it ends after
            // 18:00.
            CalendarTimeList.Add(new CalendarTimeEntity() { AppointmentTime = $"{FormatTime(t1)} - {FormatTime(t2)}" });

            t1 = t2;
            // Example: a 09:00 start with 40-minute slots adds slots up to 05:00 PM - 05:40 PM.
            // The next slot would end at 18:20, so the loop breaks and adds no partial slot. With
            // 30-minute slots the last one ends exactly at 06:00 PM.
            while (t1 < timeShiftEnd)
            {
                // tempT1 keeps the slot start while t1 is advanced to find the end, which t2
                // takes.
                var tempT1 = t1;
                t1 = t1.Add(new TimeSpan(0, mins, 0));
                t2 = t1;
                t1 = tempT1;

                if (t2 > timeShiftEnd)
                {
                    break;
                }
                CalendarTimeList.Add(new CalendarTimeEntity() { AppointmentTime = $"{FormatTime(t1)} - {FormatTime(t2)}" });
                t1 = t2;
            }            
        }

        /// <summary>
        /// Copies the user details, which Prism delivers before OnNavigatedTo runs. Keys that are
        /// missing leave the current values unchanged.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            if (parameters.ContainsKey("UserName"))
                UserNameLocal = (string)(parameters["UserName"]);

            if (parameters.ContainsKey("SeafarerID"))
                UserID = (string)(parameters["SeafarerID"]);

            if (parameters.ContainsKey("FirstName"))
                FirstName = (string)(parameters["FirstName"]);

            if (parameters.ContainsKey("LastName"))
                LastName = (string)(parameters["LastName"]);

            if (parameters.ContainsKey("DisplayedName"))
                DisplayName = (string)(parameters["DisplayedName"]);

            if (parameters.ContainsKey("CountryCode"))
                CountryCode = (string)(parameters["CountryCode"]);

            if (parameters.ContainsKey("ProfilePicture"))
                ProfileImage = (string)(parameters["ProfilePicture"]);

            if (parameters.ContainsKey("DisplayID"))
                DisplayID = (string)(parameters["DisplayID"]);
        }
        #endregion
    }
}
