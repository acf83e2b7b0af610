using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Prism.Events;
using MelviRix.Views;
using Xamarin.Forms;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Settings;
using Prism.Navigation;
using MelviRix.Models;
using Prism;
using MelviRix.Events;
using Prism.Services;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Entities;
using MelviRix.Entities.Document;
using MelviRix.PushNotification.Services;
using MelviRix.Common;
using MelviRix.Common.PageTimeoutService;

using MelviRix.Repository.DataObjects;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserProfile;
using MelviRix.Managers.Document;
using MelviRix.Managers.SeafarerSeaService;
using MelviRix.Managers.Conversation;
using MelviRix.Views.TabMenu;
using MelviRix.Managers.CalendarAppointment;
using MelviRix.Common.FileServices;
using MelviRix.Entities.CommonEntities.CalendarAppointment;
using MelviRix.Common.Common;

namespace MelviRix.ViewModels
{
    /// <summary>
    /// Main menu screen model: holds the signed-in user's profile fields and the two header tabs,
    /// and on a new navigation rebuilds the inbox alerts and the push registration for the stored
    /// user.
    /// </summary>
    public class MainMenuViewModel : BaseViewModel, INavigationAware
    {
        private string _firstName;
        private string _lastName;
        private string _displayName;
        private string _profileImage;
        private string _userID;
        private string _DisplayID;
        private string _countryCode;
        private bool _canRemove;
        private string _userLoggedOn;
        public int _selectedTab;
        private IEnumerable<TabItems> _pages;
        private TabItems _currentPage;
        private IPinStorage _pinStorage;
        private IEventAggregator _eventAggregator;
        private ISettings _settings;
        private IConversationManager _conversationManager;
        private IAnnouncementManager _announcementManager;
        private IDocumentManager _documentManager;
        private IUserProfileManager _userProfileManager;
        private INotificationRegistrationService _notificationRegistrationService;
        private ISeafarerSeaServiceManager _seafarerSeaServiceManager;
        private ICalendarAppointmentManager _calendarAppointmentManager;

        public string FirstName { get => _firstName; set => SetProperty(ref _firstName, value); }
        public string LastName { get => _lastName; set => SetProperty(ref _lastName, value); }
        public string DisplayName { get => _displayName; set => SetProperty(ref _displayName, value); }
        public string ProfileImage { get => _profileImage; set => SetProperty(ref _profileImage, value); }
        public string UserID { get => _userID; set => SetProperty(ref _userID, value); }
        public string DisplayID { get => _DisplayID; set => SetProperty(ref _DisplayID, value); }
        public string CountryCode { get => _countryCode; set => SetProperty(ref _countryCode, value); }
        public bool CanRemove { get => _canRemove; set => SetProperty(ref _canRemove, value); }
        public string UserLoggedOn { get => _userLoggedOn; set => SetProperty(ref _userLoggedOn, value); }

        public int SelectedTab
        {
            get => _selectedTab;
            set => SetProperty(ref _selectedTab, value);
        }

        public IEnumerable<TabItems> TabPages
        {
            get => _pages;
            set => SetProperty(ref _pages, value);
        }
        public TabItems CurrentPage
        {
            get => _currentPage;
            set => SetProperty(ref _currentPage, value);
        }
        public bool IsBackButtonVisible
        {
            get
            {
                return false;
            }
        }


        public MainMenuViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService,
                                INotificationManager notificationManager, ISettings settings, IPinStorage pinStorage, IEventAggregator eventAggregator, IAnnouncementManager announcementManager, IPageTimeoutService pageTimeoutService, IConversationManager conversationManager, IUserProfileManager userProfileManager,
                                INotificationRegistrationService notificationRegistrationService, IDocumentManager documentManager, ISeafarerSeaServiceManager seafarerSeaServiceManager, IPicture picture, ICalendarAppointmentManager calendarAppointmentManager)
                                : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _calendarAppointmentManager = calendarAppointmentManager;
            _pinStorage = pinStorage;
            _settings = settings;
            _eventAggregator = eventAggregator;
            _conversationManager = conversationManager;
            _announcementManager = announcementManager;
            _userProfileManager = userProfileManager;
            _notificationRegistrationService = notificationRegistrationService;
            _documentManager = documentManager;
            _seafarerSeaServiceManager = seafarerSeaServiceManager;

