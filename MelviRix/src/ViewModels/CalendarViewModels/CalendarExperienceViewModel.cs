/*
 * Builds a month-calendar view of one seafarer's sea services, document validity dates and
 * appointments, and can also copy those entries into the device calendar. OnNavigatingTo checks
 * connectivity and calendar permission, copies profile values from the navigation parameters and
 * then completes _parametersRead. OnNavigatedTo waits on that task before LoadCalendarEntries
 * rebuilds CalendarExperienceCollection through the SyncInternal helpers. SyncCommand runs the
 * same queries but uses the Sync helpers, which also add events the device calendar lacks. Each
 * fetched result goes through CheckAPIResult, and the navigation commands pass the profile values
 * on to the next page.
 */
using MelviRix.Common.Common;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.CommonEntities.CalendarAppointment;
using MelviRix.Entities.Document;
using MelviRix.Entities.SeafarerSeaService;
using MelviRix.Helpers;
using MelviRix.Helpers.PermissionsHelper;
using MelviRix.Managers;
using MelviRix.Managers.CalendarAppointment;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Document;
using MelviRix.Managers.Notification;
using MelviRix.Managers.SeafarerSeaService;
using MelviRix.PushNotification.Services;
using Plugin.Permissions.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Syncfusion.SfCalendar.XForms;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace MelviRix.ViewModels.CalendarViewModels
{
    public class CalendarExperienceViewModel : BaseViewModel
    {
        private ISettings _settings;
        private ISeafarerSeaServiceManager _seafarerSeaServiceManager;
        private IPinStorage _pinStorage;
        private INetworkConnectivity _networkConnectivity;
        /// <summary>
        /// Device-calendar access. Only SyncCommandExecute and the Sync* helpers use it, for the
        /// permission check, the EventExists lookup and AddEvent. LoadCalendarEntries never touches
        /// it.
        /// </summary>
        private ICalendarService _calendarService;
        private IDocumentManager _documentManager;
        private ICalendarAppointmentManager _calendarAppointmentManager;
        /// <summary>
        /// Asked in OnNavigatingTo whether calendar access is granted. Navigation parameters are
        /// read only when it is.
        /// </summary>
        private IPermissionHelper _permissionHelper;
        /// <summary>
        /// Filled from the UserName parameter in OnNavigatingTo. It keys the three sea-service
        /// queries, while UserNameLocal keys the document queries. Until parameters are read it is
        /// an empty string.
        /// </summary>
        string Username = string.Empty;
        /// <summary>
        /// Completed by OnNavigatingTo once it has finished reading the parameters.
        /// </summary>
        private TaskCompletionSource<bool> _parametersRead = new TaskCompletionSource<bool>();
        /// <summary>
        /// Hands the shared services to the base view model and keeps only the ones this page uses
        /// for sea services, documents, appointments, connectivity, the device calendar and
        /// permissions.
        /// </summary>
        public CalendarExperienceViewModel(INavigationService navigationService,
                                    IPageDialogService pageDialogService,
                                    IMessageHelper messageHelperService,
                                    INotificationManager notificationManager,
                                    IPinStorage pinStorage,
                                    ISettings settings,
                                    ISeafarerSeaServiceManager seafarerSeaServiceManager,
                                    INetworkConnectivity networkConnectivity,
                                    IPageTimeoutService pageTimeoutService,
                                    IConversationManager conversationManager,
                                    IAnnouncementManager announcementManager,
                                    INotificationRegistrationService notificationRegistrationService,
                                    ICalendarService calendarService,
                                    IDocumentManager documentManager,
                                    ICalendarAppointmentManager calendarAppointmentManager,
                                    IPicture picture,
                                    IPermissionHelper permissionHelper) : base(navigationService,
                                                                                 pageDialogService,
                                                                                 messageHelperService,
                                                                                 notificationManager,
                                                                                 conversationManager,
                                                                                 announcementManager,
                                                                                 pinStorage,
                                                                                 settings,
                                                                                 notificationRegistrationService,
                                                                                 pageTimeoutService, picture)
        {
            _seafarerSeaServiceManager = seafarerSeaServiceManager;
            _calendarService = calendarService;
            _documentManager = documentManager;
            _calendarAppointmentManager = calendarAppointmentManager;
            _networkConnectivity = networkConnectivity;
            _permissionHelper = permissionHelper;
        }
        /// <summary>
        /// Label for the seafarer. It is taken from the DisplayID parameter or built from UserID,
        /// copied into BaseDisplayID, and forwarded to the appointment list and add pages but not
        /// on back navigation.
        /// </summary>
        string _DisplayID;
        public string DisplayID
        {
            get
            {
                return _DisplayID;
            }
            set
            {
                SetProperty(ref _DisplayID, value);
            }
        }
        /// <summary>
        /// Starts visible, and no code in this class changes it.
        /// </summary>
        bool _appointmentListIconVisibility = true;
        public bool AppointmentListIconVisibility
        {
            get
            {
                return _appointmentListIconVisibility;
            }
            set
            {
                SetProperty(ref _appointmentListIconVisibility, value);
            }
        }
        public string CalendarIcon
        {
            get
            {
                return "\uF2C2";
            }
        }
        bool _isScheduleTypeVisible;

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

        /// <summary>
        /// Replaced with a new, empty collection at the start of every load or sync, so entries
        /// from an earlier run never carry over. The helpers then append to whichever instance is
        /// current.
        /// </summary>
        CalendarEventCollection _calendarExperienceCollection;
        public CalendarEventCollection CalendarExperienceCollection
        {
            get
            {
                return _calendarExperienceCollection;
            }
            set
            {
                SetProperty(ref _calendarExperienceCollection, value);
            }
        }
        MonthViewSettings _calendarSettings;
        public MonthViewSettings CalendarSettings
        {
            get
            {
                return _calendarSettings;
            }
            set
            {
                SetProperty(ref _calendarSettings, value);
            }
        }
        public string TemplateTitle
        {
            get
            {
                return "CALENDAR";
            }
        }
        public string TemplateBackButton
        {
            get
            {
                return "\uF111";
            }
        }
        /// <summary>
        /// This and the following profile values are copied from navigation parameters in
        /// OnNavigatingTo and passed on unchanged by the navigation commands.
        /// </summary>
        string _firstName;
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                SetProperty(ref _firstName, value);
            }
        }
        string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set
            {
                SetProperty(ref _lastName, value);
            }
        }
        string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                SetProperty(ref _displayName, value);
            }
        }
        string _userID;
        public string UserID
        {
            get { return _userID; }
            set
            {
                SetProperty(ref _userID, value);
            }
        }
        string _profileImage;
        public string ProfileImage
        {
            get { return _profileImage; }
            set
            {
                SetProperty(ref _profileImage, value);
            }
        }
        string _countryCode;
        public string CountryCode
        {
            get { return _countryCode; }
            set
            {
                SetProperty(ref _countryCode, value);
            }
        }
        /// <summary>
        /// Set from the same UserName parameter as Username. This copy keys document lookups and is
        /// the value forwarded to other pages.
        /// </summary>
        string _userNameLocal;
        public string UserNameLocal
        {
            get { return _userNameLocal; }
            set { SetProperty(ref _userNameLocal, value); }
        }
        /// <summary>
        /// Each command is built on first read and cached in its backing field, so every binding
        /// gets the same instance.
        /// </summary>
        DelegateCommand _backCommand;
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        DelegateCommand _calendarMonthCommand;
        public DelegateCommand CalendarMonthCommand =>
            _calendarMonthCommand ?? (_calendarMonthCommand = new DelegateCommand(CalendarMonthCommandExecute));
        DelegateCommand _syncCommand;
        public DelegateCommand SyncCommand =>
            _syncCommand ?? (_syncCommand = new DelegateCommand(SyncCommandExecute));
        DelegateCommand _addAppointment;
        public DelegateCommand AddAppointment =>
            _addAppointment ?? (_addAppointment = new DelegateCommand(AddAppointmentExecute));
        DelegateCommand _viewAppointmentListCommand;
        public DelegateCommand ViewAppointmentListCommand =>
            _viewAppointmentListCommand ?? (_viewAppointmentListCommand = new DelegateCommand(ExecuteViewAppointmentListCommand));
        /// <summary>
        /// Opens the appointment list page with eight profile values, including DisplayID, so that
        /// page can show the same seafarer without querying again.
        /// </summary>
        public async void ExecuteViewAppointmentListCommand()
        {
            var param = new NavigationParameters();
            param.Add("DisplayedName", DisplayName);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            param.Add("SeafarerID", UserID);
            param.Add("UserName", UserNameLocal);
            param.Add("FirstName", FirstName);
            param.Add("LastName", LastName);
            param.Add("DisplayID", DisplayID);
            await NavigationService.NavigateAsync("CalendarAppointmentList", param);
        }
        /// <summary>
        /// Manual refresh. It reloads sea services, documents and appointments, rebuilds the
        /// on-screen collection, and writes each entry to the device calendar if no event with the
        /// same subject and times exists there. IsBusy stays on for the whole run.
        /// </summary>
        private async void SyncCommandExecute()
        {
            IsBusy = true;
            // The three sea-service queries differ only in the status code argument. Their results
            // are placed on the calendar the same way.
            var SeaServicesDocumentPresenter = await _seafarerSeaServiceManager.GetSeaServices(Username, "P", 1, 0);
            // CheckAPIResult is async void and is not awaited. The code here goes on to use the
            // result while any alert or logout it starts is still running.
            CheckAPIResult(SeaServicesDocumentPresenter);
            var SeaServicesDocumentHomeAssignment = await _seafarerSeaServiceManager.GetSeaServices(Username, "H", 1, 0);
            CheckAPIResult(SeaServicesDocumentHomeAssignment);
            var SeaServicesDocumentCall = await _seafarerSeaServiceManager.GetSeaServices(Username, "C", 1, 0);
            CheckAPIResult(SeaServicesDocumentCall);
            // GetDocuments returns the full document list for the CBT and CRS filters below.
            // GetDocumentsForCalendar returns the statuses used for the expired list.
            var Documents = await _documentManager.GetDocuments(UserNameLocal, null, true);
            CheckAPIResult(Documents);
            var documentExpire = await _documentManager.GetDocumentsForCalendar(UserNameLocal);
            CheckAPIResult(documentExpire);


            // Keeps only calendar documents whose DocumentStatus is 1 or 2. Their ids are then
            // used to exclude the same documents from the CBT and course lists.
            var documentFilteredExpire = documentExpire.SeafarerDocumentStatuses.Where(x => x.DocumentStatus == 1 || x.DocumentStatus == 2).ToList();
            // Takes CBT documents not in the expired list, matched by SeafarerDocumentId. For
            // example, if the expired ids are {5}, a CBT document with id 5 is left out and one
            // with id 7 is kept. The id projection is rebuilt for every document checked.
            var end = Documents.SeafarerDocumentStatuses.Where(x =>
            {
                if (x.TypeCode == "CBT" && !documentFilteredExpire.Select(a => a.SeafarerDocumentId).Contains(x.SeafarerDocumentId))
                {
                    return true;
                }
                return false;
            }).ToList();
            // Same rule as the CBT list, but for documents with type code CRS.
            var start = Documents.SeafarerDocumentStatuses.Where(x =>
            {
                if (x.TypeCode == "CRS" && !documentFilteredExpire.Select(a => a.SeafarerDocumentId).Contains(x.SeafarerDocumentId))
                {
                    return true;
                }
                return false;
            }).ToList();
            // Appointments are requested with the Internal status enum converted to its integer
            // and then to a string. Unlike LoadCalendarEntries, this path does not filter them by
            // TxnMode afterwards.
            var calendarEvents = await _calendarAppointmentManager.RetrieveAppointmentsPerUser(UserID, Convert.ToInt32(Common.Common.AppointmentDetails.AppointStatus.Internal).ToString());

            // Cleared before the try, so the old entries are gone even if building the new ones
            // fails partway.
            CalendarExperienceCollection = new CalendarEventCollection();
            CalendarInlineEvent calendarInlineEvent = new CalendarInlineEvent();
            try
            {
                // The permission result comes back through a callback. On refusal, the alert and
                // back navigation are marshalled to the main thread, and the loops below are not
                // stopped by this check.
                _calendarService.CheckForPermission(result =>
                {
                    if (!result)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await PageDialogService.DisplayAlertAsync(string.Empty, "Need to enable access to Calendar Application in Settings Menu", "OK");
                            ExecuteBackCommand();
                        });
                    }
                });
                // Each service becomes two zero-length entries with the same subject and color,
                // one on ServiceFrom and one on ServiceTo. A null date throws from .Value inside
                // the helper and is caught below.
                foreach (var item in SeaServicesDocumentPresenter.Services)
                {
                    SyncCalendarStartDate(string.Format("{0} - {1}", item.Vessel, item.ServiceStatusName), item.ServiceFrom, item.ServiceTo, item.ServiceStatusColor);
                    SyncCalendarEndDate(string.Format("{0} - {1}", item.Vessel, item.ServiceStatusName), item.ServiceFrom, item.ServiceTo, item.ServiceStatusColor);
                }
                foreach (var item in SeaServicesDocumentHomeAssignment.Services)
                {
                    SyncCalendarStartDate(string.Format("{0} - {1}", item.Vessel, item.ServiceStatusName), item.ServiceFrom, item.ServiceTo, item.ServiceStatusColor);
                    SyncCalendarEndDate(string.Format("{0} - {1}", item.Vessel, item.ServiceStatusName), item.ServiceFrom, item.ServiceTo, item.ServiceStatusColor);
                }
                foreach (var item in SeaServicesDocumentCall.Services)
                {
                    SyncCalendarStartDate(string.Format("{0} - {1}", item.Vessel, item.ServiceStatusName), item.ServiceFrom, item.ServiceTo, item.ServiceStatusColor);
                    SyncCalendarEndDate(string.Format("{0} - {1}", item.Vessel, item.ServiceStatusName), item.ServiceFrom, item.ServiceTo, item.ServiceStatusColor);
                }
                // An expired document is marked once, on its ValidityDateTo. Documents without
                // that date are skipped.
                foreach (var item in documentFilteredExpire)
                {
                    if (item.ValidityDateTo.HasValue)
                    {
                        SyncCalendarEndDate(string.Format("Expired Document: [{0}]", item.DocumentName), item.ValidityDateFrom, item.ValidityDateTo, "#ff0000");
                    }
                }
                // CBT and course entries are likewise single points on ValidityDateTo, each with
                // its own fixed color.
                foreach (var item in end)
                {
                    if (item.ValidityDateTo.HasValue)
                    {
                        SyncCalendarStartDate(string.Format("CBT: [{0}]", item.DocumentName), item.ValidityDateTo, item.ValidityDateTo, "#ffa233");
                    }
                }
                foreach (var item in start)
                {
                    if (item.ValidityDateTo.HasValue)
                    {
                        SyncCalendarStartDate(string.Format("Course: [{0}]", item.DocumentName), item.ValidityDateTo, item.ValidityDateTo, "#fef45a");
                    }
                }

                DateTime startTime = new DateTime();
                DateTime endTime = new DateTime();


                // The start is Date plus StartTime, moved back one minute, and the end is Date
                // plus EndTime. For example, StartTime 09:00 and EndTime 10:30 give an entry from
                // 08:59 to 10:30 on that day.
                foreach (CalendarAppointmentUserEntity entity in calendarEvents)
                {
                    startTime = entity.Date.Add(entity.StartTime);
                    endTime = entity.Date.Add(entity.EndTime);
                    SyncCalendarNormal(entity.TransactionName, startTime.AddMinutes(-1), endTime, "#0000ff");
                }
            }
            catch (Exception ex)
            {
                // Any failure while building the entries only clears IsBusy. Entries added before
                // the failure stay in the collection.
                IsBusy = false;
            }
            IsBusy = false;
        }
        /// <summary>
        /// Places a zero-length entry at endTime, ignoring startTime, and adds it to the device
        /// calendar when writeInCalendar is true and no event with that subject and time exists.
        /// Every caller in this class leaves writeInCalendar at true. A null endTime throws
        /// InvalidOperationException from .Value.
        /// </summary>
        void SyncCalendarEndDate(string subjectName, DateTime? startTime, DateTime? endTime, string calendarColor, bool writeInCalendar = true)
        {
            CalendarExperienceCollection.Add(new CalendarInlineEvent
            {
                Color = Color.FromHex(calendarColor),
                Subject = subjectName,
                StartTime = endTime.Value,
                EndTime = endTime.Value,
            });
            // The existence check keyed on subject and time keeps repeated syncs from adding the
            // same event twice.
            if (writeInCalendar && !_calendarService.EventExists(endTime, endTime, subjectName))
            {
                // The success callback is empty, so the outcome of AddEvent is not looked at.
                _calendarService.AddEvent(endTime, endTime, subjectName, string.Empty, string.Empty, success =>
                {
                });
            }
        }
        /// <summary>
        /// Mirror of SyncCalendarEndDate: it places the zero-length entry at startTime and ignores
        /// endTime.
        /// </summary>
        void SyncCalendarStartDate(string subjectName, DateTime? startTime, DateTime? endTime, string calendarColor, bool writeInCalendar = true)
        {
            CalendarExperienceCollection.Add(new CalendarInlineEvent
            {
                Color = Color.FromHex(calendarColor),
                Subject = subjectName,
                StartTime = startTime.Value,
                EndTime = startTime.Value,
            });
            if (writeInCalendar && !_calendarService.EventExists(startTime, startTime, subjectName))
            {
                _calendarService.AddEvent(startTime, startTime, subjectName, string.Empty, string.Empty, success =>
                {
                });
            }
        }
        /// <summary>
        /// Uses both times, so the entry spans from startTime to endTime on screen and in the
        /// device calendar. Appointments are the only callers.
        /// </summary>
        void SyncCalendarNormal(string subjectName, DateTime? startTime, DateTime? endTime, string calendarColor, bool writeInCalendar = true)
        {
            CalendarExperienceCollection.Add(new CalendarInlineEvent
            {
                Color = Color.FromHex(calendarColor),
                Subject = subjectName,
                StartTime = startTime.Value,
                EndTime = endTime.Value,
            });
            if (writeInCalendar && !_calendarService.EventExists(startTime, endTime, subjectName))
            {
                _calendarService.AddEvent(startTime, endTime, subjectName, string.Empty, string.Empty, success =>
                {
                });
            }
        }
        /// <summary>
        /// Opens the add-appointment page with the same eight profile values that the appointment
        /// list receives.
        /// </summary>
        private async void AddAppointmentExecute()
        {
            var param = new NavigationParameters();
            param.Add("DisplayedName", DisplayName);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            param.Add("SeafarerID", UserID);
            param.Add("UserName", UserNameLocal);
            param.Add("FirstName", FirstName);
            param.Add("LastName", LastName);
            param.Add("DisplayID", DisplayID);
            await NavigationService.NavigateAsync("CalendarAddAppointment", param);
        }
        private async void CalendarMonthCommandExecute()
        {
        }
        /// <summary>
        /// Screen-only counterparts of the Sync helpers. They add the same inline events but never
        /// read or write the device calendar, and they also throw on a null date through .Value.
        /// </summary>
        private void SyncInternalCalendarStartDate(string subjectName, DateTime? startTime, DateTime? endTime, string calendarColor)
        {
            CalendarExperienceCollection.Add(new CalendarInlineEvent
            {
                Color = Color.FromHex(calendarColor),
                Subject = subjectName,
                StartTime = startTime.Value,
                EndTime = startTime.Value,
            });
        }
        private void SyncInternalCalendarEndDate(string subjectName, DateTime? startTime, DateTime? endTime, string calendarColor)
        {
            CalendarExperienceCollection.Add(new CalendarInlineEvent
            {
                Color = Color.FromHex(calendarColor),
                Subject = subjectName,
                StartTime = endTime.Value,
                EndTime = endTime.Value,
            });
        }
        private void SyncInternalCalendarNormalDate(string subjectName, DateTime? startTime, DateTime? endTime, string calendarColor)
        {
            CalendarExperienceCollection.Add(new CalendarInlineEvent
            {
                Color = Color.FromHex(calendarColor),
                Subject = subjectName,
                StartTime = startTime.Value,
                EndTime = endTime.Value,
            });
        }
        /// <summary>
        /// Goes back with seven profile values, omitting DisplayID, so the previous page can
        /// restore its own state. It is also used after refused permission, status 100 and a failed
        /// permission callback.
        /// </summary>
        private async void ExecuteBackCommand()
        {
            var param = new NavigationParameters();
            param.Add("DisplayedName", DisplayName);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            param.Add("SeafarerID", UserID);
            param.Add("UserName", UserNameLocal);
            param.Add("FirstName", FirstName);
            param.Add("LastName", LastName);
            await NavigationService.GoBackAsync(param);
        }
        /// <summary>
        /// Runs on every arrival at the page. It performs the same queries as SyncCommandExecute
        /// and fills CalendarExperienceCollection through the screen-only helpers, with no
        /// device-calendar access and no try block of its own. Exceptions reach the catch in
        /// OnNavigatedTo.
        /// </summary>
        public async Task<string> LoadCalendarEntries()
        {
            var SeaServicesDocumentPresenter = await _seafarerSeaServiceManager.GetSeaServices(Username, "P", 1, 0);
            CheckAPIResult(SeaServicesDocumentPresenter);
            var SeaServicesDocumentHomeAssignment = await _seafarerSeaServiceManager.GetSeaServices(Username, "H", 1, 0);
            CheckAPIResult(SeaServicesDocumentHomeAssignment);
            var SeaServicesDocumentCall = await _seafarerSeaServiceManager.GetSeaServices(Username, "C", 1, 0);
            CheckAPIResult(SeaServicesDocumentCall);
            var Documents = await _documentManager.GetDocuments(UserNameLocal, null, true);
            CheckAPIResult(Documents);
            var documentExpire = await _documentManager.GetDocumentsForCalendar(UserNameLocal);
            CheckAPIResult(documentExpire);


            // The expired, CBT and course lists are built by the same rules as in
            // SyncCommandExecute.
            var documentFilteredExpire = documentExpire.SeafarerDocumentStatuses.Where(x => x.DocumentStatus == 1 || x.DocumentStatus == 2).ToList();
            var end = Documents.SeafarerDocumentStatuses.Where(x =>
            {
                if (x.TypeCode == "CBT" && !documentFilteredExpire.Select(a => a.SeafarerDocumentId).Contains(x.SeafarerDocumentId))
                {
                    return true;
                }
                return false;
            }).ToList();
            var start = Documents.SeafarerDocumentStatuses.Where(x =>
            {
                if (x.TypeCode == "CRS" && !documentFilteredExpire.Select(a => a.SeafarerDocumentId).Contains(x.SeafarerDocumentId))
                {
                    return true;
                }
                return false;
            }).ToList();
            var calendarEvents = await _calendarAppointmentManager.RetrieveAppointmentsPerUser(UserID, Convert.ToInt32(Common.Common.AppointmentDetails.AppointStatus.Internal).ToString());

            CalendarExperienceCollection = new CalendarEventCollection();
            CalendarInlineEvent calendarInlineEvent = new CalendarInlineEvent();

            // .Value is taken before the helper is called, so a service missing either date throws
            // here and ends the load.
            foreach (var item in SeaServicesDocumentPresenter.Services)
            {
                SyncInternalCalendarStartDate(string.Format("{0} - {1}", item.Vessel, item.ServiceStatusName), item.ServiceFrom.Value, item.ServiceTo.Value, item.ServiceStatusColor);
                SyncInternalCalendarEndDate(string.Format("{0} - {1}", item.Vessel, item.ServiceStatusName), item.ServiceFrom.Value, item.ServiceTo.Value, item.ServiceStatusColor);
            }
            foreach (var item in SeaServicesDocumentHomeAssignment.Services)
            {
                SyncInternalCalendarStartDate(string.Format("{0} - {1}", item.Vessel, item.ServiceStatusName), item.ServiceFrom.Value, item.ServiceTo.Value, item.ServiceStatusColor);
                SyncInternalCalendarEndDate(string.Format("{0} - {1}", item.Vessel, item.ServiceStatusName), item.ServiceFrom.Value, item.ServiceTo.Value, item.ServiceStatusColor);
            }
            foreach (var item in SeaServicesDocumentCall.Services)
            {
                SyncInternalCalendarStartDate(string.Format("{0} - {1}", item.Vessel, item.ServiceStatusName), item.ServiceFrom.Value, item.ServiceTo.Value, item.ServiceStatusColor);
                SyncInternalCalendarEndDate(string.Format("{0} - {1}", item.Vessel, item.ServiceStatusName), item.ServiceFrom.Value, item.ServiceTo.Value, item.ServiceStatusColor);
            }
            // Expired documents are drawn with the start-date helper at ValidityDateTo. That is
            // the same single point the sync path reaches through SyncCalendarEndDate.
            foreach (var item in documentFilteredExpire)
            {
                if (item.ValidityDateTo.HasValue)
                {
                    SyncInternalCalendarStartDate(string.Format("Expired Document: [{0}]", item.DocumentName), item.ValidityDateTo.Value, item.ValidityDateTo.Value, "#ff0000");
                }
            }
            foreach (var item in end)
            {
                if (item.ValidityDateTo.HasValue)
                {
                    SyncInternalCalendarStartDate(string.Format("CBT: [{0}]", item.DocumentName), item.ValidityDateTo.Value, item.ValidityDateTo.Value, "#ffa233");
                }
            }
            foreach (var item in start)
            {
                if (item.ValidityDateTo.HasValue)
                {
                    SyncInternalCalendarStartDate(string.Format("Course: [{0}]", item.DocumentName), item.ValidityDateTo.Value, item.ValidityDateTo.Value, "#fef45a");
                }
            }
            DateTime startTime = new DateTime();
            DateTime endTime = new DateTime();
            
            foreach (CalendarAppointmentUserEntity entity in calendarEvents)
            {
                // Only appointments whose TxnMode is Internal or Broadcast are shown here. The
                // one-minute shift works as in SyncCommandExecute.
                if (entity.TxnMode == Convert.ToInt32(Common.Common.AppointmentDetails.AppointmentTxnMode.Internal) ||
                           entity.TxnMode == Convert.ToInt32(Common.Common.AppointmentDetails.AppointmentTxnMode.Broadcast))
                {
                    startTime = entity.Date.Add(entity.StartTime);
                    endTime = entity.Date.Add(entity.EndTime);
                    SyncInternalCalendarNormalDate(entity.TransactionName, startTime.AddMinutes(-1), endTime, "#0000ff");
                }
            }
            // The returned string is always empty, and the only caller ignores it.
            return string.Empty;
        }
        /// <summary>
        /// Reacts to the status code of a sea-service or document result. Authorized returns at
        /// once, 100 alerts and goes back, 401 alerts, logs out and marks the user not authorized,
        /// and any other code is left alone. Results of other types pass through with no effect.
        /// </summary>
        private async void CheckAPIResult(object param)
        {
            string messageTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            string logOutSucess = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            if (param is SeaServicesRootEntity)
            {
                SeaServicesRootEntity seafarerEmploymentRootEntity = (SeaServicesRootEntity)param;
                if (seafarerEmploymentRootEntity.StatusCode == (int)PushNotification.Common.ErrorCode.Authorized)
                {
                    return;
                }
                else if (seafarerEmploymentRootEntity.StatusCode == 100)
                {
                    // IsBusy is cleared before the alert so the busy indicator does not sit over
                    // the dialog.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), messageTitle);
                    ExecuteBackCommand();

                }
                else if (seafarerEmploymentRootEntity.StatusCode == 401)
                {
                    // The logout is awaited before SetNotAuthorized runs, so the flag is set only
                    // after the logout call completes.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), messageTitle);
                    await ExecuteLogOut();
                    SetNotAuthorized();
                }
                else
                {
                    // Other status codes are read into a local and take no further action.
                    var seafarerEmployment = seafarerEmploymentRootEntity.StatusCode;
                }
            }
            else if (param is SeafarerDocumentEntity)
            {
                // Same status handling as above, applied to document results.
                SeafarerDocumentEntity seafarerEmploymentRootEntity = (SeafarerDocumentEntity)param;
                if (seafarerEmploymentRootEntity.StatusCode == (int)PushNotification.Common.ErrorCode.Authorized)
                {
                    return;
                }
                else if (seafarerEmploymentRootEntity.StatusCode == 100)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), messageTitle);
                    ExecuteBackCommand();

                }
                else if (seafarerEmploymentRootEntity.StatusCode == 401)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), messageTitle);
                    await ExecuteLogOut();
                    SetNotAuthorized();
                }
                else
                {
                    var seafarerEmployment = seafarerEmploymentRootEntity.StatusCode;
                }
            }

        }

        /// <summary>
        /// Waits until OnNavigatingTo has finished with the parameters before loading, because the
        /// queries need Username, UserNameLocal and UserID. Any failure only clears IsBusy.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            IsBusy = true;
            try
            {
                // The task is completed on every path through OnNavigatingTo, including no network
                // and refused permission. The load then still runs, in the latter cases with
                // whatever profile values were already set.
                await _parametersRead.Task;
                await LoadCalendarEntries();
            }
            catch (Exception)
            {
                IsBusy = false;
            }
            IsBusy = false;
        }
        byte[] _Content;
        public byte[] Content
        {
            get
            {
                return _Content;
            }
            set { SetProperty(ref _Content, value); }
        }
        /// <summary>
        /// Prism calls this before OnNavigatedTo. It gates the page on connectivity and calendar
        /// permission, copies each parameter that is present into its property, and always
        /// completes the task that OnNavigatedTo waits on.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            var semaphore = new SemaphoreSlim(1, 1);
            var parametersRead = new TaskCompletionSource<bool>();
            // Stored before the first await, so a concurrently running OnNavigatedTo picks up this
            // call's task and not the previous one.
            _parametersRead = parametersRead;
            string messageTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            string messageInfo = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            // With no connection, it alerts, navigates back and completes the task itself, because
            // the finally block below is not reached on this path.
            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(messageInfo, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), messageTitle);
                await NavigationService.GoBackAsync(null);
                parametersRead.TrySetResult(true);
                return;
            }
            try
            {
                // The semaphore is created fresh on each call. It is waited on before the
                // permission check and released in finally.
                await semaphore.WaitAsync();
                var permissionStatus = await _permissionHelper.CheckIfPermissionForCalendarAccessIsAccepted();
                // The base handling and all parameter reads happen only when permission is
                // Granted. Otherwise the properties keep their previous values.
                if (permissionStatus.Equals(PermissionStatus.Granted))
                {
                    base.OnNavigatingTo(parameters);
                    var navigationMode = (NavigationMode)parameters["__NavigationMode"];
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
                    // UserName is read a second time into Username, so both username fields hold
                    // the same value.
                    if (parameters.ContainsKey("UserName"))
                    {
                        Username = (string)parameters["UserName"];
                    }
                    if (parameters.ContainsKey("DisplayID"))
                    {
                        DisplayID = (string)parameters["DisplayID"];
                    }
                    else
                    {
                        // Without a DisplayID parameter, the label is built from UserID. For
                        // example, UserID "123" gives "Seafarer ID 123".
                        DisplayID = "Seafarer ID " + UserID;
                    }
                    // Mirrors the label into the base view model's BaseDisplayID.
                    BaseDisplayID = DisplayID;
                }
                else
                {
                    // On refused permission, it alerts and navigates back, still carrying the
                    // current profile values.
                    await PageDialogService.DisplayAlertAsync(string.Empty, "Need to access your calendar", "OK");
                    ExecuteBackCommand();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs after both branches and after any swallowed exception, so IsBusy is
                // cleared, the semaphore is released and OnNavigatedTo is always allowed to
                // continue.
                IsBusy = false;
                semaphore.Release();
                parametersRead.TrySetResult(true);
            }
        }
        /// <summary>
        /// Adds nothing beyond the base handling.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }
    }
}
