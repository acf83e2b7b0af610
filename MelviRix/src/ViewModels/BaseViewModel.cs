/*
 * Base view model for Prism pages. It carries the user's identity fields from page to page as
 * navigation parameters, runs a page-timeout timer that logs the user out, keeps a live
 * notification list behind a badge, and performs logout. On arrival, OnNavigatingTo resets the
 * per-page flags and reads the applicant flag. For a new navigation of a non-applicant it then
 * runs SubscribeToNotificationCommand, whose change callback recomputes the count and the badge.
 * OnNavigatedTo copies the identity parameters into properties and starts the timer;
 * OnNavigatedFrom stops it, and Destroy disposes the notification subscription.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using MvvmHelpers;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;
using MelviRix.Repository;
using MelviRix.Repository.DataObjects;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Realms;
using Xamarin.Forms;

namespace MelviRix.ViewModels
{
    public class BaseViewModel : BindableBase, INavigationAware, IDestructible
    {
        #region --- Services ---

        /// <summary>
        /// Services stay null unless a constructor or a derived class assigns them, which is why
        /// the navigation handlers null-check PageTimeoutService and Picture.
        /// </summary>
        protected IPageDialogService PageDialogService;
        protected IMessageHelper MessageHelperService;
        protected INavigationService NavigationService;
        protected INotificationManager NotificationManager;
        protected IConversationManager ConversationManager;
        protected IAnnouncementManager AnnouncementManager;
        protected IPinStorage PinStorage;
        protected ISettings Settings;
        protected INotificationRegistrationService NotificationRegistrationService;
        protected IPageTimeoutService PageTimeoutService;
        protected IPicture Picture;

        #endregion

        #region --- Public Properties ---

        public bool BaseIsFromConversationList { get; set; }

        public bool BaseIsFromAnnouncementList { get; set; }

        /// <summary>
        /// Stays null until OnNavigatingTo runs, which always assigns a value. Code that reads
        /// .Value, such as ExecuteLogOut, relies on that having happened.
        /// </summary>
        private bool? _BaseIsApplicant = null;
        public bool? BaseIsApplicant
        {
            get { return _BaseIsApplicant; }
            set { SetProperty(ref _BaseIsApplicant, value); }
        }

        private bool _appointmentListIconVisibility;
        public bool AppointmentListIconVisibility
        {
            get { return _appointmentListIconVisibility; }
            set { SetProperty(ref _appointmentListIconVisibility, value); }
        }

        /// <summary>
        /// Defaults to true, so NotificationPopupCommand opens the regular popup unless a derived
        /// page sets this to false.
        /// </summary>
        private bool _BaseIsContactAddressInfoUpdated = true;
        public bool BaseIsContactAddressInfoUpdated
        {
            get
            {
                return _BaseIsContactAddressInfoUpdated;
            }

            set
            {
                SetProperty(ref _BaseIsContactAddressInfoUpdated, value);
            }
        }

        private string _baseFirstName;
        public string BaseFirstName
        {
            get { return _baseFirstName; }
            set
            {
                SetProperty(ref _baseFirstName, value);
            }
        }

        private string _baseLastName;
        public string BaseLastName
        {
            get { return _baseLastName; }
            set
            {
                SetProperty(ref _baseLastName, value);
            }
        }

        private string _baseSeafarerID;
        public string BaseSeafarerID
        {
            get { return _baseSeafarerID; }
            set { SetProperty(ref _baseSeafarerID, value); }
        }

        private string _baseUserName;
        public string BaseUserName
        {
            get { return _baseUserName; }
            set
            {
                SetProperty(ref _baseUserName, value);
            }
        }

        private string _baseDisplayName;
        public string BaseDisplayName
        {
            get { return _baseDisplayName; }
            set
            {
                SetProperty(ref _baseDisplayName, value);
            }
        }

        private string _baseProfileImage;
        public string BaseProfileImage
        {
            get { return _baseProfileImage; }
            set
            {
                SetProperty(ref _baseProfileImage, value);
            }
        }

        private string _baseCountryCode;
        public string BaseCountryCode
        {
            get { return _baseCountryCode; }
            set { SetProperty(ref _baseCountryCode, value); }
        }

        /// <summary>
        /// Set around logout so the view can show progress; ExecuteLogOut clears it on both its
        /// success and failure paths.
        /// </summary>
        private bool _isBusy = false;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }


        private string _BaseDisplayID;
        public string BaseDisplayID
        {
            get
            {
                return _BaseDisplayID;
            }

            set
            {
                SetProperty(ref _BaseDisplayID, value);
            }
        }
        #endregion

        #region --- Subscribe For Notification ---

        /// <summary>
        /// Receives the notification subscription in ExecuteSubscribeToNotificationCommand; Destroy
        /// clears it, which disposes whatever it holds.
        /// </summary>
        public CompositeDisposable SubscriptionDisposables = new CompositeDisposable();
        /// <summary>
        /// Observable.Interval is cold, so nothing ticks until something subscribes; each
        /// subscriber then gets 0, 1, 2, … every five seconds.
        /// </summary>
        public IObservable<long> NotificationObservable;
        public bool SetupForNotification { get; set; }
        /// <summary>
        /// Rebuilt in full on every change callback rather than patched, so it always mirrors the
        /// latest result set.
        /// </summary>
        public ObservableRangeCollection<NotificationDto> Notifications { get; set; } = new ObservableRangeCollection<NotificationDto>();
        private int _notificationCount = 0;
        public int NotificationCount
        {
            get { return _notificationCount; }
            private set { SetProperty(ref _notificationCount, value); }
        }

        private bool _isNotificationVisible = false;
        public bool IsNotificationVisible
        {
            get { return _isNotificationVisible; }
            private set { SetProperty(ref _isNotificationVisible, value); }
        }

        private bool _helpVibility = false;

        public bool HelpVisibility
        {
            get
            {
                return _helpVibility;
            }

            set
            {
                SetProperty(ref _helpVibility, value);
            }
        }
        #endregion

        #region --- Constructor ---

        /// <summary>
        /// Leaves every service null and notifications switched off.
        /// </summary>
        public BaseViewModel()
        {
            SetupForNotification = false;
        }

        /// <summary>
        /// The two- and three-argument overloads leave SetupForNotification at its default false
        /// and NotificationManager null, so the subscribe command does nothing for these pages.
        /// </summary>
        public BaseViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
        }

        public BaseViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService, IMessageHelper messageHelperService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            MessageHelperService = messageHelperService;
        }

        /// <summary>
        /// Any constructor that is given a notification manager also turns on SetupForNotification
        /// and creates the five-second interval.
        /// </summary>
        public BaseViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            MessageHelperService = messageHelperService;
            NotificationManager = notificationManager;
            SetupForNotification = true;
            NotificationObservable = Observable.Interval(TimeSpan.FromSeconds(5));
        }

        /// <summary>
        /// Only this overload assigns AnnouncementManager, ConversationManager, PinStorage,
        /// Settings and NotificationRegistrationService here, and ExecuteLogOut dereferences them
        /// without null checks.
        /// </summary>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
        public BaseViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            IPinStorage pinStorage,
            ISettings settings,
            INotificationRegistrationService notificationRegistrationService,
             IPageTimeoutService pageTimeoutService,
             IPicture picture)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            MessageHelperService = messageHelperService;
            NotificationManager = notificationManager;
            ConversationManager = conversationManager;
            AnnouncementManager = announcementManager;
            PinStorage = pinStorage;
            Settings = settings;
            NotificationRegistrationService = notificationRegistrationService;
            PageTimeoutService = pageTimeoutService;
            Picture = picture;
            SetupForNotification = true;
            NotificationObservable = Observable.Interval(TimeSpan.FromSeconds(5));

        }
        #endregion

        #region --- On Navigate Methods --- 

        public virtual void OnNavigatedFrom(NavigationParameters parameters)
        {
            // Unboxes the entry stored under "__NavigationMode", so that entry must hold a
            // NavigationMode value.
            NavigationMode = (NavigationMode)parameters["__NavigationMode"];

            // stop timer when navigating away
            if (PageTimeoutService != null)
            {
                PageTimeoutService.StopTimer();
            }

            // Runs on every departure, after the timer is stopped.
            DisposeCommand?.Execute();
        }

        public virtual void OnNavigatedTo(NavigationParameters parameters)
        {
            NavigationMode = (NavigationMode)parameters["__NavigationMode"];

            // Cleared on every arrival, before any parameters are read.
            App.CurrentViewModel = "";

            if (Picture != null)
            {
                Picture.RemoveImageCache();
            }

            // Each identity property is overwritten only when its key is present. Missing keys
            // keep the previous value, so returning to a page with fewer parameters keeps the old
            // identity.
            if (parameters.ContainsKey("UserName"))
            {
                BaseUserName = (string)parameters["UserName"];
            }

            if (parameters.ContainsKey("SeafarerID"))
            {
                BaseSeafarerID = (string)parameters["SeafarerID"];
            }

            if (parameters.ContainsKey("FirstName"))
            {
                BaseFirstName = (string)parameters["FirstName"];
            }

            if (parameters.ContainsKey("LastName"))
            {
                BaseLastName = (string)parameters["LastName"];
            }

            if (parameters.ContainsKey("DisplayedName"))
            {

                BaseDisplayName = (string)parameters["DisplayedName"];
            }

            if (parameters.ContainsKey("ProfilePicture"))
            {
                BaseProfileImage = (string)parameters["ProfilePicture"];
            }

            if (parameters.ContainsKey("CountryCode"))
            {
                BaseCountryCode = (string)parameters["CountryCode"];
            }

            if (parameters.ContainsKey("DisplayID"))
            {
                BaseDisplayID = (string)parameters["DisplayID"];
            }

            // start timer when navigated to the page
            if (PageTimeoutService != null)
            {
                PageTimeoutService.StartTimer();
                // Assigned after StartTimer. The action stops the timer first so it cannot fire
                // again during logout, then marshals to the main thread because it shows an alert
                // and navigates.
                PageTimeoutService.TimeoutAction = () =>
                {
                    PageTimeoutService.StopTimer();

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await TimeoutLogoutAsync();
                    });
                };
            }

        }

        /// <summary>
        /// Runs before OnNavigatedTo. It resets the applicant, help and appointment-icon flags, so
        /// a page shows them only if its parameters or a derived override set them again.
        /// </summary>
        public virtual void OnNavigatingTo(NavigationParameters parameters)
        {
            NavigationMode = (NavigationMode)parameters["__NavigationMode"];

            BaseIsApplicant = false;
            HelpVisibility = false;
            AppointmentListIconVisibility = false;

            if (parameters.ContainsKey("IsApplicant"))
            {
                BaseIsApplicant = (bool)parameters["IsApplicant"];
            }

            // Only the presence of the key counts: any value under "IsNewApplicant", even false,
            // makes BaseIsApplicant true and overrides "IsApplicant".
            if (parameters.ContainsKey("IsNewApplicant"))
            {
                BaseIsApplicant = parameters.ContainsKey("IsNewApplicant");
            }

            // Subscribes only for fresh navigations, not back navigations, so returning to a page
            // keeps its existing subscription. For example, IsApplicant=true with mode New skips
            // the subscription.
            if (NavigationMode == NavigationMode.New)
            {
                if (!BaseIsApplicant.Value)
                {
                    SubscribeToNotificationCommand?.Execute();
                }
            }

        }

        #endregion

        #region --- Notification Badge ---

        private NavigationMode _navigationMode;
        public NavigationMode NavigationMode
        {
            get
            {
                return _navigationMode;
            }

            set
            {
                SetProperty(ref _navigationMode, value);
            }
        }

        DelegateCommand _subscribeToNotificationCommand;

        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<Pending>")]
        private Color _notificationBadgeColor = Color.Transparent;

        public Color NotificationBadgeColor
        {
            get
            {
                return _notificationBadgeColor;
            }

            set
            {
                SetProperty(ref _notificationBadgeColor, value);
            }
        }

        /// <summary>
        /// Created lazily and cached. Because the delegate is async, Execute returns before the
        /// notifications have been fetched.
        /// </summary>
        public DelegateCommand SubscribeToNotificationCommand =>
           _subscribeToNotificationCommand ?? (_subscribeToNotificationCommand = new DelegateCommand(async () => await ExecuteSubscribeToNotificationCommand()));

        async Task ExecuteSubscribeToNotificationCommand()
        {
            // Replaces the container reference, so Destroy later clears the disposables added
            // after this point.
            SubscriptionDisposables = new CompositeDisposable();
            IsNotificationVisible = false;
            Notifications.Clear();
            NotificationBadgeColor = Color.Transparent;

            if (NotificationManager != null)
            {
                var results = await NotificationManager.GetNotifications();

                // The callback runs on the initial result and on every later change. Each time, it
                // rebuilds the list from the sender and derives the count and the badge from it.
                results.SubscribeForNotifications((sender, changes, error) =>
                 {
                     Notifications.Clear();
                     IsNotificationVisible = false;

                     Notifications.AddRange(sender, NotifyCollectionChangedAction.Add);
                     // Counts entries that have any pending items, not the total of items. For
                     // example, entries with counts 2, 0 and 5 give NotificationCount 2.
                     NotificationCount = Notifications.Where(x => x.Count > 0).Count();

                     if (NotificationCount > 0)
                     {
                         // Visibility was reset to false at the start of the callback, so this
                         // branch runs whenever the count is positive and turns the badge red.
                         if (!IsNotificationVisible)
                         {
                             IsNotificationVisible = true;
                             NotificationBadgeColor = Color.FromHex("#C41919");
                         }
                     }
                     else
                     {
                         IsNotificationVisible = false;
                     }

                     // Pushes the same entry count to the manager on every change, including zero.
                     NotificationManager.SetBadge(NotificationCount);

                 }).DisposeWith(SubscriptionDisposables);

            }

        }

        #endregion

        DelegateCommand _disposeCommand;

        public DelegateCommand DisposeCommand =>
            _disposeCommand ?? (_disposeCommand = new DelegateCommand(ExecuteDisposeCommand));

        void ExecuteDisposeCommand()
        {
        }

        DelegateCommand _notificationPopupCommand;

        public DelegateCommand NotificationPopupCommand =>
           _notificationPopupCommand ?? (_notificationPopupCommand = new DelegateCommand(async () => await ExecuteNotificationPopupCommand()));

        /// <summary>
        /// Passes the current identity fields on to the popup so the next page can fill its own
        /// Base properties through OnNavigatedTo.
        /// </summary>
        async Task ExecuteNotificationPopupCommand()
        {

            var parameters = new NavigationParameters();
            parameters.Add("DisplayedName", BaseDisplayName);
            parameters.Add("SeafarerID", BaseSeafarerID);
            parameters.Add("FirstName", BaseFirstName);
            parameters.Add("LastName", BaseLastName);
            parameters.Add("UserName", BaseUserName);
            parameters.Add("ProfilePicture", BaseProfileImage);
            parameters.Add("CountryCode", BaseCountryCode);
            parameters.Add("DisplayID", BaseDisplayID);
            var value = this.BaseIsFromConversationList;

            // The list-origin flags are added only when true, so a receiving page sees the key
            // only in that case.
            if (value.Equals(true))
            {
                parameters.Add("IsFromConversationList", this.BaseIsFromConversationList);
            }

            value = this.BaseIsFromAnnouncementList;
            if (value.Equals(true))
            {
                parameters.Add("IsFromAnnouncementList", this.BaseIsFromAnnouncementList);
            }

            // Reads the backing field directly; when the contact/address info is not flagged as
            // updated, a different popup page is opened.
            if (!_BaseIsContactAddressInfoUpdated)
            {
                await NavigationService.PushPopupPageAsync("NotificationPopUpIfInformationNotUpdated", parameters);
            }
            else
            {
                await NavigationService.PushPopupPageAsync("NotificationPopup", parameters);
            }
        }

        /// <summary>
        /// Non-applicants first lose their locally stored announcements, conversations and
        /// notifications and their inbox sync marker, then the device is deregistered. Applicants
        /// skip straight to navigation.
        /// </summary>
        public async Task ExecuteLogOut()
        {
            IsBusy = true;

            if (!BaseIsApplicant.Value)
            {
                AnnouncementManager.DeleteAllAnnouncements();
                ConversationManager.DeleteAllConversation();
                NotificationManager.DeleteAllNotifications();
                // Clearing the marker means the next login starts the inbox sync without a
                // previous timestamp.
                Settings.SetValue("InboxLastSync", string.Empty);

                // Runs outside the try block, so a deregistration failure propagates to the caller
                // and skips the navigation.
                await DeRegisterPushNotification();

            }

            try
            {
                // A stored user ID selects the remembered-user page; otherwise the user picks a
                // login type. Both routes start with "/", which in Prism resets the navigation
                // stack.
                var token = PinStorage.RetrieveUserID();

                if (!string.IsNullOrEmpty(token))
                {
                    await NavigationService.NavigateAsync("/RememberedUser");
                }
                else
                {
                    await NavigationService.NavigateAsync("/LoginUserTypeOptions");
                }
            }
            catch
            {
                IsBusy = false;
            }

            IsBusy = false;
        }

        /// <summary>
        /// Writes the string form of 1 under "IsAuthorized" through Settings.
        /// </summary>
        public void SetNotAuthorized()
        {
            Settings.SetValue("IsAuthorized", 1.ToString());
        }



        private async Task DeRegisterPushNotification()
        {
            // Runs on the thread pool, so the caller's thread is not held while the device is
            // deregistered.
            await Task.Run(async () =>
            {
                var mrn = PinStorage.RetrieveUserID();
                var seafarerId = Settings.GetValue("SeafarerID");

                var legacyDeregisterTask = NotificationRegistrationService.DeregisterDeviceAsync();

                // WhenAll over a single task simply awaits it and rethrows its exception.
                await Task.WhenAll(legacyDeregisterTask);
            });
        }

        /// <summary>
        /// Runs from the timeout action on the main thread. It waits for the user to dismiss the
        /// alert before logging out, and the alert text comes from the message helper's keyed
        /// messages.
        /// </summary>
        async Task TimeoutLogoutAsync()
        {
            IsBusy = true;
            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_013"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
            await ExecuteLogOut();
            IsBusy = false;
        }

        /// <summary>
        /// Clearing the CompositeDisposable disposes the notification subscription, so its callback
        /// stops updating this view model.
        /// </summary>
        public void Destroy()
        {
            SubscriptionDisposables.Clear();
        }
    }
}