            List<TabItems> temp = new List<TabItems>();

            temp.Add(new TabItems
            {
                TabContent = new SideBar().Content,
                Tab = "\uF131",
                IsIcon = true
            });
            temp.Add(new TabItems
            {
                TabContent = new Views.TabMenu.Menu().Content,
                Tab = messageHelperService.GetMessage("MAIN_MENU_ITEM_LABEL_009"),
                IsIcon = false
            });

            TabPages = temp;
            ProfileImage = "user5.png";
            // The menu tab (index 1) opens first. The icon tab at index 0 holds the side bar.
            CurrentPage = TabPages.Skip(1).First();

        }

        private CancellationTokenSource tokenSource = new CancellationTokenSource();

        /// <summary>
        /// Subscribe and Unsubscribe must be called in pairs, or CustomNavigate will be called more
        /// than once per event.
        /// </summary>
        public void EventAggregatorSubscribe()
        {
            _eventAggregator.GetEvent<CustomNavigateEvent>().Subscribe(CustomNavigate);
            _eventAggregator.GetEvent<ConversationNavigateEvent>().Subscribe(CustomNavigate);
        }
        public void EventAggregatorUnsubscribe()
        {
            _eventAggregator.GetEvent<CustomNavigateEvent>().Unsubscribe(CustomNavigate);
            _eventAggregator.GetEvent<ConversationNavigateEvent>().Unsubscribe(CustomNavigate);
        }
        /// <summary>
        /// The navigation carries the full profile, so the target page can show the user without
        /// reloading it.
        /// </summary>
        private void CustomNavigate(string page)
        {
            NavigationParameters navigationParameter = new NavigationParameters();
            navigationParameter.Add("DisplayedName", DisplayName);
            navigationParameter.Add("SeafarerID", seafarerID);
            navigationParameter.Add("FirstName", FirstName);
            navigationParameter.Add("LastName", LastName);
            navigationParameter.Add("UserName", userNameInput);
            navigationParameter.Add("ProfilePicture", ProfileImage);
            navigationParameter.Add("CountryCode", CountryCode);
            navigationParameter.Add("DisplayID", DisplayID);

            // For PIN Password Replacement
            if (page.Equals("PINVerification"))
            {
                // Opening PIN verification from the menu sends it on to PIN and password
                // replacement once it succeeds.
                navigationParameter.Add("PageNavigation", "ReplacePinPasswordSelection");
            }

            // The navigation is not awaited, and with animation set to false, any exception from
            // it is not seen here.
            NavigationService.NavigateAsync(page, navigationParameter, null, false);
        }

        /// <summary>
        /// Conversation navigation adds the message draft fields to the same profile parameters.
        /// </summary>
        private void CustomNavigate(ConversationTypeModel conversationType)
        {
            NavigationParameters navigationParameter = new NavigationParameters();
            navigationParameter.Add("DisplayedName", DisplayName);
            navigationParameter.Add("SeafarerID", seafarerID);
            navigationParameter.Add("FirstName", FirstName);
            navigationParameter.Add("LastName", LastName);
            navigationParameter.Add("UserName", userNameInput);
            navigationParameter.Add("ProfilePicture", ProfileImage);
            navigationParameter.Add("CountryCode", CountryCode);
            navigationParameter.Add("DisplayID", DisplayID);
            navigationParameter.Add("MessageType", conversationType.MessageType);
            navigationParameter.Add("SelectedRecipients", conversationType.SelectedRecipients);
            navigationParameter.Add("Subject", conversationType.Subject);
            navigationParameter.Add("MessageBody", conversationType.MessageBody);
            NavigationService.NavigateAsync(conversationType.Page, navigationParameter, null, false);
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // Clearing the marker tells other code that this page is no longer current.
            // OnNavigatingTo sets it again.
            App.CurrentViewModel = "";
        }

        private async Task RegisterPushNotification(string userID)
        {
            try
            {
                // Cancelling the previous source first means an older pending registration that
                // has not started yet will not run. The token is only given to Task.Run, so work
                // that is already running is not stopped.
                tokenSource.Cancel();
                tokenSource = new CancellationTokenSource();
                CancellationToken token = tokenSource.Token;

                // Any exception from fetching tags or registering is swallowed by the empty catch.
                // The menu keeps loading whether or not registration worked.
                await Task.Run(async () =>
                {
                    var tags = await _notificationRegistrationService.GetTags();

                    // The device is tagged by user and by a shared announcement tag on top of the
                    // tags the service already holds, so pushes can reach one user or everyone.
                    tags.Add("user:" + userID);
                    tags.Add("announcement:all");

                    Task<bool> resultToken = _notificationRegistrationService.RegisterDeviceAsync(tags.ToArray());

                    await Task.WhenAll(resultToken);

                    var result1 = resultToken.Result;
                }, token);
            }
            catch
            {
            }
        }

        private async Task DeRegisterPushNotification()
        {
            try
            {
                await Task.Run(async () =>
                {
                    // These two values are read but not passed to DeregisterDeviceAsync, which
                    // takes no arguments.
                    var userId = PinStorage.RetrieveUserID();
                    var seafarerID = Settings.GetValue("SeafarerID");

                    Task resultDeregisterToken = _notificationRegistrationService.DeregisterDeviceAsync();

                    await Task.WhenAll(resultDeregisterToken);
                });
            }
            catch (Exception e)
            {
            }
        }

        string userNameInput = string.Empty;
        string seafarerID = string.Empty;
        /// <summary>
        /// Runs on every arrival at this page. Profile values from the parameters are mirrored into
        /// the Base* properties so the shared base view model sees the same user as this page.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            App.CurrentViewModel = "MainMenuViewModel";

            UserID = string.Empty;

            var retrieveID = _pinStorage.RetrieveUserID();


            if (parameters.ContainsKey("UserName"))
            {
                userNameInput = (string)parameters["UserName"];
                UserLoggedOn = userNameInput;
                BaseUserName = userNameInput;
            }

            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
                BaseFirstName = FirstName;
            }

            if (parameters.ContainsKey("SeafarerID"))
            {
                seafarerID = (string)parameters["SeafarerID"];
                BaseSeafarerID = seafarerID;
            }

            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (string)parameters["DisplayedName"];
                BaseDisplayName = DisplayName;
            }
            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
                BaseLastName = LastName;
            }
            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
                BaseProfileImage = ProfileImage;
            }
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
                BaseCountryCode = CountryCode;
            }


            // Both branches build the same text. With an empty first or last name, the display
            // name gets a leading or trailing space, for example " Smith".
            if (!String.IsNullOrEmpty(FirstName) && !String.IsNullOrEmpty(LastName))
            {
                DisplayName = FirstName + " " + LastName;
                BaseDisplayName = DisplayName;
            }
            else
            {
                DisplayName = FirstName + " " + LastName;
                BaseDisplayName = DisplayName;
            }

            UserID = seafarerID;

            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }
            else
            {

                // Used when no DisplayID is passed. With an empty seafarer ID, this gives
                // "Seafarer ID " with nothing after it.
                DisplayID = "Seafarer ID " + UserID;
            }
            BaseDisplayID = DisplayID;


            // Remove is enabled only for the user whose ID is in PIN storage. This is the same
            // match that gates push registration on a new navigation.
            if (userNameInput == retrieveID)
            {
                CanRemove = true;
            }
            else
            {
                CanRemove = false;
            }

            // Subscribers such as the tab contents get the profile through this event, because the
            // tabs are built from the content of other views and not bound to this model.
            _eventAggregator.GetEvent<MainMenuParametersEvent>().Publish(new MainMenuEntity
            {
                FirstName = FirstName,
                LastName = LastName,
                SeafarerID = seafarerID,
                UserName = userNameInput,
                DisplayedName = DisplayName,
                ProfileImage = ProfileImage,
                CountryCode = CountryCode,
                DisplayID = DisplayID
            });

            #region Notification
            #region For Notification Deletion
            // The alert and push work below runs only when Prism supplies a navigation mode;
            // without that key the page just shows the profile.
            if (parameters.ContainsKey("__NavigationMode"))
            {
                if ((NavigationMode)parameters["__NavigationMode"] == NavigationMode.Back)
                {
                    var updateContactAddressResult = await _userProfileManager.CheckIfUserHasUpdatedContactAddressInformation();
                    if(!updateContactAddressResult.Result)
                    {
                        BaseIsContactAddressInfoUpdated = true;
                    }
                }

                // A new navigation is a fresh arrival at the menu, so the local alerts are rebuilt
                // here. A back navigation only rechecks the contact address flag.
                if ((NavigationMode)parameters["__NavigationMode"] == NavigationMode.New)
                {
                    bool isFromWalkthrough = false;
                    if (parameters.ContainsKey("IsFromWalkthrough"))
                        isFromWalkthrough = Convert.ToBoolean(parameters["IsFromWalkthrough"]);
                    
                    // Arriving from the walkthrough keeps the stored notifications, conversations
                    // and announcements. Any other new arrival clears all three before they are
                    // refilled below.
                    if (!isFromWalkthrough)
                    {
                        this.NotificationManager.DeleteAllNotifications();
                        _conversationManager.DeleteAllConversation();
                        _announcementManager.DeleteAllAnnouncements();
                    }

                    // Push registration and the remote alert checks run only when the stored PIN
                    // user is the same as the user name passed in. Anyone else only gets the
                    // contact address check.
                    if (retrieveID == this.UserLoggedOn)
                    {
                        // Deregistration is awaited before registration so the device ends up with
                        // only the new tag set. Both helpers swallow their own exceptions, so a
                        // failure here never stops the alert checks.
                        await DeRegisterPushNotification();
                        await RegisterPushNotification(retrieveID);

                        // The same contact check sets the opposite flag in each branch. When it
                        // returns true, BaseIsContactAddressInfoUpdated is set to false and the
                        // popup forces an update. When it returns false, the flag becomes true.
                        var updateContactAddressResult = await _userProfileManager.CheckIfUserHasUpdatedContactAddressInformation();
                        if (updateContactAddressResult.Result)
                        {
                            NavigationParameters navigationParameter = new NavigationParameters();
                            navigationParameter.Add("DisplayedName", DisplayName);
                            navigationParameter.Add("SeafarerID", seafarerID);
                            navigationParameter.Add("FirstName", FirstName);
                            navigationParameter.Add("LastName", LastName);
                            navigationParameter.Add("UserName", userNameInput);
                            navigationParameter.Add("ProfilePicture", ProfileImage);
                            navigationParameter.Add("CountryCode", CountryCode);
                            navigationParameter.Add("DisplayID", DisplayID);
                            BaseIsContactAddressInfoUpdated = false;

                            // The popup push is queued on the UI thread and not awaited. The alert
                            // checks below go on running while it opens.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationService.PushPopupPageAsync("ForceContactUserInfoUpdatePopUp", navigationParameter);
                            });
                        }
                        else
                        {
                            BaseIsContactAddressInfoUpdated = true;
                        }

                        #region Conversation
                        //Conversation
                        var resultUnreadConversations = await _conversationManager.GetConversationsTest(retrieveID);
                        // The unread message alert uses the date of the last unread message
                        // instead of now, unlike the document, service and appointment alerts
                        // below.
                        if (resultUnreadConversations.UnreadCount > 0)
                        {
                            await NotificationManager.AddNotification("ACT01", "You have {number} unread message(s)",
                                resultUnreadConversations.LastUnreadMessageDate, resultUnreadConversations.UnreadCount);
                        }
                        #endregion

                        #region Announcement
                        // The "alsdate" setting marks where the news count starts. If the setting
                        // is missing or cannot be parsed, the start falls back to one year before
                        // now.
                        string alsdateValue = _settings.GetValue("alsdate");
                        DateTimeOffset yearOfToday = DateTimeOffset.Now.AddYears(-1);
                        if (!DateTimeOffset.TryParse(alsdateValue, out yearOfToday))
                        {
                            yearOfToday = DateTimeOffset.Now.AddYears(-1);
                        }
                        //Announcements
                        var resultUnreadAnnouncement = await _announcementManager.GetAnnouncementsTest(retrieveID, yearOfToday);
                        if (resultUnreadAnnouncement.UnreadCount > 0)
                        {
                            await NotificationManager.AddNotification("ACT02", "You have {number} new News Feed",
                                resultUnreadAnnouncement.LastUnreadAnnouncementDate, resultUnreadAnnouncement.UnreadCount);
                        }
                        #endregion

                        #region Document Validity

                        var remotePerStatusResult = await _documentManager.GetDocumentPerStatusByUsername();
                        int expired = 0, soonToExpire = 0;
                        // Document alerts are built only when the remote call returns status 0.
                        // Any other status gives no expired or soon-to-expire alert at all.
                        if (remotePerStatusResult.StatusCode == 0)
                        {
                            SeafarerDocumentByStatusesEntity remotePerStatus = remotePerStatusResult;
                            string hasSeenExpiredDocuments = _settings.GetValue("HasSeenExpiredDocuments");
                            // A non-empty "HasSeen..." setting suppresses that alert. The same
                            // pattern gates every alert kind below.
                            if (String.IsNullOrEmpty(hasSeenExpiredDocuments))
                            {
                                // If no "Expired" status entry comes back, the count is 0 and no
                                // alert is added.
                                var statusExpired = remotePerStatus.Statuses.FirstOrDefault(x => x.Status == "Expired");
                                expired = statusExpired != null ? statusExpired.DocumentCount : 0;
                                if (expired > 0)
                                {
                                    // The {number} placeholder is left in the label, and the count
                                    // is passed separately to AddNotification. For example, a
                                    // count of 3 gives "You have {number} Expired Documents" with
                                    // a count of 3.
                                    string expiredLabel = "You have {number} Expired ";
                                    if (expired == 1)
                                    {
                                        expiredLabel += "Document";
                                    }
                                    else if (expired > 1)
                                    {
                                        expiredLabel += "Documents";
                                    }
                                    await NotificationManager.AddNotification("ACT03", expiredLabel, DateTime.Now, expired);
                                }
                            }
                            string hasSeenSoonToExpireDocuments = _settings.GetValue("HasSeenSoonToExpireDocuments");
                            if (String.IsNullOrEmpty(hasSeenSoonToExpireDocuments))
                            {
                                var statusSoonToExpire = remotePerStatus.Statuses.FirstOrDefault(x => x.Status == "SoonToExpire");
                                soonToExpire = statusSoonToExpire != null ? statusSoonToExpire.DocumentCount : 0;
                                if (soonToExpire > 0)
                                {
                                    string soonToExpireLabel = "You have {number} Soon to Expire ";
                                    if (soonToExpire == 1)
                                    {
                                        soonToExpireLabel += "Document";
                                    }
                                    else if (soonToExpire > 1)
                                    {
                                        soonToExpireLabel += "Documents";
                                    }
                                    await NotificationManager.AddNotification("ACT04", soonToExpireLabel, DateTime.Now, soonToExpire);
                                }
                            }
                        }
                        #endregion

                        #region Planned Service
                        //Remote call here
                        var plannedServiceResult = await _seafarerSeaServiceManager.GetPlannedServicesCountPerUser();
                        if (plannedServiceResult.StatusCode == 0)
                        {
                            PlannedServiceCountEntity plannedService = plannedServiceResult;
                            string hasSeenPlannedService = _settings.GetValue("HasSeenPlannedService");
                            if (String.IsNullOrEmpty(hasSeenPlannedService))
                            {
                                int plannedSeaServiceCount = 0;
                                // Inner status code 24 is treated as no data here. The count stays
                                // 0, and the stored planned sea service list is left as it was.
                                if (plannedService != null && plannedService.StatusCode != 24)
                                {
                                    plannedSeaServiceCount = plannedService.response.Count;
                                    this.NotificationManager.NotificationListPlannedSeaservice = plannedService.list;
                                }

                                if (plannedSeaServiceCount > 0)
                                {
                                    string plannedSeaServiceLabel = "You have {number} Planned ";
                                    if (plannedSeaServiceCount == 1)
                                    {
                                        plannedSeaServiceLabel += "Seaservice";
                                    }
                                    else if (plannedSeaServiceCount > 1)
                                    {
                                        plannedSeaServiceLabel += "Seaservices";
                                    }
                                    await NotificationManager.AddNotification("ACT05", plannedSeaServiceLabel, DateTime.Now, plannedSeaServiceCount);
                                }
                            }

                            #region Planned Course (Lectures)
                            // The course count is fetched only when the outer planned service call
                            // returned status 0 and its HasSeen flag is empty. A failed sea
                            // service call therefore also hides the course alert.
                            string hasSeenCoursePlannedService = _settings.GetValue("HasSeenCoursePlannedService");
                            if (String.IsNullOrEmpty(hasSeenCoursePlannedService))
                            {
                                var plannedCourseResult = await _seafarerSeaServiceManager.GetPlannedCourseCountPerUser();
                                PlannedCourseCountEntity plannedCourse = plannedCourseResult;
                                int plannedLectureCount = 0;
                                // The course result is not checked for status 0 the way the other
                                // results are. Only a null result or code 24 leaves the count at
                                // 0.
                                if (plannedCourse != null && plannedCourse.StatusCode != 24)
                                {
                                    plannedLectureCount = plannedCourse.response.Count;
                                    this.NotificationManager.NotificationListPlannedCourse = plannedCourse.list;
                                }
                                if (plannedLectureCount > 0)
                                {
                                    string plannedLectureLabel = "You have {number} Planned ";
                                    if (plannedLectureCount == 1)
                                    {
                                        plannedLectureLabel += "Course";
                                    }
                                    else if (plannedLectureCount > 1)
                                    {
                                        plannedLectureLabel += "Courses";
                                    }
                                    await NotificationManager.AddNotification("ACT06", plannedLectureLabel, DateTime.Now, plannedLectureCount);
                                }
                            }
                            #endregion
                        }
                        #endregion

                        #region Payslip
                        var resultPaySlipCount = await _seafarerSeaServiceManager.GetPayrollCount();
                        NewPaySlipNotifEntity remotePayslip = resultPaySlipCount;

                        // This read of remotePayslip happens before any null check, unlike the
                        // later `?.` check.
                        if (remotePayslip.StatusCode == 0)
                        {
                            string hasSeenPayslip = _settings.GetValue("HasSeenPayslip");
                            if(string.IsNullOrEmpty(hasSeenPayslip))
                            {
                                int payslipCount = 0;
                                string payslipCountLabel = "You have {number} ";

                                // The GetPaySlip result is not used here. The alert count comes
                                // only from the remote payslip count.
                                var result = await NotificationManager.GetPaySlip();
                                if (remotePayslip?.StatusCode == 0)
                                {
                                    payslipCount = remotePayslip.count;
                                }

                                if (payslipCount > 0)
                                {
                                    if (payslipCount == 1)
                                    {
                                        payslipCountLabel += "Payslip";
                                    }
                                    else if (payslipCount > 1)
                                    {
                                        payslipCountLabel += "Payslips";
                                    }

                                    await NotificationManager.AddNotification("ACT07", payslipCountLabel, DateTime.Now, payslipCount);
                                }
                            }
                        }
                        #endregion

                        #region New Documents / Courses Validations

                        var resultNewDocumentCount = await _seafarerSeaServiceManager.GetNewDocumentsCount();

                        NewDocumentsCountEntity remoteNewDocumentsCount = resultNewDocumentCount;

                        // Each of the CBT, CRS and OCS entries needs its own status 0 and an empty
                        // HasSeen setting. A type missing from the response adds no alert for that
                        // type.
                        if (remoteNewDocumentsCount != null)
                        {
                            Response cbtCount = remoteNewDocumentsCount.response.Where(x => x.Type == "CBT").FirstOrDefault();
                            if (cbtCount?.StatusCode == 0 && String.IsNullOrEmpty(_settings.GetValue("HasSeenCBT")))
                            {
                                int cbtDocumentCount = 0;
                                string cbtDocumentLabel = "You have {number} ";

                                var cbtResult = await NotificationManager.GetCBT();

                                if (cbtCount?.StatusCode == 0)
                                {
                                    cbtDocumentCount = cbtCount.DocumentCOunt;
                                }

                                // CBT uses the same label for one and for many. For example, a
                                // count of 2 gives "You have {number} CBT".
                                if (cbtDocumentCount > 0)
                                {
                                    if (cbtDocumentCount == 1)
                                    {
                                        cbtDocumentLabel += "CBT";
                                    }
                                    else if (cbtDocumentCount > 1)
                                    {
                                        cbtDocumentLabel += "CBT";
                                    }

                                    // Every alert except unread messages and news uses the current
                                    // time as its date.
                                    await NotificationManager.AddNotification("ACT08", cbtDocumentLabel, DateTime.Now, cbtDocumentCount);
                                }
                            }

                            Response crsCount = remoteNewDocumentsCount.response.Where(x => x.Type == "CRS").FirstOrDefault();
                            if (crsCount?.StatusCode == 0 && String.IsNullOrEmpty(_settings.GetValue("HasSeenCRS")))
                            {
                                int crsCourseCount = 0;
                                string crsCourseLabel = "You have {number} ";

                                var crsResult = await NotificationManager.GetCRS();

                                if (crsCount?.StatusCode == 0)
                                {
                                    crsCourseCount = crsCount.DocumentCOunt;
                                }

                                if (crsCourseCount > 0)
                                {
                                    if (crsCourseCount == 1)
                                    {
                                        crsCourseLabel += "Course";
                                    }
                                    else if (crsCourseCount > 1)
                                    {
                                        crsCourseLabel += "Courses";
                                    }

                                    await NotificationManager.AddNotification("ACT09", crsCourseLabel, DateTime.Now, crsCourseCount);
                                }
                            }

                            Response ocsCount = remoteNewDocumentsCount.response.Where(x => x.Type == "OCS").FirstOrDefault();
                            if (ocsCount?.StatusCode == 0 && String.IsNullOrEmpty(_settings.GetValue("HasSeenOCS")))
                            {
                                int ocsCourseCount = 0;
                                string ocsCourseLabel = "You have {number} ";

                                var ocsResult = await NotificationManager.GetOCS();

                                if (ocsCount?.StatusCode == 0)
                                {
                                    ocsCourseCount = ocsCount.DocumentCOunt;
                                }

                                if (ocsCourseCount > 0)
                                {
                                    if (ocsCourseCount == 1)
                                    {
                                        ocsCourseLabel += "Offshore Course";
                                    }
                                    else if (ocsCourseCount > 1)
                                    {
                                        ocsCourseLabel += "Offshore Courses";
                                    }

                                    await NotificationManager.AddNotification("ACT10", ocsCourseLabel, DateTime.Now, ocsCourseCount);
                                }
                            }
                        }
                        #endregion

                        #region Notification for Appointment Notification

                        // Each appointment status is queried separately by its enum value
                        // converted to int. Each gets an alert only when its response is present
                        // and has status 0.
                        var cancelledApptResponse = await _calendarAppointmentManager.GetAppointmentNotSeen(Convert.ToInt32(AppointmentDetails.AppointStatus.Cancelled));
                        if (cancelledApptResponse.response != null && cancelledApptResponse.response.StatusCode == 0)
                        {
                            int cancelledApptCount = 0;
                            // This inner check is always true, because the outer condition already
                            // requires status 0. The count and list are therefore always taken
                            // from a response that passed.
                            if (cancelledApptResponse.response.StatusCode != 24)
                            {
                                cancelledApptCount = cancelledApptResponse.response.Count;
                                this.NotificationManager.NotificationListCancelledAppointment = cancelledApptResponse.list;
                            }

                            if (cancelledApptCount > 0)
                            {
                                string cancelledApptLabel = "You have {number} cancelled ";
                                if (cancelledApptCount == 1)
                                {
                                    cancelledApptLabel += "appointment";
                                }
                                else if (cancelledApptCount > 1)
                                {
                                    cancelledApptLabel += "appointments";
                                }
                                // Alert codes ACT01 to ACT13 name the alert kinds. A given code is
                                // only ever used for one kind here.
                                await NotificationManager.AddNotification("ACT11",
                                                                              cancelledApptLabel, DateTime.Now, cancelledApptCount);
                            }
                        }

                        var acceptedApptResponse = await _calendarAppointmentManager.GetAppointmentNotSeen(Convert.ToInt32(AppointmentDetails.AppointStatus.Accepted));
                        if (acceptedApptResponse.response != null && acceptedApptResponse.response.StatusCode == 0)
                        {
                            int acceptedCount = 0;
                            if (acceptedApptResponse.response.StatusCode != 24)
                            {
                                acceptedCount = acceptedApptResponse.response.Count;
                                this.NotificationManager.NotificationListAcceptedAppointment = acceptedApptResponse.list;
                            }

                            if (acceptedCount > 0)
                            {
                                string acceptedApptLabel = "You have {number} accepted ";
                                if (acceptedCount == 1)
                                {
                                    acceptedApptLabel += "appointment";
                                }
                                else if (acceptedCount > 1)
                                {
                                    acceptedApptLabel += "appointments";
                                }
                                await NotificationManager.AddNotification("ACT12",
                                                                              acceptedApptLabel, DateTime.Now, acceptedCount);
                            }
                        }

                        var rescheduledApptResponse = await _calendarAppointmentManager.GetAppointmentNotSeen(Convert.ToInt32(AppointmentDetails.AppointStatus.Rescheduled));
                        if (rescheduledApptResponse.response != null && rescheduledApptResponse.response.StatusCode == 0)
                        {
                            int rescheduledCount = 0;
                            if (rescheduledApptResponse.response.StatusCode != 24)
                            {
                                rescheduledCount = rescheduledApptResponse.response.Count;
                                this.NotificationManager.NotificationListRescheduledAppointment = rescheduledApptResponse.list;
                            }

                            if (rescheduledCount > 0)
                            {
                                string rescheduledApptLabel = "You have {number} rescheduled ";
                                if (rescheduledCount == 1)
                                {
                                    rescheduledApptLabel += "appointment";
                                }
                                else if (rescheduledCount > 1)
                                {
                                    rescheduledApptLabel += "appointments";
                                }
                                await NotificationManager.AddNotification("ACT13",
                                                                              rescheduledApptLabel, DateTime.Now, rescheduledCount);
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        var updateContactAddressResult = await _userProfileManager.CheckIfUserHasUpdatedContactAddressInformation();
                        if (updateContactAddressResult.Result)
                        {
                            // DisplayID is not passed in this branch, unlike the stored-user
                            // branch above.
                            NavigationParameters navigationParameter = new NavigationParameters();
                            navigationParameter.Add("DisplayedName", DisplayName);
                            navigationParameter.Add("SeafarerID", seafarerID);
                            navigationParameter.Add("FirstName", FirstName);
                            navigationParameter.Add("LastName", LastName);
                            navigationParameter.Add("UserName", userNameInput);
                            navigationParameter.Add("ProfilePicture", ProfileImage);
                            navigationParameter.Add("CountryCode", CountryCode);


                            BaseIsContactAddressInfoUpdated = false;
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationService.PushPopupPageAsync("ForceContactUserInfoUpdatePopUp", navigationParameter);
                            });
                        }
                    }
                }
            }

            #endregion
            #endregion
        }
    }
}
