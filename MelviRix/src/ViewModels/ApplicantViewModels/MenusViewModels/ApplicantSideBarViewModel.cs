/*
 * Backs the applicant side menu, building its list of menu items and running the command behind
 * each one. The constructor subscribes to two aggregator events. One carries the applicant's
 * profile, which UpdateParameters copies into private fields before rebuilding the item list; the
 * other keeps TabIndex current. Several commands publish an ApplicantCustomNavigateEvent carrying
 * those copied fields plus a page name, so they depend on UpdateParameters having run first;
 * others navigate directly through NavigationService. Logout and account removal clear local
 * stores and settings, deregister push notifications and return to a login page.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Entities.User;
using MelviRix.Events;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Models;
using MelviRix.Models.EventModels;
using MelviRix.PushNotification.Services;
using MelviRix.Views;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Multilingual;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using MelviRix.Common.FileServices;
using MelviRix.Managers.Feedback;

namespace MelviRix.ViewModels.ApplicantViewModels.MenusViewModels
{
    public class ApplicantSideBarViewModel : BaseViewModel
    {
        IEventAggregator _eventAggregator;
        INetworkConnectivity _networkConnectivity;
        IFeedbackManager _feedbackManager;
        IBadgeService _badgeService;

        /// <summary>
        /// Nullable copy of the event's IsApplicant value, exposed through IsApplicant and
        /// forwarded when navigating.
        /// </summary>
        bool? _IsApplicant;
        bool _canRemove;
        ItemList _selectedItem;
        string _releaseVersionText;
        DelegateCommand<ItemList> _navigateToSpecificPageCommand;
        DelegateCommand _languageCommand;
        DelegateCommand _inboxCommand;
        DelegateCommand _removeCommamd;
        DelegateCommand _privacyPolicyCommand;
        DelegateCommand _replacePasswordPin;
        DelegateCommand _ChangeProfilePic;
        DelegateCommand _logoutCommand;
        DelegateCommand _releaseTourCommand;
        DelegateCommand _sendFeedbackCommand;
        DelegateCommand _announcementCommand;
        DelegateCommand _HelpCommand;

        /// <summary>
        /// Profile values copied from the last ApplicantMainMenuEntity received; they stay empty
        /// until that event arrives, and are passed on unchanged by NavigateToPage and
        /// ExecuteReleaseTourCommand.
        /// </summary>
        string DisplayName = string.Empty;
        string FirstName = string.Empty;
        string LastName = string.Empty;
        string UserID = string.Empty;
        string ProfileImage = string.Empty;
        string userNameLocal = string.Empty;
        string CountryCode = string.Empty;
        string Birthdate = string.Empty;
        string DisplayID = string.Empty;

        /// <summary>
        /// Cancelled and replaced on every RegisterPushNotification call, so at most one
        /// registration token is current at a time.
        /// </summary>
        CancellationTokenSource tokenSource = new CancellationTokenSource();

        public ApplicantSideBarViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IConversationManager conversationManager, IAnnouncementManager announcementManager, IPinStorage pinStorage, ISettings settings, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture, IEventAggregator eventAggregator, INetworkConnectivity networkConnectivity, IFeedbackManager feedbackManager, IBadgeService badgeService)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            Analytics.TrackEvent("Applicant Sidebar page has been accessed");
            _eventAggregator = eventAggregator;
            _networkConnectivity = networkConnectivity;
            _feedbackManager = feedbackManager;
            _badgeService = badgeService;
            // These subscriptions are the only way state enters the view model, so SideBarList
            // stays null until the first ApplicantMainMenuParametersEvent is published.
            _eventAggregator.GetEvent<ApplicantMainMenuParametersEvent>().Subscribe(UpdateParameters);
            _eventAggregator.GetEvent<CustomTabIndexEvent>().Subscribe(GetTabIndex);
        }

        /// <summary>
        /// The selected mant menu tab index
        /// </summary>
        public int TabIndex { get; set; }

        /// <summary>
        /// Rebuilds the whole menu on each event. A null entity skips the copy but still rebuilds
        /// the list from whatever the fields already hold.
        /// </summary>
        void UpdateParameters(ApplicantMainMenuEntity obj)
        {
            if (obj != null)
            {
                FirstName = obj.FirstName;
                LastName = obj.LastName;
                userNameLocal = obj.UserName;
                UserID = obj.SeafarerID;
                ProfileImage = obj.ProfileImage;
                DisplayName = obj.DisplayedName;
                CountryCode = obj.CountryCode;
                IsApplicant = obj.IsApplicant;
                DisplayID = obj.DisplayID;
                // Taken from the event here and later overwritten by GetTabIndex whenever a
                // CustomTabIndexEvent arrives.
                TabIndex = obj.ApplicantMainMenuTabIndex;
                // The same IsApplicant value is also given to the base class member.
                BaseIsApplicant = obj.IsApplicant;
            }

            // When PinStorage is null this is null, and the ownership check below then matches
            // only if userNameLocal is null too.
            var storedUserID = PinStorage?.RetrieveUserID();

            // The label text and the app version are joined with one space, so a label "X" and
            // version "Y" give "X Y".
            ReleaseVersionText = string.Format("{0} {1}", MessageHelperService.GetMessage("SIDE_BAR_ITEM_LABEL_008"), Settings.GetVersion());

            // A new list is assigned rather than the old one changed, so SetProperty raises a
            // change notification. The order is fixed: four general items, then three items for
            // the stored user, then removal. That gives 8 items when the user matches the stored
            // ID and 5 when it does not.
            SideBarList = new List<ItemList>();
            SideBarList.Add(new ItemList { Icon = "\uF31B", Title = MessageHelperService.GetMessage("SIDE_BAR_ITEM_LABEL_005"), ItemCommand = ReleaseTourCommand });
            SideBarList.Add(new ItemList { Icon = "\uF1C1", Title = MessageHelperService.GetMessage("SIDE_BAR_ITEM_LABEL_006"), ItemCommand = SendFeedbackCommand });
            SideBarList.Add(new ItemList { Icon = "\uF360", Title = "PRIVACY POLICY, T&Cs", ItemCommand = PrivacyPolicyCommand });
            SideBarList.Add(new ItemList { Icon = "\uF1A1", Title = "CHAT WITH US", ItemCommand = HelpCommand });

            // Items for changing the PIN, password and profile picture, and for logging out,
            // appear only when the event's user name equals the user ID held in PinStorage.
            if (userNameLocal == storedUserID)
            {
                SideBarList.Add(new ItemList { Icon = "\uF20C", Title = "CHANGE PIN & PASSWORD", ItemCommand = ReplacePasswordPin });
                SideBarList.Add(new ItemList { Icon = "\uF20C", Title = "CHANGE PROFILE PICTURE", ItemCommand = ChangeProfilePic });
                SideBarList.Add(new ItemList { Icon = "\uF271", Title = MessageHelperService.GetMessage("SIDE_BAR_ITEM_LABEL_002"), ItemCommand = LogoutCommand });
            }

            // Added for every user, but its command can execute only while CanRemove is true, and
            // ExecuteRemove repeats the user check.
            SideBarList.Add(new ItemList { Icon = "\uF2FC", Title = MessageHelperService.GetMessage("SIDE_BAR_ITEM_LABEL_003"), ItemCommand = RemoveCommand });

            // Overwrites the DisplayedName copied from the event earlier in this method. First
            // name "A" and last name "B" give "A B"; two empty names give a single space.
            DisplayName = string.Format("{0} {1}", FirstName, LastName);
        }

        /// <summary>
        /// Does not navigate by itself. It packs the current profile fields, the tab index and a
        /// page name into a model and publishes it for whatever subscribes to
        /// ApplicantCustomNavigateEvent.
        /// </summary>
        void NavigateToPage(string page)
        {
            var navigateModel = new ApplicantCustomNavigateModel
            {
                FirstName = FirstName,
                LastName = LastName,
                SeafarerID = UserID,
                UserName = userNameLocal,
                DisplayedName = DisplayName,
                ProfileImage = ProfileImage,
                CountryCode = CountryCode,
                IsApplicant = IsApplicant,
                Page = page,
                DisplayID = DisplayID,
                ApplicantMainMenuTabIndex = TabIndex
            };

            _eventAggregator.GetEvent<ApplicantCustomNavigateEvent>().Publish(navigateModel);
        }

        /// <summary>
        /// Keeps TabIndex current, so later navigation models carry the tab that is open now.
        /// </summary>
        void GetTabIndex(int obj)
        {
            TabIndex = obj;
        }

        /// <summary>
        /// Replaced as a whole by UpdateParameters and never changed in place.
        /// </summary>
        List<ItemList> _sideBarList;
        /// <summary>
        /// The list of side bar item
        /// </summary>
        public List<ItemList> SideBarList { get => _sideBarList; set => SetProperty(ref _sideBarList, value); }

        /// <summary>
        /// The authenticated user type
        /// </summary>
        public bool? IsApplicant { get => _IsApplicant; set => SetProperty(ref _IsApplicant, value); }

        /// <summary>
        /// To check if allowed to remove account
        /// </summary>
        public bool CanRemove
        {
            // Setting this raises a change that RemoveCommand observes, which refreshes its
            // CanExecute state.
            get => _canRemove;
            set => SetProperty(ref _canRemove, value);
        }

        /// <summary>
        /// The selected item
        /// </summary>
        public ItemList SelectedItem { get => _selectedItem; set => SetProperty(ref _selectedItem, value); }

        /// <summary>
        /// The release version text
        /// </summary>
        public string ReleaseVersionText { get => _releaseVersionText; set => SetProperty(ref _releaseVersionText, value); }

        /// <summary>
        /// Created lazily on first access and reused afterwards; the same pattern is used for every
        /// command below.
        /// </summary>
        public DelegateCommand<ItemList> NavigateToSpecificPageCommand => _navigateToSpecificPageCommand ?? (_navigateToSpecificPageCommand = new DelegateCommand<ItemList>(NavigateToSpecificPage));
        /// <summary>
        /// Navigates to specific page.
        /// </summary>
        /// <param name="obj">obj.</param>
        void NavigateToSpecificPage(ItemList obj)
        {
            // Expects a non-null item whose ItemCommand is set. Prism's Execute runs the delegate
            // directly, so CanExecute (for example CanRemove on the remove item) is not consulted
            // on this path.
            obj.ItemCommand.Execute();
        }

        public DelegateCommand LanguageCommand => _languageCommand ?? (_languageCommand = new DelegateCommand(ExecuteSelectLanguageCommand));

        public DelegateCommand InboxCommand => _inboxCommand ?? (_inboxCommand = new DelegateCommand(ExecuteInbox));

        /// <summary>
        /// ObservesCanExecute ties the command's enabled state to CanRemove and re-evaluates it on
        /// each change notification for that property.
        /// </summary>
        public DelegateCommand RemoveCommand => _removeCommamd ?? (_removeCommamd = new DelegateCommand(ExecuteRemove).ObservesCanExecute(() => CanRemove));

        public DelegateCommand PrivacyPolicyCommand => _privacyPolicyCommand ?? (_privacyPolicyCommand = new DelegateCommand(ExecutePrivacyPolicy));

        public DelegateCommand ReplacePasswordPin => _replacePasswordPin ?? (_replacePasswordPin = new DelegateCommand(ExecutePINVerification));
        public DelegateCommand ChangeProfilePic => _ChangeProfilePic ?? (_ChangeProfilePic = new DelegateCommand(ExecuteChangeProfilePic));

        void ExecutePINVerification()
        {
            NavigateToPage("PINVerification");
        }

        void ExecuteChangeProfilePic()
        {
            NavigateToPage("ChangeProfilePicture");
        }

        public DelegateCommand LogoutCommand => _logoutCommand ?? (_logoutCommand = new DelegateCommand(ExecuteLogOut));

        public DelegateCommand ReleaseTourCommand => _releaseTourCommand ?? (_releaseTourCommand = new DelegateCommand(ExecuteReleaseTourCommand));

        /// <summary>
        /// The lambda is async, so Execute returns at the first awaited step inside
        /// ExecuteSendFeedbackCommand.
        /// </summary>
        public DelegateCommand SendFeedbackCommand => _sendFeedbackCommand ?? (_sendFeedbackCommand = new DelegateCommand(async () =>
                {                    
                    // Execute send feedback
                    await ExecuteSendFeedbackCommand();                
                }));

        public DelegateCommand AnnouncementCommand => _announcementCommand ?? (_announcementCommand = new DelegateCommand(ExecuteAnnouncementCommand));

        public DelegateCommand HelpCommand => _HelpCommand ?? (_HelpCommand = new DelegateCommand(ExecuteHelpCommand));

        void ExecuteHelpCommand()
        {
            NavigateToPage("SidebarBotView");

        }

        /// <summary>
        /// Sends the same profile fields as NavigateToPage, but as navigation parameters, and
        /// ProfileImage goes under the key "ProfilePicture". The leading "/" makes Prism navigate
        /// to an absolute URI that resets the stack. The false argument turns off animation, and
        /// the returned task is not awaited.
        /// </summary>
        void ExecuteReleaseTourCommand()
        {
            var navigationParams = new NavigationParameters();
            navigationParams.Add("SeafarerID", UserID);
            navigationParams.Add("UserName", userNameLocal);
            navigationParams.Add("DisplayedName", DisplayName);
            navigationParams.Add("FirstName", FirstName);
            navigationParams.Add("LastName", LastName);
            navigationParams.Add("ProfilePicture", ProfileImage);
            navigationParams.Add("CountryCode", CountryCode);
            navigationParams.Add("IsApplicant", IsApplicant);
            navigationParams.Add("DisplayID", DisplayID);
            navigationParams.Add("ApplicantMainMenuTabIndex", TabIndex);

            NavigationService.NavigateAsync("/Walkthrough", navigationParams, null, false);
        }

        /// <summary>
        /// Shows busy state while fetching the feedback recipients. Status 0 builds a new feedback
        /// conversation; status 100 shows MESSAGE_ERROR_011; any other status, or no connection,
        /// shows MESSAGE_ERROR_010.
        /// </summary>
        async Task ExecuteSendFeedbackCommand()
        {

            IsBusy = true;

            var infoTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var infoMsg = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            if (_networkConnectivity.CheckConnection())
            {
                // The recipient group is asked for by the fixed name "FeedbackSupport".
                var response = await _feedbackManager.GetFeedbackUsers("FeedbackSupport");

                if (response.StatusCode == 0)
                {
                    // Every user in the response becomes a recipient, and the message body starts
                    // empty.
                    ConversationTypeModel newFeedbackConversation = new ConversationTypeModel
                    {
                        MessageType = "Feedback",
                        Subject = "User Feedback"
                    };
                    foreach(var user in response.Users)
                    {
                        newFeedbackConversation.SelectedRecipients.Add(new UserEntity { FirstName = user.FirstName, LastName = user.LastName, UserId = user.UserId});
                    }
                    newFeedbackConversation.MessageBody = "";
                    newFeedbackConversation.Page = "AddConversation";

                    // Navigation to the conversation page is left to subscribers of
                    // ConversationNavigateEvent. IsBusy stays true until the final line of this
                    // method.
                    _eventAggregator.GetEvent<ConversationNavigateEvent>().Publish(newFeedbackConversation);
                }
                else if (response.StatusCode == 100)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), infoTitle);
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), infoTitle);
                }
            }
            else
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), infoTitle);
            }

            // Clears busy state on the success path; the error branches have already cleared it
            // before showing their alert.
            IsBusy = false;
        }

        void ExecuteAnnouncementCommand()
        {
            // Publishes only a page name on a separate event, without the profile fields that
            // NavigateToPage sends.
            _eventAggregator.GetEvent<CustomNavigateEvent>().Publish("AnnouncementList");
        }

        void ExecuteInbox()
        {
            // Absolute navigation that resets the stack; the discard shows the returned task is
            // deliberately not awaited.
            _ = NavigationService.NavigateAsync("/MessageList", null, null, false);
        }

        /// <summary>
        /// Opens the privacy page only when a connection is reported. The offline alert is not
        /// awaited, so the method returns while the alert is still showing.
        /// </summary>
        void ExecutePrivacyPolicy()
        {
            string errorTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            if (_networkConnectivity.CheckConnection())
            {
                NavigateToPage("PrivacyPolicy");
            }
            else
            {
                PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), errorTitle);
            }
        }

        /// <summary>
        /// Runs in two stages. Failures while clearing local data or deregistering are swallowed,
        /// so navigation still takes place after a partial cleanup.
        /// </summary>
        async void ExecuteLogOut()
        {
            IsBusy = true;

            try
            {
                // Clears stored announcements, conversations and notifications plus two settings.
                // The local user kept in PinStorage is left in place.
                AnnouncementManager.DeleteAllAnnouncements();
                ConversationManager.DeleteAllConversation();
                NotificationManager.DeleteAllNotifications();
                Settings.SetValue("InboxLastSync", string.Empty);
                Settings.SetValue("IsApplicant", string.Empty);

                await DeRegisterPushNotification();
            }
            catch (Exception)
            {
                // Do nothing.
            }

            try
            {
                // The target page depends on whether PinStorage still returns a user ID: a
                // non-empty ID leads to the remembered-user page, otherwise to the login type
                // options.
                if (!string.IsNullOrEmpty(PinStorage.RetrieveUserID()))
                    await NavigationService.NavigateAsync("/RememberedUser");
                else
                    await NavigationService.NavigateAsync("/LoginUserTypeOptions");
            }
            catch (Exception ex)
            {
                ex.ToString();
                return;
            }

            IsBusy = false;
        }

        void ExecuteSelectLanguageCommand()
        {
            NavigateToPage("SelectLanguageDashboard");
        }

        /// <summary>
        /// Removes the locally stored account, but only when the menu's user name equals the user
        /// ID in PinStorage; otherwise it just clears busy state.
        /// </summary>
        async void ExecuteRemove()
        {
            IsBusy = true;
            var userID = PinStorage.RetrieveUserID();

            if (userNameLocal == userID)
            {
                var removalResult = false;
                var localUserDeleted = false;

                try
                {
                    // The first button label is the accept choice, so removalResult is true only
                    // when the user confirms.
                    removalResult = await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MENU_DETAIL_LABEL_001"), MessageHelperService.GetMessage("MENU_DETAIL_LABEL_003"), MessageHelperService.GetMessage("MENU_DETAIL_LABEL_004"));

                    if (removalResult)
                    {
                        // Cleared before DeleteLocalUser is called, so this setting is already
                        // empty even when deletion reports failure.
                        Settings.SetValue("SeafarerID", string.Empty);
                        localUserDeleted = PinStorage.DeleteLocalUser();
                        // When DeleteLocalUser returns false, nothing else is cleared and no
                        // navigation happens; busy state is simply cleared.
                        if (localUserDeleted)
                        {
                            try
                            {
                                Picture.RemovePictureFromDisk(userNameLocal);
                                // If SelectedItem is null this throws, and the catch below then
                                // repeats the cleanup from the start.
                                SelectedItem.Selected = false;
                                ConversationManager.DeleteAllConversation();
                                AnnouncementManager.DeleteAllAnnouncements();
                                NotificationManager.DeleteAllNotifications();
                                Settings.SetValue("IsApplicant", string.Empty);
                                Settings.SetValue("InboxLastSync", string.Empty);
                                Settings.SetValue("SeafarerID", string.Empty);
                                Settings.SetValue("IsContactAddressInfoUpdated", string.Empty);
                                Settings.SetValue("alsdate", string.Empty);
                                Settings.SetValue("HasSeenExpiredDocuments", string.Empty);
                                Settings.SetValue("HasSeenSoonToExpireDocuments", string.Empty);
                                Settings.SetValue("HasSeenPlannedService", string.Empty);
                                Settings.SetValue("HasSeenCoursePlannedService", string.Empty);
                                Settings.SetValue("HasSeenPayslip", string.Empty);
                                Settings.SetValue("HasSeenCBT", string.Empty);
                                Settings.SetValue("HasSeenCRS", string.Empty);
                                Settings.SetValue("HasSeenOCS", string.Empty);
                                Settings.SetValue("HasSeenCancelledAppointment", string.Empty);
                                Settings.SetValue("HasSeenAcceptedAppointment", string.Empty);
                                Settings.SetValue("HasSeenRescheduledAppointment", string.Empty);
                                _badgeService.ClearBadge();
                                // Deregistration comes last, after every setting has been cleared.
                                await DeRegisterPushNotification();
                            }

                            catch (Exception)
                            {
                                // Repeats the cleanup so a failure partway through still empties
                                // the stores, but without the three appointment flags. If
                                // SelectedItem is null here as well, the exception reaches the
                                // outer catch.
                                IsBusy = false;
                                SelectedItem.Selected = false;
                                ConversationManager.DeleteAllConversation();
                                AnnouncementManager.DeleteAllAnnouncements();
                                NotificationManager.DeleteAllNotifications();
                                Settings.SetValue("IsApplicant", string.Empty);
                                Settings.SetValue("InboxLastSync", string.Empty);
                                Settings.SetValue("SeafarerID", string.Empty);
                                Settings.SetValue("IsContactAddressInfoUpdated", string.Empty);
                                Settings.SetValue("alsdate", string.Empty);
                                Settings.SetValue("HasSeenExpiredDocuments", string.Empty);
                                Settings.SetValue("HasSeenSoonToExpireDocuments", string.Empty);
                                Settings.SetValue("HasSeenPlannedService", string.Empty);
                                Settings.SetValue("HasSeenCoursePlannedService", string.Empty);
                                Settings.SetValue("HasSeenPayslip", string.Empty);
                                Settings.SetValue("HasSeenCBT", string.Empty);
                                Settings.SetValue("HasSeenCRS", string.Empty);
                                Settings.SetValue("HasSeenOCS", string.Empty);
                                _badgeService.ClearBadge();
                                await DeRegisterPushNotification();
                            }
                            // Set before navigating so the login page is reached without the
                            // splash animation.
                            App.LoadSplashAnimation = false;
                            await NavigationService.NavigateAsync("/LoginUserTypeOptions");
                        }
                    }
                    IsBusy = false;
                }
                catch (Exception)
                {
                    // This runs only when the user had confirmed. Cleanup here runs only if the
                    // local user was already deleted, or DeleteLocalUser, called now, returns true.
                    if (removalResult && (localUserDeleted || PinStorage.DeleteLocalUser()))
                    {
                        // A third, shorter cleanup. Its own catch ignores failures so navigation
                        // to the login page still runs.
                        try
                        {
                            AnnouncementManager.DeleteAllAnnouncements();
                            ConversationManager.DeleteAllConversation();
                            NotificationManager.DeleteAllNotifications();
                            Settings.SetValue("InboxLastSync", string.Empty);
                            Settings.SetValue("SeafarerID", string.Empty);
                            Settings.SetValue("alsdate", string.Empty);
                            _badgeService.ClearBadge();
                            await DeRegisterPushNotification();
                        }
                        catch (Exception)
                        {
                            IsBusy = false;
                        }
                        App.LoadSplashAnimation = false;
                        await NavigationService.NavigateAsync("/LoginUserTypeOptions");
                    }
                    IsBusy = false;
                }
                // Reached on every path through the confirmation branch, so busy state ends even
                // after an early return from the dialog.
                IsBusy = false;
            }
            else
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Registers the device for push notifications on a thread-pool task. The token passed to
        /// Task.Run can only stop the task before it starts, and any exception is swallowed.
        /// </summary>
        async Task RegisterPushNotification()
        {
            try
            {
                tokenSource.Cancel();
                tokenSource = new CancellationTokenSource();
                CancellationToken cToken = tokenSource.Token; //Initializing cancellation token to cancel the task
                
                await Task.Run(async () =>
                {
                    var userId = PinStorage.RetrieveUserID();
                    // The ID read from PinStorage is replaced at once, so registration uses the
                    // "SeafarerID" setting.
                    userId = Settings.GetValue("SeafarerID");
                    Task<bool> registerDeviceTask = NotificationRegistrationService.RegisterDeviceAsync(new string[] { userId });

                    await Task.WhenAll(registerDeviceTask);

                    var res1 = registerDeviceTask.Result;

                }, cToken);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deregisters the device on a thread-pool task. Exceptions are swallowed so that logout
        /// and removal carry on to navigation.
        /// </summary>
        async Task DeRegisterPushNotification()
        {
            try
            {
                await Task.Run(async () =>
                {
                    var userId = PinStorage.RetrieveUserID();
                    userId = Settings.GetValue("SeafarerID");
                    var registerDeviceTask = NotificationRegistrationService.DeregisterDeviceAsync();

                    await Task.WhenAll(registerDeviceTask);
                });
            }
            catch
            {

            }
        }
    }
}
