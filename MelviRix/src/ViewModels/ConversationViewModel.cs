/*
 * Drives the detail page for one conversation: it shows that conversation's messages and sends
 * replies to it. When navigation arrives, OnNavigatingTo passes the parameters to
 * LoadConversation. That method fills the identity properties, reads the local conversation and
 * its messages, and subscribes to message changes. It then syncs messages from the server and
 * marks the newest one as read. Sending a reply follows the same send, mark-read, re-sync and
 * mark-read pattern. IsBusy, CanTapped and IsFirstLoad are shared across these async paths. A
 * status code of 0 means success and 401 logs the user out; in LoadConversation, any other code
 * shows an alert and navigates back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Navigation;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using Prism.Services;
using MelviRix.Repository.DataObjects;
using Realms;
using MelviRix.Common;
using MelviRix.Common.Toast;
using MelviRix.Common.Network;
using Microsoft.AppCenter.Analytics;
using MelviRix.PushNotification.Services;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Managers.Notification;
using MelviRix.Helpers;
using MelviRix.Common.FileServices;
using System.Reactive.Disposables;

namespace MelviRix.ViewModels
{
    /// <summary>
    /// Most identity properties are copied from the navigation parameters in LoadConversation, and
    /// ExecuteBackCommand hands them back to the previous page so that page can rebuild its state.
    /// </summary>
    public class ConversationViewModel : BaseViewModel, INavigationAware
    {
        private readonly Common.Settings.ISettings _settings;
        private readonly IConversationManager _conversationManager;
        private readonly IConversationMessageManager _conversationMessageManager;
        private readonly INetworkConnectivity _networkConnectivity;
        private readonly IToastService _toastService;
        public Action MoveToEnd;

        public ConversationViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            Common.Settings.ISettings settings,
            IConversationManager conversationManager,
            IConversationMessageManager conversationMessageManager,
            IToastService toastService,
            INetworkConnectivity networkConnectivity,
            IAnnouncementManager announcementManager,
            IPinStorage pinStorage,
            INotificationRegistrationService notificationRegistrationService,
            IPageTimeoutService pageTimeoutService,
            IPicture picture) : base(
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
            _settings = settings;
            _conversationManager = conversationManager;
            _conversationMessageManager = conversationMessageManager;
            _toastService = toastService;
            _networkConnectivity = networkConnectivity;

            // Runs on every construction, so each creation of this view model is recorded as one
            // page access.
            Analytics.TrackEvent("Conversation Detail Page has been accessed");
        }

        /// <summary>
        /// Only read from the parameters when IsApplicant is already true, and only sent back on
        /// back navigation in that case.
        /// </summary>
        public int ApplicantMainMenuTabIndex { get; set; }
        public bool IsApplicant { get; set; }

        public string DisplayID
        {
            get => _DisplayID;
            set => SetProperty(ref _DisplayID, value);
        }
        private string _DisplayID;

        public string UserNameLocal
        {
            get => _userNameLocal;
            set => SetProperty(ref _userNameLocal, value);
        }

        private string _firstName = string.Empty;
        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);

        }
        private string _userNameLocal;

        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }
        private string _lastName;

        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }
        private string _displayName;

        public string UserID
        {
            get => _userID;
            set => SetProperty(ref _userID, value);
        }
        private string _userID;

        public string ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value);
        }
        private string _profileImage;

        public string CountryCode
        {
            get => _countryCode;
            set => SetProperty(ref _countryCode, value);
        }
        private string _countryCode;

        public bool IsContainerVisible
        {
            get => _isContainerVisible;
            set => SetProperty(ref _isContainerVisible, value);
        }
        private bool _isContainerVisible;

        public bool CanSendMessage
        {
            get => _canSendMessage;
            set => SetProperty(ref _canSendMessage, value);
        }
        private bool _canSendMessage;

        /// <summary>
        /// Starts true so the send control is usable before any send; ExecuteSendReplyCommand
        /// clears it while a send is in flight.
        /// </summary>
        private bool _canTapped = true;
        public bool CanTapped
        {
            get => _canTapped;
            set => SetProperty(ref _canTapped, value);
        }

        /// <summary>
        /// Each change of the reply text re-runs CheckSendCommand, so CanSendMessage, and through
        /// it SendReplyCommand's can-execute, follows typing.
        /// </summary>
        public string Body
        {
            get => _body;
            set
            {
                SetProperty(ref _body, value);
                CheckSendCommand();
            }
        }
        private string _body = "";

        /// <summary>
        /// Also re-runs CheckSendCommand, although the rule there reads only Body.
        /// </summary>
        public int ConversationId
        {
            get => _conversationId;
            set
            {
                SetProperty(ref _conversationId, value);
                CheckSendCommand();
            }
        }
        private int _conversationId;

        public string Participants
        {
            get => _participants;
            set => SetProperty(ref _participants, value);
        }
        private string _participants = "";

        /// <summary>
        /// Stays empty during the first load; LoadConversation adds the initial messages in one
        /// AddRange after the server sync, and later inserts are appended one by one.
        /// </summary>
        public MvvmHelpers.ObservableRangeCollection<ConversationMessageDto> Messages { get; set; } = new MvvmHelpers.ObservableRangeCollection<ConversationMessageDto>();

        public ConversationDto Conversation
        {
            get => _conversation;
            set => SetProperty(ref _conversation, value);
        }
        private ConversationDto _conversation;

        /// <summary>
        /// Holds the change subscription created in LoadConversation; OnNavigatedFrom disposes it,
        /// and it is also registered with SubscriptionDisposables.
        /// </summary>
        public IDisposable Token;
        /// <summary>
        /// While true, inserts reported by the subscription go to a temporary list instead of
        /// Messages, so the first render receives a single batch.
        /// </summary>
        public bool IsFirstLoad { get; set; }

        public string TemplateTitle => MessageHelperService.GetMessage("INBOX_ITEM_LABEL_003");
        public string TemplateBackButton => "\uF111";
        public string AttachmentIcon => "\uF2AA";

        private DelegateCommand _sendReplyCommand;
        public DelegateCommand SendReplyCommand
        {
            get
            {
                // Created lazily; ObservesCanExecute re-queries CanExecute whenever CanSendMessage
                // raises PropertyChanged.
                return _sendReplyCommand ?? (_sendReplyCommand = new DelegateCommand(ExecuteSendReplyCommand).ObservesCanExecute(() => CanSendMessage));
            }
        }

        /// <summary>
        /// Sends Body as a reply, then marks the newest local message as read. It re-syncs the
        /// conversation from the server and marks the newest message as read again, so the read
        /// marker ends on the message just sent. A 401 at any step shows an alert, logs out and
        /// returns.
        /// </summary>
        async void ExecuteSendReplyCommand()
        {
            // Blocks repeat taps and shows the busy state until the send finishes.
            CanTapped = false;
            IsBusy = true;

            var messageErrorTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var systemErrorTitle = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            // Built before the first await, so later edits to Body do not change the message being
            // sent.
            var body = new ReplyMessageEntity
            {
                Username = UserNameLocal,
                ConversationId = ConversationId,
                Body = Body
            };

            try
            {
                // When offline, this returns early after setting CanTapped back to true, so the
                // send control is usable again after the alert.
                if (!_networkConnectivity.CheckConnection())
                {
                    IsBusy = false;
                    CanTapped = true;
                    await PageDialogService.DisplayAlertAsync(systemErrorTitle, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), messageErrorTitle);
                    return;
                }

                var result = await _conversationMessageManager.SendReplyMessage(body);

                // StatusCode 0 is treated as a successful send.
                if (result.StatusCode == 0)
                {
                    // Clear reply text box
                    Body = string.Empty;

                    // Get latest message id to be updated as read
                    var latestMessage = _conversationMessageManager.GetLatestConversationMessage(ConversationId);

                    // With no local message there is nothing to mark, and the flow goes straight
                    // to the re-sync.
                    if (latestMessage != null)
                    {
                        var updateLastReadMessage = new UpdateLastReadMessageEntity
                        {
                            ConversationId = ConversationId,
                            MessageId = latestMessage.MessageId,
                            Username = UserNameLocal
                        };

                        var updateResponse = await _conversationMessageManager.UpdateLastReadMessage(updateLastReadMessage);

                        // Only 401 stops the flow here; any other non-zero code is ignored and the
                        // re-sync still runs.
                        if (updateResponse.StatusCode != 0 && updateResponse.StatusCode == 401)
                        {
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(systemErrorTitle, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), messageErrorTitle);
                            await ExecuteLogOut();
                            SetNotAuthorized();
                            return;
                        }
                    }

                    // The re-sync brings the server copy of the new reply into local storage, so
                    // the next GetLatestConversationMessage call can return it.
                    var syncResult = await _conversationMessageManager.GetConversationMessages(UserNameLocal, ConversationId);

                    if (syncResult.StatusCode == 0)
                    {
                        // Re-read after the sync because the newest message id may have changed
                        // since the first mark-read.
                        latestMessage = _conversationMessageManager.GetLatestConversationMessage(ConversationId);

                        if (latestMessage != null)
                        {
                            var syncedLastReadMessage = new UpdateLastReadMessageEntity
                            {
                                ConversationId = ConversationId,
                                MessageId = latestMessage.MessageId,
                                Username = UserNameLocal
                            };

                            var syncedUpdateResponse = await _conversationMessageManager.UpdateLastReadMessage(syncedLastReadMessage);

                            if (syncedUpdateResponse.StatusCode != 0 && syncedUpdateResponse.StatusCode == 401)
                            {
                                IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(systemErrorTitle, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), messageErrorTitle);
                                await ExecuteLogOut();
                                SetNotAuthorized();
                                return;
                            }
                        }
                    }
                    else if (syncResult.StatusCode == 401)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(systemErrorTitle, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), messageErrorTitle);
                        await ExecuteLogOut();
                        SetNotAuthorized();
                        return;
                    }

                    // Reached when the send succeeded and no 401 occurred, whatever the outcome of
                    // the re-sync.
                    IsBusy = false;
                }
                else if (result.StatusCode == 401)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(systemErrorTitle, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), messageErrorTitle);
                    await ExecuteLogOut();
                    SetNotAuthorized();
                    return;
                }
                else
                {
                    IsBusy = false;
                    // Any status other than 0 or 401 is reported only as a toast; Body keeps its
                    // text so the user can retry.
                    _toastService.LongAlert("Message Failed.");
                }
            }
            catch
            {
                // Any exception is swallowed; the lines after the catch still clear IsBusy and
                // re-enable tapping.
                IsBusy = false;
            }

            IsBusy = false;
            CanTapped = true;
        }


        private DelegateCommand _backCommand;
        public DelegateCommand BackCommand
        {
            get
            {
                return _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));
            }
        }

        /// <summary>
        /// Returns to the previous page with the user identity under fixed keys, for example
        /// "SeafarerID" carries UserID and "DisplayedName" carries DisplayName. The applicant keys
        /// are added only for applicants.
        /// </summary>
        async void ExecuteBackCommand()
        {
            var navParams = new NavigationParameters();
            navParams.Add("SeafarerID", UserID);
            navParams.Add("DisplayedName", DisplayName);
            navParams.Add("UserName", UserNameLocal);
            navParams.Add("ProfilePicture", ProfileImage);
            navParams.Add("CountryCode", CountryCode);
            navParams.Add("DisplayID", DisplayID);

            if (IsApplicant)
            {
                navParams.Add("IsApplicant", IsApplicant);
                navParams.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            }

            await NavigationService.GoBackAsync(navParams);
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // Null-conditional because Token is set only once LoadConversation has subscribed.
            Token?.Dispose();
        }

        private void CheckSendCommand()
        {
            // Trimming first means whitespace-only text cannot be sent: "   " gives false. The
            // limit applies to the trimmed length, so 1000 characters plus surrounding spaces
            // pass, while 1001 non-space characters fail.
            CanSendMessage = !string.IsNullOrEmpty(Body.Trim()) && Body.Trim().Length <= 1000;
        }

        /// <summary>
        /// Fills the properties from the navigation parameters, reads the local conversation and
        /// message results, and subscribes to their changes. It then syncs from the server and
        /// marks the newest message read. Finally it refreshes the unread-notification count and
        /// moves the collected messages into Messages in one batch.
        /// </summary>
        async void LoadConversation(NavigationParameters parameters)
        {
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

            // Convert.ToInt32 accepts the id whether it was passed as a number or as numeric text.
            if (parameters.ContainsKey("ConversationId"))
                ConversationId = Convert.ToInt32(parameters["ConversationId"]);

            if (parameters.ContainsKey("IsApplicant"))
                IsApplicant = (bool)parameters["IsApplicant"];

            // The tab index is read only for applicants, matching how ExecuteBackCommand sends it
            // back.
            if (IsApplicant &&parameters.ContainsKey("ApplicantMainMenuTabIndex"))
                ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];

            if (parameters.ContainsKey("DisplayID"))
                DisplayID = (string)parameters["DisplayID"];

            string messageErrorTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            string systemErrorTitle = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            // Hides the message container and raises IsFirstLoad before subscribing, so the first
            // notifications land in the temporary list.
            IsContainerVisible = false;
            IsBusy = true;
            IsFirstLoad = true;

            Conversation = _conversationManager.GetLocalConversation(ConversationId);
            // Participant names are sorted and joined with "; ", so participants Ben and Ana
            // display as "Ana; Ben".
            Participants = string.Join("; ", Conversation.Participants.OrderBy(x => x.DisplayName).ToList().Select(x => x.DisplayName));

            // Cleared so messages from an earlier load are not shown twice.
            Messages.Clear();

            var m = _conversationMessageManager.GetLocalConversationMessages(ConversationId);

            var tempMessageList = new MvvmHelpers.ObservableRangeCollection<ConversationMessageDto>();

            // With Realm, the first callback has null changes and carries the initial result set,
            // which is copied into the temporary list. Later callbacks report inserted indices,
            // and each inserted object is read back from the live results.
            Token = m.SubscribeForNotifications((sender, changes, error) =>
            {
                if (changes == null)
                {
                    tempMessageList.AddRange(sender);
                    return;
                }

                foreach (int i in changes.InsertedIndices)
                {
                    var itemAdded = m.ElementAt(i);

                    if (itemAdded != null)
                    {
                        // Inserts that arrive before the sync finishes join the initial batch;
                        // after IsFirstLoad is cleared they go straight to the bound collection.
                        if (IsFirstLoad)
                            tempMessageList.Add(itemAdded);
                        else
                            Messages.Add(itemAdded);
                    }
                }
            }).DisposeWith(SubscriptionDisposables);

            // Pulls the server messages into local storage; the subscription above picks up any
            // newly inserted rows.
            var result = await _conversationMessageManager.GetConversationMessages(UserNameLocal, ConversationId);

            if (result.StatusCode == 0)
            {
                // Get latest message id to be updated as read
                var latestMessage = _conversationMessageManager.GetLatestConversationMessage(ConversationId);

                if (latestMessage != null)
                {
                    var updateLastReadMessage = new UpdateLastReadMessageEntity
                    {
                        ConversationId = ConversationId,
                        MessageId = latestMessage.MessageId,
                        Username = UserNameLocal
                    };

                    var updateResponse = await _conversationMessageManager.UpdateLastReadMessage(updateLastReadMessage);

                    // The conversation list is fetched only after the read marker is stored, so
                    // its UnreadCount reflects this conversation being read.
                    if (updateResponse.StatusCode == 0)
                    {
                        // Update Notification Counter
                        var conversations = await _conversationManager.GetConversations(UserNameLocal);

                        if (conversations.StatusCode == 0)
                        {
                            // The text carries a {number} placeholder and is passed together with
                            // the unread count and the date of the last unread message.
                            await NotificationManager.AddNotification("ACT01", "You have {number} unread message(s)",
                                conversations.LastUnreadMessageDate, conversations.UnreadCount);
                        }
                    }
                    else if (updateResponse.StatusCode == 401)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(systemErrorTitle, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), messageErrorTitle);
                        await ExecuteLogOut();
                        SetNotAuthorized();
                        return;
                    }
                }
            }
            else if (result.StatusCode == 100)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), messageErrorTitle);
                ExecuteBackCommand();
            }
            else if (result.StatusCode == 401)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(systemErrorTitle, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), messageErrorTitle);
                await ExecuteLogOut();
                SetNotAuthorized();
                return;
            }
            else
            {
                // Any other failing status also alerts and navigates back without awaiting the
                // navigation.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), messageErrorTitle);
                ExecuteBackCommand();
            }

            if (tempMessageList != null)
                Messages.AddRange(tempMessageList);

            IsBusy = false;
            // From here on, new messages reported by the subscription are appended directly to
            // Messages.
            IsFirstLoad = false;
            IsContainerVisible = true;
        }

        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // LoadConversation is async void and not awaited, so navigation continues while the
            // conversation loads.
            LoadConversation(parameters);
        }
    }
}
