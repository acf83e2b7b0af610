/*
 * Backs a popup that lists notifications and, when one is tapped, sends the user to the screen
 * that matches its id, carrying along the identity and applicant details the popup received on
 * arrival. OnNavigatedTo copies incoming navigation parameters into bindable properties and resets
 * the close button and list-origin flags. ExecuteNavigateToDetailCommand reads those properties
 * back into a new parameter set, usually stores a "seen" flag in settings, tags related records as
 * seen through a manager, calls AddNotification for the id, navigates to the target page and then
 * closes the popup. ExecuteCloseCommand closes the popup and reports back which list, if any,
 * opened it.
 */
using MelviRix.Common.Settings;
using MelviRix.Entities.CommonEntities.CalendarAppointment;
using MelviRix.Managers.CalendarAppointment;
using MelviRix.Managers.Notification;
using MelviRix.Managers.SeafarerSeaService;
using MelviRix.Repository.DataObjects;
using Prism;
using Prism.AppModel;
using Prism.Commands;
using Prism.Navigation;
using Prism.Plugin.Popups;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;

namespace MelviRix.ViewModels
{
    public partial class NotificationPopupViewModel : BaseViewModel, INavigationAware, INavigatingAware
    {
        private readonly ISettings _settings;
        private ISeafarerSeaServiceManager _seafarerSeaServiceManager;
        private ICalendarAppointmentManager _calendarAppointmentManager;

        /// <summary>
        /// Keeps the settings store and the two managers used when marking notifications as seen;
        /// navigation, dialogs, messages and the notification manager go to the base view model.
        /// </summary>
        public NotificationPopupViewModel(INavigationService navigationService, IPageDialogService pageDialogService, MelviRix.Helpers.IMessageHelper messageHelperService, INotificationManager notificationManager, ISettings settings, ISeafarerSeaServiceManager seafarerSeaServiceManager, ICalendarAppointmentManager calendarAppointmentManager) :
           base(navigationService, pageDialogService, messageHelperService, notificationManager)
        {
            // Sent once per instance creation, not once per navigation to the popup.
            Analytics.TrackEvent("Notification pop up page has been accessed");
            _settings = settings;
            _seafarerSeaServiceManager = seafarerSeaServiceManager;
            _calendarAppointmentManager = calendarAppointmentManager;
        }

        /// <summary>
        /// Both origin flags are cleared and then set again from parameters in OnNavigatedTo.
        /// ExecuteCloseCommand checks the conversation flag first, so if both are true only the
        /// conversation flag is passed back.
        /// </summary>
        public bool IsFromAnnouncementList { get; set; }
        public bool IsFromConversationList { get; set; }

        /// <summary>
        /// Set true on every arrival in OnNavigatedTo and cleared as the first step of
        /// ExecuteCloseCommand.
        /// </summary>
        private bool _IsCloseBtnEnabled;
        public bool IsCloseBtnEnabled
        {
            get { return _IsCloseBtnEnabled; }
            set { SetProperty(ref _IsCloseBtnEnabled, value); }
        }

        private string _DisplayID;
        private string _fromPage;
        public string FromPage
        {
            get { return _fromPage; }
            set { SetProperty(ref _fromPage, value); }
        }
        /// <summary>
        /// Read from parameters only when IsApplicant is true, and forwarded to detail pages only
        /// in that same case.
        /// </summary>
        public int ApplicantMainMenuTabIndex { get; set; }
        public bool IsApplicant { get; set; }
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }
        private string _userNameLocal;
        private string _lastName;
        private string _displayName;
        private string _userID;
        private string _profileImage;
        private string _countryCode;
        private bool _isFromNotification;
        private DelegateCommand _closeCommand;
        private DelegateCommand<NotificationDto> navigateToDetailCommand;
        private string _firstName = string.Empty;
        private List<Entities.list> _forSeenPopUp;

        public List<Entities.list> ForSeenPopUp
        {
            get { return _forSeenPopUp; }
            set { SetProperty(ref _forSeenPopUp, value); }
        }

