namespace MelviRix.ViewModels
{
    using Microsoft.AppCenter.Analytics;
    using MvvmHelpers;
    using MelviRix.Common.FileServices;
    using MelviRix.Common.LocalStorage;
    using MelviRix.Entities;
    using MelviRix.Helpers;
    using MelviRix.Managers;
    using MelviRix.Managers.Conversation;
    using MelviRix.Managers.Notification;
    using MelviRix.PushNotification.Services;
    using MelviRix.Repository.DataObjects;
    using Prism.Commands;
    using Prism.Navigation;
    using Prism.Services;
    using Realms;
    using System;
    using System.Linq;
    using System.Net;

    /// <summary>
    /// Announcement list view model class
    /// </summary>
    public class AnnouncementListViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the announcements.
        /// </summary>
        public ObservableRangeCollection<AnnouncementDto> Announcements { get; set; } = new ObservableRangeCollection<AnnouncementDto>();

        #endregion Public Properties

        #region Private Members

        /// <summary>
        /// The announcement manager
        /// </summary>
        private readonly IAnnouncementManager _announcementManager;

        /// <summary>
        /// The settings
        /// </summary>
        private readonly MelviRix.Common.Settings.ISettings _settings;

        /// <summary>
        /// For display ID field
        /// </summary>
        private string _DisplayID;

        /// <summary>
        /// For user name local field
        /// </summary>
        private string _userNameLocal;

        /// <summary>
        /// For displayed name field
        /// </summary>
        private string _displayName;

        /// <summary>
        /// For user ID field
        /// </summary>
        private string _userID;

        /// <summary>
        /// For profile image field
        /// </summary>
        private string _profileImage;

        /// <summary>
        /// For country code field
        /// </summary>
        private string _countryCode;

        /// <summary>
        /// For container visibility field
        /// </summary>
        private bool _isContainerVisible;

        /// <summary>
        /// no record visible
        /// </summary>
        private bool _isNoRecordVisible;

