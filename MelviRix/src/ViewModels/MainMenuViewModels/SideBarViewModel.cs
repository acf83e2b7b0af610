/*
 * Builds the side-menu entries for the main menu and runs the action behind each entry: page
 * navigation, feedback, logout or removal of the local account. The entry list and the user fields
 * used by the commands are refreshed each time a MainMenuParametersEvent arrives through the event
 * aggregator. Most entries publish a page name on CustomNavigateEvent and leave navigation to
 * whoever listens. Release tour, inbox, logout and removal call the navigation service directly
 * with absolute paths. Logout and removal clear locally stored conversations, announcements,
 * notifications and several settings keys, and deregister the device from push notifications
 * before navigating.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelviRix.Common.LocalStorage;
using MelviRix.Helpers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Models;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Threading;
using MelviRix.PushNotification.Services;
using Prism.Events;
using MelviRix.Common.Settings;
using MelviRix.Common.FileServices;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Network;
using MelviRix.Managers;
using MelviRix.Events;
using MelviRix.Entities;
using MelviRix.Entities.User;
using Microsoft.AppCenter.Analytics;
using MelviRix.Managers.Feedback;

namespace MelviRix.ViewModels.MainMenuViewModels
{
    /// <summary>
    /// Side-menu view model; the command properties are created lazily on first read and cached in
    /// their backing fields, so the same command instance is handed out each time.
    /// </summary>
    public class SideBarViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Backing field for SideBarList, which UpdateParameters replaces with a new list on every
        /// MainMenuParametersEvent.
        /// </summary>
        private List<ItemList> _sideBarList;
        private bool? _IsApplicant = null;
        /// <summary>
        /// Backs CanRemove, which RemoveCommand observes as its CanExecute; NavigateToSpecificPage
        /// calls Execute directly, and Prism's Execute does not consult CanExecute.
        /// </summary>
        private bool _canRemove;
        private ItemList _selectedItem;
        private string _releaseVersionText;
        /// <summary>
        /// The user fields below start as empty strings, so commands run before the first
        /// MainMenuParametersEvent read empty values; UpdateParameters overwrites them, and
        /// DisplayName is later rebuilt from first and last name.
        /// </summary>
        private string DisplayName = string.Empty;
        private string FirstName = string.Empty;
        private string LastName = string.Empty;
        private string UserID = string.Empty;
        private string ProfileImage = string.Empty;
        private string userNameLocal = string.Empty;
        private string CountryCode = String.Empty;
        private string Birthdate = String.Empty;
        private string DisplayID = String.Empty;
        /// <summary>
        /// RegisterPushNotification cancels and replaces this source on each call; the token only
        /// stops a queued Task.Run that has not yet started.
        /// </summary>
        private CancellationTokenSource tokenSource = new CancellationTokenSource();
        public List<ItemList> SideBarList
        {
            get => _sideBarList;
            set => SetProperty(ref _sideBarList, value);
        }

        public bool? IsApplicant
        {
            get => _IsApplicant;
            set => SetProperty(ref _IsApplicant, value);
        }

        public bool CanRemove
        {
            get => _canRemove;
            set => SetProperty(ref _canRemove, value);
        }

        public ItemList SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (_selectedItem != value)
                {
                    SetProperty(ref _selectedItem, value);
                }
            }
        }

        public string ReleaseVersionText
        {
            get => _releaseVersionText;
            set => SetProperty(ref _releaseVersionText, value);
        }

        private DelegateCommand<ItemList> _navigateToSpecificPageCommand;
        public DelegateCommand<ItemList> NavigateToSpecificPageCommand =>
            _navigateToSpecificPageCommand ?? (_navigateToSpecificPageCommand = new DelegateCommand<ItemList>(NavigateToSpecificPage));

        /// <summary>
        /// Runs the command stored on the tapped entry, so each entry's behaviour comes from the
        /// ItemCommand set in UpdateParameters; a null entry or a null ItemCommand throws here.
        /// </summary>
        private void NavigateToSpecificPage(ItemList obj)
        {
            obj.ItemCommand.Execute();
        }

        private DelegateCommand _languageCommand;
        public DelegateCommand LanguageCommand =>
            _languageCommand ?? (_languageCommand = new DelegateCommand(ExecuteSelectLanguageCommand));

        private DelegateCommand _inboxCommand;
        public DelegateCommand InboxCommand =>
            _inboxCommand ?? (_inboxCommand = new DelegateCommand(ExecuteInbox));

        private DelegateCommand _removeCommamd;
        /// <summary>
        /// ObservesCanExecute re-evaluates CanExecute whenever the CanRemove property raises
        /// PropertyChanged.
        /// </summary>
        public DelegateCommand RemoveCommand =>
            _removeCommamd ?? (_removeCommamd = new DelegateCommand(ExecuteRemove).ObservesCanExecute(() => CanRemove));

        private DelegateCommand _privacyPolicyCommand;
        public DelegateCommand PrivacyPolicyCommand =>
            _privacyPolicyCommand ?? (_privacyPolicyCommand = new DelegateCommand(ExecutePrivacyPolicy));

        private DelegateCommand _replacePasswordPin;
        public DelegateCommand ReplacePasswordPin =>
            _replacePasswordPin ?? (_replacePasswordPin = new DelegateCommand(ExecutePINVerification));

        private DelegateCommand _ChangeProfilePic;
        public DelegateCommand ChangeProfilePic =>
            _ChangeProfilePic ?? (_ChangeProfilePic = new DelegateCommand(ExecuteChangeProfilePic));

        /// <summary>
        /// Navigation happens through the listener of CustomNavigateEvent, which receives only the
        /// page name published at the end.
        /// </summary>
        private void ExecutePINVerification()
        {
            var navigationParameter = new NavigationParameters();
            navigationParameter.Add("SeafarerID", UserID);
            navigationParameter.Add("UserName", userNameLocal);
            navigationParameter.Add("DisplayedName", DisplayName);
            navigationParameter.Add("FirstName", FirstName);
            navigationParameter.Add("LastName", LastName);
            navigationParameter.Add("ProfilePicture", ProfileImage);
            navigationParameter.Add("CountryCode", CountryCode);
            navigationParameter.Add("DisplayID", DisplayID);
            // Only the string "PINVerification" is passed to subscribers.
            _eventAggregator.GetEvent<CustomNavigateEvent>().Publish("PINVerification");
        }
        private void ExecuteChangeProfilePic()
        {
            var navigationParameter = new NavigationParameters();
            navigationParameter.Add("SeafarerID", UserID);
            navigationParameter.Add("UserName", userNameLocal);
            navigationParameter.Add("DisplayedName", DisplayName);
            navigationParameter.Add("FirstName", FirstName);
            navigationParameter.Add("LastName", LastName);
            navigationParameter.Add("ProfilePicture", ProfileImage);
            navigationParameter.Add("CountryCode", CountryCode);
            navigationParameter.Add("DisplayID", DisplayID);
            // Subscribers receive only the page name "ChangeProfilePicture".
            _eventAggregator.GetEvent<CustomNavigateEvent>().Publish("ChangeProfilePicture");
        }

        private DelegateCommand _logoutCommand;
        public DelegateCommand LogoutCommand =>
            _logoutCommand ?? (_logoutCommand = new DelegateCommand(ExecuteLogOut));

        private DelegateCommand _releaseTourCommand;
        public DelegateCommand ReleaseTourCommand =>
            _releaseTourCommand ?? (_releaseTourCommand = new DelegateCommand(ExecuteReleaseTourCommand));

        private DelegateCommand _sendFeedbackCommand;
        /// <summary>
        /// The async lambda lets the command await the feedback flow, but DelegateCommand does not
        /// wait for it, so the command returns as soon as the first await yields.
        /// </summary>
        public DelegateCommand SendFeedbackCommand =>
            _sendFeedbackCommand ?? (_sendFeedbackCommand = new DelegateCommand(async () => await ExecuteSendFeedbackCommand()));

        private DelegateCommand _announcementCommand;
        public DelegateCommand AnnouncementCommand =>
            _announcementCommand ?? (_announcementCommand = new DelegateCommand(ExecuteAnnouncementCommand));

        private DelegateCommand _HelpCommand;
        public DelegateCommand HelpCommand =>
            _HelpCommand ?? (_HelpCommand = new DelegateCommand(ExecuteHelpCommand));

        private readonly INavigationService _navigationService;
        private readonly IPinStorage _pinStorage;
        private readonly IPageDialogService _dialogService;
        private readonly IMessageHelper _messageHelper;
        private readonly ISettings _settings;
        private readonly IEventAggregator _eventAggregator;
        private readonly IConversationManager _conversationManager;
        private readonly IAnnouncementManager _announcementManager;
        private readonly INotificationManager _notificationManager;
        private readonly INotificationRegistrationService _notificationRegistrationService;
        private readonly INetworkConnectivity _networkConnectivity;
        private readonly IMessageHelper _messageHelperService;
        private readonly IFeedbackManager _feedbackManager;
        private readonly IBadgeService _badgeService;
        /// <summary>
        /// Dependencies are passed to the base view model and also kept in local fields;
        /// networkConnectivity, eventAggregator, feedbackManager and badgeService are kept only
        /// here.
        /// </summary>
        public SideBarViewModel(
            INavigationService navigationService,
            ISettings settings,
            IPinStorage pinStorage,
            IPageDialogService dialogService,
            IMessageHelper messageHelper,
            IEventAggregator eventAggregator,
            IPicture pictureService,
            IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            INotificationManager notificationManager,
            INotificationRegistrationService notificationRegistrationService,
            IPageTimeoutService pageTimeoutService,
            INetworkConnectivity networkConnectivity,
            IFeedbackManager feedbackManager,
            IBadgeService badgeService) : base(
                navigationService,
                dialogService,
                messageHelper,
                notificationManager,
                conversationManager,
                announcementManager,
                pinStorage,
                settings,
                notificationRegistrationService,
                pageTimeoutService,
                pictureService)
        {
            _navigationService = navigationService;
            _pinStorage = pinStorage;
            _dialogService = dialogService;
            _messageHelper = messageHelper;
            _settings = settings;
            _eventAggregator = eventAggregator;
            _conversationManager = conversationManager;
            _notificationRegistrationService = notificationRegistrationService;
            _networkConnectivity = networkConnectivity;
            _badgeService = badgeService;
            // An analytics event is recorded each time an instance is constructed.
            Analytics.TrackEvent("Sidebar page has been accessed");
            _announcementManager = announcementManager;
            _notificationManager = notificationManager;
            _feedbackManager = feedbackManager;
            // Prism's default Subscribe holds the handler weakly and runs it on the publisher's
            // thread, so UpdateParameters runs on whatever thread publishes
            // MainMenuParametersEvent.
            _eventAggregator.GetEvent<MainMenuParametersEvent>().Subscribe(UpdateParameters);
        }

        /// <summary>
        /// Copies the user fields from the event payload, then rebuilds the whole entry list; a
        /// null payload keeps the previous field values but the list is still rebuilt.
        /// </summary>
        private void UpdateParameters(MainMenuEntity obj)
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
                DisplayID = obj.DisplayID;

            }

            // The ?. operator yields null when no PIN storage was injected; that null then never
            // equals userNameLocal in the check below.
            string UserId = _pinStorage?.RetrieveUserID();

            // Any exception from reading the version or the label leaves ReleaseVersionText
            // unchanged and the rest of the list is still built.
            try
            {
                _settings.GetVersion();
                // Produces the localized label followed by one space and the version string.
                ReleaseVersionText =
                    $"{_messageHelper.GetMessage("SIDE_BAR_ITEM_LABEL_008")} {_settings.GetVersion()}";
            }
            catch (Exception epx)
            {
            }

            // Entries appear in insertion order: announcements, release tour, privacy policy,
            // feedback and chat first, then the optional account entries, with removal always
            // last.
            SideBarList = new List<ItemList>();
            SideBarList.Add(new ItemList()
            {
                Icon = "\uf156",
                Title = _messageHelper.GetMessage("SIDE_BAR_ITEM_LABEL_007"),
                ItemCommand = AnnouncementCommand
            });

            SideBarList.Add(new ItemList()
            {
                Icon = "\uf31b",
                Title = _messageHelper.GetMessage("SIDE_BAR_ITEM_LABEL_005"),
                ItemCommand = ReleaseTourCommand
            });

            // This title and the next few are literal text, unlike the entries whose titles come
            // from message keys.
            SideBarList.Add(new ItemList()
            {
                Icon = "\uf360",
                Title = "PRIVACY POLICY, T&Cs",
                ItemCommand = PrivacyPolicyCommand
            });

            SideBarList.Add(new ItemList()
            {
                Icon = "\uf1c1",
                Title = _messageHelper.GetMessage("SIDE_BAR_ITEM_LABEL_006"),
                ItemCommand = SendFeedbackCommand
            });

            SideBarList.Add(new ItemList()
            {
                Icon = "\uf1a1",
                Title = "CHAT WITH US",
                ItemCommand = HelpCommand
            });

            // Ordinal string comparison of the stored username and the PIN storage user ID; for
            // example, "abc" against "abc" yields nine entries, while any mismatch yields six,
            // leaving out the PIN, picture and logout entries.
            if (userNameLocal == UserId)
            {
                SideBarList.Add(new ItemList()
                {
                    Icon = "\uf20c" /*icon?ecode=f20c*/,
                    Title = "CHANGE PIN & PASSWORD",
                    ItemCommand = ReplacePasswordPin,
                });

                SideBarList.Add(new ItemList()
                {
                    Icon = "\uf20c" /*icon?ecode=f20c*/,
                    Title = "CHANGE PROFILE PICTURE",
                    ItemCommand = ChangeProfilePic,
                });

                SideBarList.Add(new ItemList()
                {
                    Icon = "\uf271" /*icon?ecode=f271*/,
                    Title = _messageHelper.GetMessage("SIDE_BAR_ITEM_LABEL_002"),
                    ItemCommand = LogoutCommand
                });
            }

            // The removal entry is added for every user, but ExecuteRemove returns immediately
            // when the same username check fails.
            SideBarList.Add(new ItemList()
            {
                Icon = "\uf2fc" /*icon?ecode=f2fc*/,
                Title = _messageHelper.GetMessage("SIDE_BAR_ITEM_LABEL_003"),
                ItemCommand = RemoveCommand
            });
            // Replaces the payload's DisplayedName with first and last name joined by a space; for
            // example, "Ana" and "Cruz" give "Ana Cruz", and a null first name gives " Cruz"
            // because string.Format renders null as empty.
            DisplayName = string.Format("{0} {1}", FirstName, LastName);
        }
        private void ExecuteHelpCommand()
        {
            _eventAggregator.GetEvent<CustomNavigateEvent>().Publish("SidebarBotView");
        }
        /// <summary>
        /// Passes the cached user fields to the walkthrough page; the leading slash makes Prism
        /// navigate absolutely, replacing the navigation stack.
        /// </summary>
        private void ExecuteReleaseTourCommand()
        {
            var navigationParameter = new NavigationParameters();
            navigationParameter.Add("SeafarerID", UserID);
            navigationParameter.Add("UserName", userNameLocal);
            navigationParameter.Add("DisplayedName", DisplayName);
            navigationParameter.Add("FirstName", FirstName);
            navigationParameter.Add("LastName", LastName);
            navigationParameter.Add("ProfilePicture", ProfileImage);            
            navigationParameter.Add("CountryCode", CountryCode);
            navigationParameter.Add("DisplayID", DisplayID);
            // NavigateAsync is not awaited, so a navigation failure is not observed here.
            _navigationService.NavigateAsync("/Walkthrough", navigationParameter);
        }

        /// <summary>
        /// Checks connectivity, fetches the recipients registered under "FeedbackSupport", and
        /// publishes a prefilled feedback conversation addressed to all of them; every exit path
        /// clears IsBusy.
        /// </summary>
        private async Task ExecuteSendFeedbackCommand()
        {
            try
            {
                IsBusy = true;
                var messageTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                var message = MessageHelperService.GetMessage("MESSAGE_INFO_002");

                if (!_networkConnectivity.CheckConnection())
                {
                    IsBusy = false;
                    // Prism's DisplayAlertAsync takes title, message and cancel-button text, so
                    // the title is empty and the MESSAGE_INFO_001 text labels the button.
                    await _dialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), messageTitle);
                    return;
                }

                // A null response throws when StatusCode is read below and ends in the catch,
                // which only clears IsBusy.
                FeedbackUsersEntity feedback = await _feedbackManager.GetFeedbackUsers("FeedbackSupport");

                if (feedback.StatusCode == (int)ResponseStatus.ResponseStatus_OK)
                {
                    ConversationTypeModel newFeedback = new ConversationTypeModel();
                    newFeedback.MessageType = "Feedback";
                    newFeedback.Subject = "User Feedback";
                    newFeedback.MessageBody = "";
                    newFeedback.Page = "AddConversation";

                    // Each returned support user becomes one recipient; an OK response with no
                    // users publishes a conversation with no recipients added.
                    foreach (FeedbackUserEntity user in feedback.Users)
                    {
                        newFeedback.SelectedRecipients.Add(new UserEntity()
                        {
                            FirstName = user.FirstName,
                            LastName = user.LastName,
                            UserId = user.UserId
                        });
                    }

                    // The conversation page is opened by the subscriber of
                    // ConversationNavigateEvent, not by this method.
                    _eventAggregator.GetEvent<ConversationNavigateEvent>().Publish(newFeedback);
                }
                else
                {
                    // NoResult gets its own message key, MESSAGE_ERROR_011; any other non-OK
                    // status reuses the MESSAGE_ERROR_010 message also shown when offline.
                    if (feedback.StatusCode == (int)ResponseStatus.NoResult)
                    {
                        IsBusy = false;
                        await _dialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), messageTitle);
                    }
                    else
                    {
                        IsBusy = false;
                        await _dialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), messageTitle);
                    }
                }
                IsBusy = false;
            }
            catch (Exception e)
            {
                // Any failure in the flow is swallowed and only clears the busy flag, so the user
                // sees no alert.
                IsBusy = false;
            }
        }
        private void ExecuteAnnouncementCommand()
        {
            _eventAggregator.GetEvent<CustomNavigateEvent>().Publish("AnnouncementList");
        }
        private void ExecuteInbox()
        {
            // Absolute navigation that is not awaited, so errors from it are not observed.
            _navigationService.NavigateAsync("/MessageList");
        }

        /// <summary>
        /// Publishes the privacy page name when online and otherwise shows the MESSAGE_ERROR_010
        /// alert.
        /// </summary>
        private void ExecutePrivacyPolicy()
        {
            string messageTitle = _messageHelper.GetMessage("MESSAGE_INFO_001");



            if (_networkConnectivity.CheckConnection())
            {
                _eventAggregator.GetEvent<CustomNavigateEvent>().Publish("PrivacyPolicy");
            }
            else
            {
                // The alert is not awaited, so the method returns while the dialog is still shown.
                _dialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), messageTitle);
            }

        }

        /// <summary>
        /// async void, so callers cannot await it or see its exceptions; the outer catch makes sure
        /// IsBusy is cleared afterwards.
        /// </summary>
        private async void ExecuteLogOut()
        {
            try
            {
                IsBusy = true;
                // Cleanup failures are swallowed here so that navigation still happens; a failure
                // stops the remaining cleanup steps, including deregistration.
                try
                {
                    _announcementManager.DeleteAllAnnouncements();
                    _conversationManager.DeleteAllConversation();
                    _notificationManager.DeleteAllNotifications();
                    _settings.SetValue("InboxLastSync", string.Empty);
                    _settings.SetValue("IsApplicant", string.Empty);
                    await DeRegisterPushNotification();
                }
                catch (Exception ex)
                {

                }
                // Logout does not delete the local user from PIN storage, so a stored user ID
                // routes to the remembered-user page and only an empty one routes to login.
                if (string.IsNullOrEmpty(_pinStorage.RetrieveUserID()))
                {
                    // Prism's arguments here are name, parameters, modal flag and animated; null
                    // lets Prism choose modal or not, and the leading slash resets the stack.
                    await _navigationService.NavigateAsync("/Login", null, null, true);
                }
                else
                {
                    await _navigationService.NavigateAsync("/RememberedUser", null, null, true);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
               
            }
            IsBusy = false;
        }

        private void ExecuteSelectLanguageCommand()
        {
            _eventAggregator.GetEvent<CustomNavigateEvent>().Publish("SelectLanguageDashboard");
        }

        /// <summary>
        /// Removes the local account after confirmation, clears local data, deregisters push
        /// notifications and returns to the login-type page; it does nothing unless the stored
        /// username matches the PIN storage user ID.
        /// </summary>
        private async void ExecuteRemove()
        {
            IsBusy = true;

            string localUserId = _pinStorage.RetrieveUserID();
            if (userNameLocal != localUserId)
            {
                IsBusy = false;
                return;
            }

            // Both flags are declared outside the try so the catch below can tell whether the
            // local user was already deleted.
            bool isConfirmMessageBoxSelected = false;
            bool isLocalUserDeleted = false;
            try
            {
                // Prism's four-argument DisplayAlertAsync returns true when the accept button is
                // chosen.
                isConfirmMessageBoxSelected = await _dialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MENU_DETAIL_LABEL_001"), _messageHelper.GetMessage(
                    "MENU_DETAIL_LABEL_003"), _messageHelper.GetMessage("MENU_DETAIL_LABEL_004"));


                // Short-circuiting means DeleteLocalUser runs only after the user confirms, and
                // the assignment records its result for the catch; declining or a failed delete
                // skips all cleanup and only clears IsBusy.
                if (isConfirmMessageBoxSelected && (isLocalUserDeleted = _pinStorage.DeleteLocalUser()))
                {
                    // SeafarerID is cleared as soon as the user is deleted, before the cleanup
                    // block that may throw.
                    _settings.SetValue("SeafarerID", string.Empty);

                    try
                    {
                        // The username is passed to RemovePictureFromDisk.
                        Picture.RemovePictureFromDisk(userNameLocal);
                        // A null SelectedItem throws here, sending control to the catch below
                        // before any data is deleted.
                        SelectedItem.Selected = false;
                        _conversationManager.DeleteAllConversation();
                        _announcementManager.DeleteAllAnnouncements();
                        _notificationManager.DeleteAllNotifications();
                        _settings.SetValue("IsApplicant", string.Empty);
                        _settings.SetValue("InboxLastSync", string.Empty);
                        _settings.SetValue("SeafarerID", string.Empty);
                        _settings.SetValue("IsContactAddressInfoUpdated", string.Empty);
                        _settings.SetValue("alsdate", string.Empty);
                        _settings.SetValue("HasSeenExpiredDocuments", string.Empty);
                        _settings.SetValue("HasSeenSoonToExpireDocuments", string.Empty);
                        _settings.SetValue("HasSeenPlannedService", string.Empty);
                        _settings.SetValue("HasSeenCoursePlannedService", string.Empty);
                        _settings.SetValue("HasSeenPayslip", string.Empty);
                        _settings.SetValue("HasSeenCBT", string.Empty);
                        _settings.SetValue("HasSeenCRS", string.Empty);
                        _settings.SetValue("HasSeenOCS", string.Empty);
                        _settings.SetValue("HasSeenCancelledAppointment", string.Empty);
                        _settings.SetValue("HasSeenAcceptedAppointment", string.Empty);
                        _settings.SetValue("HasSeenRescheduledAppointment", string.Empty);
                        _badgeService.ClearBadge();
                        // DeRegisterPushNotification swallows its own exceptions, so awaiting it
                        // never throws into this block.
                        await DeRegisterPushNotification();
                    }
                    catch (Exception e)
                    {
                        IsBusy = false;
                        SelectedItem.Selected = false;
                        _conversationManager.DeleteAllConversation();
                        _announcementManager.DeleteAllAnnouncements();
                        _notificationManager.DeleteAllNotifications();
                        _settings.SetValue("IsApplicant", string.Empty);
                        _settings.SetValue("InboxLastSync", string.Empty);
                        _settings.SetValue("SeafarerID", string.Empty);
                        _settings.SetValue("IsContactAddressInfoUpdated", string.Empty);
                        _settings.SetValue("alsdate", string.Empty);
                        _settings.SetValue("HasSeenExpiredDocuments", string.Empty);
                        _settings.SetValue("HasSeenSoonToExpireDocuments", string.Empty);
                        _settings.SetValue("HasSeenPlannedService", string.Empty);
                        _settings.SetValue("HasSeenCoursePlannedService", string.Empty);
                        _settings.SetValue("HasSeenPayslip", string.Empty);
                        _settings.SetValue("HasSeenCBT", string.Empty);
                        _settings.SetValue("HasSeenCRS", string.Empty);
                        _settings.SetValue("HasSeenOCS", string.Empty);
                        _badgeService.ClearBadge();
                        await DeRegisterPushNotification();


                    }

                    // Set before navigating so the app skips the splash animation on the way to
                    // the login-type page.
                    App.LoadSplashAnimation = false;
                    // Absolute, animated navigation that resets the stack, so the removed user's
                    // pages cannot be returned to.
                    await _navigationService.NavigateAsync("/LoginUserTypeOptions", null, null, true);
                }
                IsBusy = false;
            }
            catch (Exception e)
            {
                // A failure after the dialog lands here. The cleanup below runs only if the local
                // user was already deleted. This handler clears a smaller set of settings than the
                // main path and then navigates to the login-type page.
                if (isLocalUserDeleted)
                {
                    // Failures in this reduced cleanup are swallowed, and navigation is still
                    // attempted afterwards.
                    try
                    {
                        _announcementManager.DeleteAllAnnouncements();
                        _conversationManager.DeleteAllConversation();
                        _notificationManager.DeleteAllNotifications();
                        _badgeService.ClearBadge();
                        _settings.SetValue("InboxLastSync", string.Empty);
                        _settings.SetValue("SeafarerID", string.Empty);
                        _settings.SetValue("alsdate", string.Empty);
                        await DeRegisterPushNotification();
                    }
                    catch
                    {
                        IsBusy = false;
                    }

                    App.LoadSplashAnimation = false;
                    try
                    {
                        // Navigation errors are ignored here; IsBusy is cleared afterwards either
                        // way.
                        await _navigationService.NavigateAsync("/LoginUserTypeOptions", null, null, true);
                    }
                    catch
                    {
                    }

                }
                IsBusy = false;
            }
        }

        /// <summary>
        /// Registers the device for push notifications under the SeafarerID setting on a
        /// thread-pool task; any failure, including cancellation, is swallowed, and the
        /// registration result is read but not returned.
        /// </summary>
        private async Task RegisterPushNotification()
        {
            try
            {
                // Cancelling the previous source affects only a registration still waiting to
                // start, since the token is checked only when Task.Run schedules.
                tokenSource.Cancel();
                tokenSource = new CancellationTokenSource();
                CancellationToken cancellationToken = tokenSource.Token;

                // Task.Run with an async lambda returns a task that completes when the inner
                // registration finishes, not when the lambda first yields.
                var task = Task.Run(async () => {

                    string userId = _pinStorage.RetrieveUserID();
                    string noticeUserId = _settings.GetValue("SeafarerID");


                    Task<bool> cloudRegistration = _notificationRegistrationService.RegisterDeviceAsync(noticeUserId);

                    await Task.WhenAll(cloudRegistration);

                    bool response = cloudRegistration.Result;

                    return;
                }, cancellationToken);

                await Task.WhenAll((Task)task);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs device deregistration on a thread-pool task and waits for it; every exception is
        /// swallowed, so callers proceed with logout or removal whether or not it succeeded.
        /// </summary>
        private async Task DeRegisterPushNotification()
        {
            try
            {


                var task = Task.Run((Func<Task>)(() =>
                {
                    string token = _pinStorage.RetrieveUserID();
                    string userStoreId = _settings.GetValue("SeafarerID");

                    var cloudRegistration = _notificationRegistrationService.DeregisterDeviceAsync();

                    // Returning the WhenAll task lets Task.Run unwrap it, so the outer await waits
                    // for the deregistration call to finish.
                    return Task.WhenAll((Task)cloudRegistration);
                }));

                await Task.WhenAll((Task)task);
            }
            catch
            {
            }
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// The empty override does not call the base OnNavigatingTo, so base behaviour for that
        /// step does not run for this page.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
        }
    }
}