        public string UserNameLocal
        {
            get { return _userNameLocal; }
            set { SetProperty(ref _userNameLocal, value); }
        }
        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }
        public string DisplayName
        {

            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
        }
        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value); }
        }

        public string ProfileImage
        {

            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }

        public string CountryCode
        {
            get { return _countryCode; }
            set { SetProperty(ref _countryCode, value); }
        }

        public bool IsFromNotification
        {
            get { return _isFromNotification; }
            set { SetProperty(ref _isFromNotification, value); }
        }

        /// <summary>
        /// The command is created on first access and cached, so every binding shares one instance.
        /// </summary>
        public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(async () => await ExecuteCloseCommand()));

        async Task ExecuteCloseCommand()
        {

            // Cleared before the awaited pop so the button reads as disabled while the popup is
            // closing.
            IsCloseBtnEnabled = false;

            // Each list origin is returned under its own key, with animation off, so the page
            // underneath can tell where the popup was opened from. Any other origin closes with no
            // parameters.
            if (IsFromConversationList)
            {
                var parameters = new NavigationParameters();
                parameters.Add("IsFromConversationList", IsFromConversationList);
                await NavigationService.PopupGoBackAsync(parameters, false);
            }
            else if (IsFromAnnouncementList)
            {
                var parameters = new NavigationParameters();
                parameters.Add("IsFromAnnouncementList", IsFromAnnouncementList);
                await NavigationService.PopupGoBackAsync(parameters, false);
            }
            else
            {
                await NavigationService.PopupGoBackAsync();
            }
        }

        /// <summary>
        /// Receives the tapped NotificationDto as the command parameter.
        /// </summary>
        public DelegateCommand<NotificationDto> NavigateToDetailCommand => navigateToDetailCommand ?? (navigateToDetailCommand = new DelegateCommand<NotificationDto>(async (x) => await ExecuteNavigateToDetailCommand(x)));

        async Task ExecuteNavigateToDetailCommand(NotificationDto entity)
        {
            // An empty or null id does nothing. An id that matches no branch below also does
            // nothing, and the popup stays open.
            if (!string.IsNullOrEmpty(entity.NotificationId))
            {
                // Uses the same keys that OnNavigatedTo reads, so the target page gets the same
                // identity the popup was given. For example, a "SeafarerID" received on arrival is
                // passed on unchanged as "SeafarerID".
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("DisplayedName", DisplayName);
                parameters.Add("SeafarerID", UserID);
                parameters.Add("FirstName", FirstName);
                parameters.Add("LastName", LastName);
                parameters.Add("UserName", UserNameLocal);
                parameters.Add("ProfilePicture", ProfileImage);
                parameters.Add("CountryCode", CountryCode);
                parameters.Add("DisplayID", DisplayID);

                // Applicant keys are added only for applicants, so non-applicant targets never see
                // them.
                if (IsApplicant)
                {
                    parameters.Add("IsApplicant", IsApplicant);
                    parameters.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
                }
                // The flag is set before it is added, so every target page receives
                // IsFromNotification = true.
                IsFromNotification = true;
                parameters.Add("IsFromNotification", IsFromNotification);

                // Each branch navigates to its target first and closes the popup after that. ACT01
                // and ACT02 write no settings flag and call no AddNotification.
                if (entity.NotificationId == "ACT01")
                {
                    await NavigationService.NavigateAsync("ConversationList", parameters, animated: false);
                    await NavigationService.PopupGoBackAsync();
                }
                else if (entity.NotificationId == "ACT02")
                {
                    await NavigationService.NavigateAsync("AnnouncementList", parameters, animated: false);
                    await NavigationService.PopupGoBackAsync();
                }
                else if (entity.NotificationId == "ACT03")
                {

                    // The settings flag is written before AddNotification and navigation, so it is
                    // stored even if a later await fails.
                    _settings.SetValue("HasSeenExpiredDocuments", "1");
                    await NotificationManager.AddNotification("ACT03", "You have {number} ", new DateTimeOffset(DateTime.Now), 0);

                    // The document branches differ only in their settings key and in the
                    // DocumentFilter value the DocumentList page receives: "Expired",
                    // "SoonToExpire", "CBT", "CRS" or "OCS".
                    parameters.Add("DocumentFilter", "Expired");

                    await NavigationService.NavigateAsync("DocumentList", parameters, animated: false);
                    await NavigationService.PopupGoBackAsync();
                }
                else if (entity.NotificationId == "ACT04")
                {

                    _settings.SetValue("HasSeenSoonToExpireDocuments", "1");
                    await NotificationManager.AddNotification("ACT04", "You have {number} ", new DateTimeOffset(DateTime.Now), 0);

                    parameters.Add("DocumentFilter", "SoonToExpire");

                    await NavigationService.NavigateAsync("DocumentList", parameters, animated: false);
                    await NavigationService.PopupGoBackAsync();

                }
                else if (entity.NotificationId == "ACT05")
                {

                    _settings.SetValue("HasSeenPlannedService", "1");

                    // The manager's current list of planned sea services supplies the ids to tag.
                    var serviceList = NotificationManager.NotificationListPlannedSeaservice;

                    var taggedserviceID = string.Empty;
                    // Builds a comma-separated id string with a trailing comma. For example,
                    // ResultIDs 12 and 40 give "12,40,", which is trimmed below to "12,40".
                    foreach (var service in serviceList)
                    {
                        taggedserviceID += service.ResultID + ",";
                    }

                    // An empty list leaves the string empty, so no tagging call is made.
                    if (taggedserviceID != string.Empty)
                    {
                        // Cuts the string at the last comma, which removes only the trailing one.
                        taggedserviceID = taggedserviceID.Substring(0, taggedserviceID.LastIndexOf(","));
                        await _seafarerSeaServiceManager.TagServiceAsSeen(taggedserviceID);
                    }

                    // Both planned-service branches, ACT05 and ACT06, open SeaServicesView with
                    // ServiceSelectedTab set to 1.
                    parameters.Add("ServiceSelectedTab", 1);

                    await NotificationManager.AddNotification("ACT05", "You have {number} ", new DateTimeOffset(DateTime.Now), 0);
                    await NavigationService.NavigateAsync("SeaServicesView", parameters, animated: false);
                    await NavigationService.PopupGoBackAsync();
                }
                else if (entity.NotificationId == "ACT06")
                {

                    _settings.SetValue("HasSeenCoursePlannedService", "1");

                    // Planned courses follow the same join-and-tag steps as planned services, but
                    // are tagged through TagCourseAsSeen.
                    var courseList = NotificationManager.NotificationListPlannedCourse;


                    var taggedcourseID = string.Empty;
                    foreach (var course in courseList)
                    {
                        taggedcourseID += course.ResultID + ",";
                    }

                    if (taggedcourseID != string.Empty)
                    {

                        taggedcourseID = taggedcourseID.Substring(0, taggedcourseID.LastIndexOf(","));
                        await _seafarerSeaServiceManager.TagCourseAsSeen(taggedcourseID);

                    }

                    parameters.Add("ServiceSelectedTab", 1);

                    await NotificationManager.AddNotification("ACT06", "You have {number} ", new DateTimeOffset(DateTime.Now), 0);
                    await NavigationService.NavigateAsync("SeaServicesView", parameters, animated: false);
                    await NavigationService.PopupGoBackAsync();
                }
                else if (entity.NotificationId == "ACT07")
                {
                    // The payslip branch adds no extra parameters beyond the shared identity set.
                    _settings.SetValue("HasSeenPayslip", "1");

                    await NotificationManager.AddNotification("ACT07", "You have {number} ", new DateTimeOffset(DateTime.Now), 0);
                    await NavigationService.NavigateAsync("Payslip", parameters, animated: false);
                    await NavigationService.PopupGoBackAsync();
                }
                else if (entity.NotificationId == "ACT08")
                {
                    _settings.SetValue("HasSeenCBT", "1");

                    // The filter is added before AddNotification runs, and navigation comes after
                    // both.
                    parameters.Add("DocumentFilter", "CBT");
                    await NotificationManager.AddNotification("ACT08", "You have {number} ", new DateTimeOffset(DateTime.Now), 0);
                    await NavigationService.NavigateAsync("DocumentList", parameters, animated: false);
                    await NavigationService.PopupGoBackAsync();
                }
                else if (entity.NotificationId == "ACT09")
                {
                    _settings.SetValue("HasSeenCRS", "1");

                    parameters.Add("DocumentFilter", "CRS");
                    await NotificationManager.AddNotification("ACT09", "You have {number} ", new DateTimeOffset(DateTime.Now), 0);
                    await NavigationService.NavigateAsync("DocumentList", parameters, animated: false);
                    await NavigationService.PopupGoBackAsync();
                }
                else if (entity.NotificationId == "ACT10")
                {
                    _settings.SetValue("HasSeenOCS", "1");

                    parameters.Add("DocumentFilter", "OCS");
                    await NotificationManager.AddNotification("ACT10", "You have {number} ", new DateTimeOffset(DateTime.Now), 0);
                    await NavigationService.NavigateAsync("DocumentList", parameters, animated: false);
                    await NavigationService.PopupGoBackAsync();
                }
                else if (entity.NotificationId == "ACT11")
                {
                    _settings.SetValue("HasSeenCancelledAppointment", "1");

                    // The three appointment branches (ACT11, ACT12, ACT13) share one pattern and
                    // differ only in their source list, settings key and flag parameter.
                    var appointmentList = NotificationManager.NotificationListCancelledAppointment;

                    var taggedAppointmentID = string.Empty;
                    // Joined the same way as the service ids. For example, ResultIDs 7 and 9
                    // become "7,9" after the trailing comma is trimmed.
                    foreach (var appointment in appointmentList)
                    {
                        taggedAppointmentID += appointment.ResultID + ",";
                    }

                    if (taggedAppointmentID != string.Empty)
                    {

                        taggedAppointmentID = taggedAppointmentID.Substring(0, taggedAppointmentID.LastIndexOf(","));
                        await _calendarAppointmentManager.TagAppointmentAsSeen(taggedAppointmentID);

                    }

                    // With exactly one appointment the joined string holds a single id and no
                    // comma, so it is passed as AppointmentID to the details page. With more than
                    // one, the list page opens instead. With none, the settings flag is still
                    // written, but AddNotification is not called, no page opens and the popup
                    // stays open.
                    if (appointmentList.Count() == 1)
                    {
                        parameters.Add("AppointmentID", taggedAppointmentID);
                        parameters.Add("HasSeenCancelledAppointment", 1);
                        await NotificationManager.AddNotification("ACT11", "You have {number} ", new DateTimeOffset(DateTime.Now), 0);
                        await NavigationService.NavigateAsync("CalendarAppointmentDetails", parameters, animated: false);
                        await NavigationService.PopupGoBackAsync();
                    }
                    else if (appointmentList.Count() > 1)
                    {
                        parameters.Add("HasSeenCancelledAppointment", 1);
                        await NotificationManager.AddNotification("ACT11", "You have {number} ", new DateTimeOffset(DateTime.Now), 0);
                        await NavigationService.NavigateAsync("CalendarAppointmentList", parameters, animated: false);
                        await NavigationService.PopupGoBackAsync();
                    }
                }
                else if (entity.NotificationId == "ACT12")
                {
                    _settings.SetValue("HasSeenAcceptedAppointment", "1");

                    // Accepted appointments go through the same steps as cancelled ones, under the
                    // HasSeenAcceptedAppointment key.
                    var appointmentList = NotificationManager.NotificationListAcceptedAppointment;

                    var taggedAppointmentID = string.Empty;
                    foreach (var appointment in appointmentList)
                    {
                        taggedAppointmentID += appointment.ResultID + ",";
                    }

                    if (taggedAppointmentID != string.Empty)
                    {

                        taggedAppointmentID = taggedAppointmentID.Substring(0, taggedAppointmentID.LastIndexOf(","));
                        await _calendarAppointmentManager.TagAppointmentAsSeen(taggedAppointmentID);

                    }

                    // The count decides the target page. One appointment opens its details page,
                    // and several open the list page.
                    if (appointmentList.Count() == 1)
                    {
                        parameters.Add("AppointmentID", taggedAppointmentID);
                        parameters.Add("HasSeenAcceptedAppointment", 1);
                        await NotificationManager.AddNotification("ACT12", "You have {number} ", new DateTimeOffset(DateTime.Now), 0);
                        await NavigationService.NavigateAsync("CalendarAppointmentDetails", parameters, animated: false);
                        await NavigationService.PopupGoBackAsync();
                    }
                    else if (appointmentList.Count() > 1)
                    {
                        parameters.Add("HasSeenAcceptedAppointment", 1);
                        await NotificationManager.AddNotification("ACT12", "You have {number} ", new DateTimeOffset(DateTime.Now), 0);
                        await NavigationService.NavigateAsync("CalendarAppointmentList", parameters, animated: false);
                        await NavigationService.PopupGoBackAsync();
                    }
                }
                else if (entity.NotificationId == "ACT13")
                {
                    _settings.SetValue("HasSeenRescheduledAppointment", "1");

                    // Rescheduled appointments go through the same steps, under the
                    // HasSeenRescheduledAppointment key.
                    var appointmentList = NotificationManager.NotificationListRescheduledAppointment;

                    var taggedAppointmentID = string.Empty;
                    foreach (var appointment in appointmentList)
                    {
                        taggedAppointmentID += appointment.ResultID + ",";
                    }

                    if (taggedAppointmentID != string.Empty)
                    {

                        taggedAppointmentID = taggedAppointmentID.Substring(0, taggedAppointmentID.LastIndexOf(","));
                        await _calendarAppointmentManager.TagAppointmentAsSeen(taggedAppointmentID);

                    }

                    // Same split as the other appointment branches. Zero appointments leads to no
                    // navigation.
                    if (appointmentList.Count() == 1)
                    {
                        parameters.Add("AppointmentID", taggedAppointmentID);
                        parameters.Add("HasSeenRescheduledAppointment", 1);
                        await NotificationManager.AddNotification("ACT13", "You have {number} ", new DateTimeOffset(DateTime.Now), 0);
                        await NavigationService.NavigateAsync("CalendarAppointmentDetails", parameters, animated: false);
                        await NavigationService.PopupGoBackAsync();
                    }
                    else if (appointmentList.Count() > 1)
                    {
                        parameters.Add("HasSeenRescheduledAppointment", 1);
                        await NotificationManager.AddNotification("ACT13", "You have {number} ", new DateTimeOffset(DateTime.Now), 0);
                        await NavigationService.NavigateAsync("CalendarAppointmentList", parameters, animated: false);
                        await NavigationService.PopupGoBackAsync();
                    }
                }
            }

        }
        #region -------------IMPLEMENTED INTERFACE----------------

        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Declared async void, so its awaits are not observed by the caller, and exceptions raised
        /// after the first await do not return to it.
        /// </summary>
        public async override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The flags are reset before parameters are read, so a value from an earlier showing
            // cannot carry over when a key is absent.
            IsCloseBtnEnabled = true;
            IsFromConversationList = false;
            IsFromAnnouncementList = false;

            // On back navigation the popup pops itself. The method then continues and still reads
            // the parameters below.
            if (NavigationMode == NavigationMode.Back)
                await NavigationService.PopupGoBackAsync();

            // Each property is overwritten only when its key is present, and otherwise keeps its
            // previous value. A value of the wrong type throws InvalidCastException at the cast.
            if (parameters.ContainsKey("UserName"))
                UserNameLocal = (string)parameters["UserName"];
            if (parameters.ContainsKey("SeafarerID"))
                UserID = (string)parameters["SeafarerID"];
            if (parameters.ContainsKey("FirstName"))
                FirstName = (string)parameters["FirstName"];

            if (parameters.ContainsKey("LastName"))
                LastName = (string)parameters["LastName"];

            if (parameters.ContainsKey("DisplayedName"))
                DisplayName = (string)parameters["DisplayedName"];
            if (parameters.ContainsKey("ProfilePicture"))
                ProfileImage = (string)parameters["ProfilePicture"];
            if (parameters.ContainsKey("CountryCode"))
                CountryCode = (string)parameters["CountryCode"];
            // IsApplicant must be read before the tab index, because the next check depends on it.
            // An IsApplicant left true from an earlier arrival also lets the index be read.
            if (parameters.ContainsKey("IsApplicant"))
                IsApplicant = (bool)parameters["IsApplicant"];
            if (IsApplicant && parameters.ContainsKey("ApplicantMainMenuTabIndex"))
                ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
            if (parameters.ContainsKey("DisplayID"))
                DisplayID = (string)parameters["DisplayID"];

            // These keys restore the list origin that ExecuteCloseCommand reports back when the
            // popup closes.
            if (parameters.ContainsKey("IsFromConversationList"))
                IsFromConversationList = (bool)parameters["IsFromConversationList"];
            if (parameters.ContainsKey("IsFromAnnouncementList"))
                IsFromAnnouncementList = (bool)parameters["IsFromAnnouncementList"];
        }
        #endregion

        #region -------------IMPLEMENTED INTERFACE----------------

        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }

        #endregion

    }

}