        /// <summary>
        /// result record text
        /// </summary>
        private string _resultRecord;

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnouncementListViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="pageDialogService">The page dialog service.</param>
        /// <param name="messageHelperService">The message helper service.</param>
        /// <param name="notificationManager">The notification manager.</param>
        /// <param name="announcementManager">The announcement manager.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="conversationManager">The conversation manager.</param>
        /// <param name="notificationRegistrationService">The notification registration service.</param>
        public AnnouncementListViewModel(
          INavigationService navigationService,
          IPageDialogService pageDialogService,
          IMessageHelper messageHelperService,
          INotificationManager notificationManager,
          IAnnouncementManager announcementManager,
          MelviRix.Common.Settings.ISettings settings,
          IConversationManager conversationManager,
          IPinStorage pinStorage,
        INotificationRegistrationService notificationRegistrationService,
        MelviRix.Common.PageTimeoutService.IPageTimeoutService pageTimeoutService,
        IPicture picture)
          : base(
              navigationService,
              pageDialogService,
              messageHelperService,
              notificationManager,
              conversationManager,
              announcementManager,
              pinStorage,
              settings,
              notificationRegistrationService,
              pageTimeoutService,
              picture)
        {
            // Both are kept for the server fetch, the local subscription and storing the last
            // fetch time.
            _announcementManager = announcementManager;
            _settings = settings;

            // Sent once per construction, so the count follows how often this view model is built.
            Analytics.TrackEvent("Announcement List Page has been accessed");
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the display identifier.
        /// </summary>
        /// <value>
        /// The display identifier.
        /// </value>
        public string DisplayID
        {
            get { return _DisplayID; }

            set { this.SetProperty(ref _DisplayID, value); }
        }

        /// <summary>
        /// Gets or sets the name of the user name.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserNameLocal
        {
            get { return _userNameLocal; }

            set { this.SetProperty(ref _userNameLocal, value); }
        }

        /// <summary>
        /// Gets or sets the displayed name.
        /// </summary>
        /// <value>
        /// The displayed name.
        /// </value>
        public string DisplayName
        {
            get { return _displayName; }

            set { this.SetProperty(ref _displayName, value); }
        }

        /// <summary>
        /// For the User ID
        /// </summary>
        public string UserID
        {
            get { return _userID; }

            set { this.SetProperty(ref _userID, value); }
        }

        /// <summary>
        /// Gets or sets the image url.
        /// </summary>
        /// <value>
        /// The image url.
        /// </value>
        public string ProfileImage
        {
            get { return _profileImage; }

            set { this.SetProperty(ref _profileImage, value); }
        }

        /// <summary>
        /// Gets or sets the country code.
        /// </summary>
        /// <value>
        /// The country code.
        /// </value>
        public string CountryCode
        {
            get { return _countryCode; }

            set { this.SetProperty(ref _countryCode, value); }
        }

        /// <summary>
        /// Gets the template title.
        /// </summary>
        /// <value>
        /// The template title.
        /// </value>
        public string TemplateTitle
        {
            // Looked up by key on every read, and no change notification is raised for it.
            get { return MessageHelperService.GetMessage("SIDE_BAR_ITEM_LABEL_007"); }
        }

        /// <summary>
        /// Gets the template Back title.
        /// </summary>
        /// <value>
        /// The template Back title.
        /// </value>
        public string TemplateBackButton
        {
            get { return "\uF111"; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is container visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is container visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsContainerVisible
        {
            get { return _isContainerVisible; }
            set { this.SetProperty(ref _isContainerVisible, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is No Record Visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if the no record message is visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsNoRecordVisible
        {
            get { return _isNoRecordVisible; }
            set { this.SetProperty(ref _isNoRecordVisible, value); }
        }

        /// <summary>
        /// Gets or sets the result record text.
        /// </summary>
        /// <value>
        /// The result record text.
        /// </value>
        public string ResultRecord
        {
            get { return _resultRecord; }
            set { this.SetProperty(ref _resultRecord, value); }
        }

        #endregion Public Properties

        #region Commands

        /// <summary>
        /// For Back Command
        /// </summary>
        private DelegateCommand _backCommand;

        /// <summary>
        /// Defines the Get Back Command
        /// </summary>
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Back the command
        /// </summary>
        private async void ExecuteBackCommand()
        {
            // Sends the user fields back under the same keys this view model reads on arrival.
            var parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("UserName", UserNameLocal);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("DisplayID", DisplayID);
            await NavigationService.GoBackAsync(parameters);
        }

        /// <summary>
        /// for Navigate To Detail Page Command
        /// </summary>
        private DelegateCommand<AnnouncementDto> _navigateToDetailPageCommand;
        /// <summary>
        /// Created on first read and reused afterwards, so bindings always see the same command
        /// instance.
        /// </summary>
        public DelegateCommand<AnnouncementDto> NavigateToDetailPageCommand => _navigateToDetailPageCommand ?? (_navigateToDetailPageCommand = new DelegateCommand<AnnouncementDto>(NavigateToDetailsPage));

        /// <summary>
        /// Navigate to details page
        /// </summary>
        /// <param name="announcement">The announcement parameter</param>
        private void NavigateToDetailsPage(AnnouncementDto announcement)
        {
            // The announcement must not be null; its fields are read directly below.
            NavigationParameters param = new NavigationParameters();
            param.Add("DisplayedName", DisplayName);
            param.Add("SeafarerID", UserID);
            param.Add("UserName", UserNameLocal);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            param.Add("AnnouncementId", announcement.AnnouncementId);
            param.Add("Subject", announcement.Subject);
            param.Add("SenderName", announcement.SenderName);
            param.Add("DateSent", announcement.DateSent);
            param.Add("DisplayID", DisplayID);

            IsBusy = true;
            NavigationService.NavigateAsync("AnnouncementDetail", param);
            IsBusy = false;
        }

        #endregion Commands

        #region Overrides

        /// <summary>
        /// Holds the Realm notification subscription. Each call to GetLocalAnnouncements replaces
        /// it, and disposing it stops the change callbacks.
        /// </summary>
        public IDisposable Token;

        /// <summary>
        /// Called when navigated from.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // The null check makes this do nothing when no subscription was ever made.
            Token?.Dispose();
        }

        /// <summary>
        /// Called when navigated to.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Binds the list to the local Realm results, so the page shows stored announcements while
        /// the server fetch runs and refreshes when that fetch writes new records.
        /// </summary>
        private void GetLocalAnnouncements()
        {
            var realmCollection = _announcementManager.GetLocalAnnouncements();

            // Realm calls this once with the initial results and again after every change to them.
            Token = realmCollection.SubscribeForNotifications((sender, changes, error) =>
            {
                // The list is rebuilt from scratch each time, so deleted or edited records never
                // linger. The change set is not used.
                Announcements.Clear();

                Announcements.AddRange(sender, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

                // An empty result shows the no-record message. Any other count hides it and blanks
                // the text.
                if (Announcements.Count() == 0)
                {
                    IsNoRecordVisible = true;
                    ResultRecord = "No News Feed Found.";
                }
                else
                {
                    IsNoRecordVisible = false;
                    ResultRecord = "";
                }
            });
        }

        /// <summary>
        /// Called when navigating to.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Subscribes on every arrival, before the check below, so stored announcements show
            // even when the server fetch is skipped.
            GetLocalAnnouncements();

            // The fetch is skipped only when returning back with IsFromAnnouncementList set to
            // true. The key is checked first because the cast throws on a missing or non-bool
            // value.
            if (!(NavigationMode == NavigationMode.Back && parameters.ContainsKey("IsFromAnnouncementList") && (bool)parameters["IsFromAnnouncementList"]))
            {
                BaseIsFromAnnouncementList = true;
                IsBusy = true;

                // Each field is overwritten only when its key is present, so values from an
                // earlier visit stay otherwise. A non-string value makes the cast throw.
                if (parameters.ContainsKey("UserName"))
                {
                    UserNameLocal = (string)parameters["UserName"];
                }

                if (parameters.ContainsKey("SeafarerID"))
                {
                    UserID = (string)parameters["SeafarerID"];
                }

                if (parameters.ContainsKey("DisplayedName"))
                {
                    DisplayName = (string)parameters["DisplayedName"];
                }

                if (parameters.ContainsKey("ProfilePicture"))
                {
                    ProfileImage = (string)parameters["ProfilePicture"];
                }

                if (parameters.ContainsKey("CountryCode"))
                {
                    CountryCode = (string)parameters["CountryCode"];
                }

                if (parameters.ContainsKey("DisplayID"))
                {
                    DisplayID = (string)parameters["DisplayID"];
                }

                // Used as the dismiss button label of the alerts below. The alert title is left
                // empty.
                string strTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                string strContent = MessageHelperService.GetMessage("MESSAGE_INFO_002");

                // UserNameLocal is null here if no UserName was ever passed in.
                var result = await _announcementManager.GetAnnouncements(UserNameLocal);

                // Only a zero status counts as success. It records a notification and the fetch
                // time.
                if (result.StatusCode == 0)
                {
                    await NotificationManager.AddNotification("ACT02", "You have {number} new announcements", DateTimeOffset.Now);
                    DateTimeOffset.Now.ToString();
                    // The time is stored as text in the current culture's format, so whatever
                    // reads it back has to parse it the same way.
                    _settings.SetValue("alsdate", DateTimeOffset.Now.ToString());
                }
                else if (result.StatusCode == (int)HttpStatusCode.Continue)
                {
                    // The busy indicator is cleared before the alert so the alert is not shown
                    // behind it.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), strTitle);
                    // Not awaited, because ExecuteBackCommand is async void. Execution continues
                    // to the visibility step below while the back navigation runs.
                    ExecuteBackCommand();
                }
                else if (result.StatusCode == (int)HttpStatusCode.Unauthorized)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), strTitle);
                    // Logs out before marking the session unauthorized. The return then leaves the
                    // container hidden.
                    await ExecuteLogOut();
                    SetNotAuthorized();
                    return;
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), strTitle);
                    ExecuteBackCommand();
                }

                // Reached after success and after both back-navigation branches, so the container
                // becomes visible in those cases.
                IsBusy = false;
                IsContainerVisible = true;
            }
        }

        #endregion Overrides
    }
}
