/*
 * Composes a new conversation by collecting recipients, a subject and a message body, then sending
 * them through the conversation manager. OnNavigatedTo loads the sender's identity values and any
 * preset subject, body or recipients. It hands those identity values to the recipient search popup
 * and to the previous page on back navigation. When the popup closes, the chosen recipient comes
 * back through OnNavigatedTo and is added unless its UserId is already listed. CheckSendCommand
 * recomputes CanSendMessage after every change to recipients, subject or message, and
 * SendMessageCommand observes that flag to enable or disable sending.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MelviRix.Entities;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Extensions;
using System.Diagnostics;
using MelviRix.Entities.User;
using MvvmHelpers;
using MelviRix.Managers.Conversation;
using MelviRix.Common.Settings;
using MelviRix.Common.Network;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.Toast;
using Xamarin.Forms.Xaml;
using MelviRix.Helpers;
using MelviRix.Managers.Notification;
using MelviRix.Managers;
using MelviRix.Common.LocalStorage;
using MelviRix.PushNotification.Services;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.FileServices;
using System.Threading.Tasks;

namespace MelviRix.ViewModels
{
    /// <summary>
    /// Implements INavigationAware, so Prism calls the navigation overrides at the end of the class
    /// whenever this page is entered or left.
    /// </summary>
    public class AddConversationViewModel : BaseViewModel, INavigationAware
    {
        private ISettings _settings;
        private IConversationManager _conversationManager;
        private INetworkConnectivity _networkConnectivity;
        private IToastService _toastService;
        private IUserDialogService _userDialogService;

        public AddConversationViewModel(INavigationService navigationService, 
                                        IPageDialogService pageDialogService, 
                                        IMessageHelper messageHelperService, 
                                        INotificationManager notificationManager,
                                        ISettings settings, 
                                        IToastService toastService, 
                                        IUserDialogService userDialogService,
                                        IConversationManager conversationManager,
                                        INetworkConnectivity networkConnectivity,
                                        IAnnouncementManager announcementManager,
                                        IPinStorage pinStorage,
                                        INotificationRegistrationService notificationRegistrationService,
                                        IPageTimeoutService pageTimeoutService,
                                        IPicture picture) 
                                 : base(navigationService, 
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
            _toastService = toastService;
            _networkConnectivity = networkConnectivity;
            _userDialogService = userDialogService;

            Analytics.TrackEvent("Add Conversation Page has been accessed");
        }

        /// <summary>
        /// Set only when IsApplicant is true and the incoming parameters include the tab index;
        /// ExecuteBackNavigation forwards it unless it is null.
        /// </summary>
        public int? ApplicantTabIndex { get; set; }

        #region Page properties
        string _DisplayID;
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        bool _IsApplicant;
        public bool IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
        }

        string _userNameLocal;
        public string UserNameLocal
        {
            get { return _userNameLocal; }
            set { SetProperty(ref _userNameLocal, value); }
        }

        string _firstName = string.Empty;
        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }

        string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }

		string _displayName;
		public string DisplayName
		{
			get { return _displayName; }
			set { SetProperty(ref _displayName, value); }
		}

        string _userID;
        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value); }
        }

        string _profileImage;
        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }

        string _countryCode;
        public string CountryCode
        {
            get { return _countryCode; }
            set { SetProperty(ref _countryCode, value); }
        }

        bool _isContainerVisible = false;
        public bool IsContainerVisible
        {
            get { return _isContainerVisible; }
            set { SetProperty(ref _isContainerVisible, value); }
        }

        bool _canAddRecipients = true;
        public bool CanAddRecipients
        {
            get { return _canAddRecipients; }
            set { SetProperty(ref _canAddRecipients, value); }
        }

        bool _canRemoveRecipient = true;
        public bool CanRemoveRecipient
        {
            get { return _canRemoveRecipient; }
            set { SetProperty(ref _canRemoveRecipient, value); }
        }

        bool _canEditSubject = true;
        public bool CanEditSubject
        {
            get { return _canEditSubject; }
            // The inverse is updated on every set so XAML can bind to either polarity; setting
            // false makes CanEditSubjectInverse true.
            set { SetProperty(ref _canEditSubject, value); CanEditSubjectInverse = !value; }
        }

        bool _canEditSubjectInverse;
        public bool CanEditSubjectInverse
        {
            get { return _canEditSubjectInverse; }
            set { SetProperty(ref _canEditSubjectInverse, value); }
        }

        /// <summary>
        /// Send reads each entry's UserId from this collection; the popup return path adds an entry
        /// only when no entry has the same UserId.
        /// </summary>
        ObservableCollection<UserEntity> _recipients = new ObservableCollection<UserEntity>();
        public ObservableCollection<UserEntity> Recipients
        {
            get { return _recipients; }
            set { SetProperty(ref _recipients, value); }
        }

        public string TemplateTitle
        {
            get { return MessageHelperService.GetMessage("INBOX_ITEM_LABEL_002"); }
        }

        public string TemplateBackButton
        {
            get { return "\uF111"; }
        }

        bool _canTapped = true;
        public bool CanTapped
        {
            get { return _canTapped; }
            set { SetProperty(ref _canTapped, value); }
        }

        bool _canRemove = true;
        public bool CanRemove
        {
            get { return _canRemove; }
            set { SetProperty(ref _canRemove, value); }
        }

        bool _canPopup = true;
        public bool CanPopup
        {
            get { return _canPopup; }
            set { SetProperty(ref _canPopup, value); }
        }

        /// <summary>
        /// The setter calls CheckSendCommand, so the send button's state follows every edit;
        /// starting at "" rather than null keeps the field empty but defined until a value is
        /// loaded.
        /// </summary>
        string _subject = "";
        public string Subject
        {
            get { return _subject; }
            set { SetProperty(ref _subject, value); CheckSendCommand(); }
        }

        /// <summary>
        /// Like Subject, each set re-runs CheckSendCommand so the 1000-character limit is checked
        /// as the user types.
        /// </summary>
        string _message = "";
        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); CheckSendCommand(); }
        }

        bool _canSendMessage = false;
        public bool CanSendMessage
        {
            get { return _canSendMessage; }
            set { SetProperty(ref _canSendMessage, value); }
        }
        #endregion

        #region Commands
        DelegateCommand _sendMessageCommand;
        /// <summary>
        /// The command is built on first access; ObservesCanExecute re-queries CanExecute whenever
        /// CanSendMessage raises a property change, so toggling that flag enables or disables the
        /// button.
        /// </summary>
        public DelegateCommand SendMessageCommand => _sendMessageCommand ?? (_sendMessageCommand = new DelegateCommand(ExecuteSendMessageCommand).ObservesCanExecute(() => CanSendMessage));
        async void ExecuteSendMessageCommand()
        {
            // Disable the send button in order not to allow user to repeatedly press the send button.
            CanSendMessage = false;
            // CanTapped and IsBusy are set alongside CanSendMessage so the rest of the page stays
            // locked while the request runs.
            CanTapped = false;
            IsBusy = true;

            var headerMessage = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var bodyMessage = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            AddConversationEntity entity = new AddConversationEntity();
            entity.Username = UserNameLocal;
            // Sends only the integer UserIds; with no recipients CheckSendCommand keeps the
            // command disabled, so this array is not empty when send runs from the button.
            entity.UserIds = Recipients.Select(x => x.UserId).ToArray<int>();
            entity.Subject = Subject;
            entity.Message = Message;

            // Check internet connection
            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                CanTapped = true;
                CanSendMessage = true;
                await PageDialogService.DisplayAlertAsync(bodyMessage, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), headerMessage);
                return;
            }

            try
            {
                var results = await _conversationManager.CreateConversation(entity);
                // A status code of 0 means success: a three-second toast is shown and the page
                // navigates back. Control still reaches the reset lines after the try block.
                if (results.StatusCode == 0) 
                {
                    IsBusy = false;
                    _userDialogService.Toast("Message has been Sent.", 3000);
                    ExecuteBackNavigation();
                }
                else if (results.StatusCode == 401)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(bodyMessage, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), headerMessage);
                    await ExecuteLogOut();
                    SetNotAuthorized(); 
                }
                else
                {
                    IsBusy = false;
                    _userDialogService.Toast("Message Failed.", 3000);
                }
            }
            catch 
            {
                _userDialogService.Toast("Message Failed.", 3000);
            }

            // Runs after every path through the try and catch, including success, so the controls
            // are usable again if the page is still shown.
            IsBusy = false;
            CanTapped = true;
            CanSendMessage = true;
        }

        DelegateCommand<UserEntity> _removeRecipientCommand;
        public DelegateCommand<UserEntity> RemoveRecipientCommand => _removeRecipientCommand ?? (_removeRecipientCommand = new DelegateCommand<UserEntity>(ExecuteRemoveRecipientCommand).ObservesCanExecute(() => CanRemove));
        void ExecuteRemoveRecipientCommand(UserEntity entity)
        {
            // Clearing CanRemove disables the command through ObservesCanExecute while this
            // removal runs.
            CanRemove = false;

            try
            {
                Recipients.Remove(entity);
            }
            catch { }

            // Recounts after removal; removing the only recipient turns CanSendMessage false and
            // disables send.
            CheckSendCommand();

            CanRemove = true;
        }

        DelegateCommand _searchRecipientCommand;
        public DelegateCommand SearchRecipientCommand => _searchRecipientCommand ?? (_searchRecipientCommand = new DelegateCommand(ExecuteSearchRecipientCommand).ObservesCanExecute(() => CanPopup));
        async void ExecuteSearchRecipientCommand()
        {
            try
            {
                // Clearing CanPopup disables the command until the popup push completes, which
                // prevents stacking several search popups.
                CanPopup = false;

                // The popup receives the same identity keys this page received, so they can be
                // sent back here along with the chosen recipient.
                var navigateToSelectRecipientParam = new NavigationParameters();
                navigateToSelectRecipientParam.Add("SeafarerID", UserID);
				navigateToSelectRecipientParam.Add("DisplayedName", DisplayName);
				navigateToSelectRecipientParam.Add("FirstName", FirstName);
				navigateToSelectRecipientParam.Add("LastName", LastName);
                navigateToSelectRecipientParam.Add("UserName", UserNameLocal);
                navigateToSelectRecipientParam.Add("ProfilePicture", ProfileImage);
                navigateToSelectRecipientParam.Add("CountryCode", CountryCode);

                await NavigationService.PushPopupPageAsync(nameof(PageName.ConversationReceiptSearch), navigateToSelectRecipientParam);
                CanPopup = true;
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
            }
        }

        DelegateCommand _backCommand;
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));
        async void ExecuteBackCommand()
        {
            try
            {
                // The alert returns true for YES, so the page navigates back only when the user
                // confirms the discard.
                var answer = await PageDialogService.DisplayAlertAsync(string.Empty, "Are you sure you want to discard this message?", "YES", "NO");
                if(answer) ExecuteBackNavigation();
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Builds the parameters the previous page needs to restore its state. IsApplicant and the
        /// tab index are added only for applicants, and the tab index only when it has a value.
        /// </summary>
        async void ExecuteBackNavigation()
        {
            try
            {
                NavigationParameters navigateParam = new NavigationParameters();
                navigateParam.Add("SeafarerID", UserID);
                navigateParam.Add("DisplayedName", DisplayName);
                navigateParam.Add("UserName", UserNameLocal);
                navigateParam.Add("ProfilePicture", ProfileImage);
                navigateParam.Add("CountryCode", CountryCode);
                if (IsApplicant)
                {
                    navigateParam.Add("IsApplicant", IsApplicant);
                    if(ApplicantTabIndex != null)
                        navigateParam.Add("ApplicantMainMenuTabIndex", ApplicantTabIndex);
                }

                await NavigationService.GoBackAsync(navigateParam); 
            }
            catch(Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Example: one recipient, a 300-character subject and a 1-character message give true. A
        /// 301-character subject or a 1001-character message gives false. An empty or null subject
        /// or message also gives false.
        /// </summary>
        void CheckSendCommand()
        {
            // Check if all fields are valid and change the boolean variable to true accordingly so that the Send Message button can be enabled
            CanSendMessage = Recipients.Count() > 0 &&
                             ! string.IsNullOrEmpty(Subject) && 
                             Subject.Length <= 300 &&
                             ! string.IsNullOrEmpty(Message) &&
                             Message.Length <= 1000;
        }
        #endregion

        #region Navigations
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public async override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Initialize
            IsApplicant = false;
            ApplicantTabIndex = null;

            // Feedback mode is detected case-insensitively through ToLower. It locks the
            // recipients and the subject and preloads the recipients passed in as a
            // List<UserEntity>.
            if (parameters.ContainsKey("MessageType") && parameters["MessageType"].ToString().ToLower().Equals("feedback"))
            {
                CanAddRecipients = false;
                CanEditSubject = false;
                CanRemoveRecipient = false;

                if (parameters.ContainsKey("SelectedRecipients"))
                {
                    foreach (var recipient in parameters["SelectedRecipients"] as List<UserEntity>)
                    {
                        Recipients.Add(recipient);
                    }
                }
            }

            // Subject and MessageBody go through ToString, while the keys below use direct casts,
            // so a value of another type in those keys throws an InvalidCastException.
            if (parameters.ContainsKey("Subject")) { Subject = parameters["Subject"].ToString(); }
            if (parameters.ContainsKey("MessageBody")) { Message = parameters["MessageBody"].ToString(); }
            if (parameters.ContainsKey("UserName")) { UserNameLocal = (string)parameters["UserName"]; }
            if (parameters.ContainsKey("SeafarerID")) { UserID = (string)parameters["SeafarerID"]; }
			if (parameters.ContainsKey("DisplayedName")) { DisplayName = (string)parameters["DisplayedName"]; }
            if (parameters.ContainsKey("ProfilePicture")) { ProfileImage = (string)parameters["ProfilePicture"]; }
            if (parameters.ContainsKey("CountryCode")) { CountryCode = (string)parameters["CountryCode"]; }
            if (parameters.ContainsKey("IsApplicant")) { IsApplicant = (bool)parameters["IsApplicant"]; }
            if (parameters.ContainsKey("DisplayID")) { DisplayID = (string)parameters["DisplayID"]; }
            // Must come after the IsApplicant assignment above, because the tab index is read only
            // when that flag has just been set from the parameters.
            if (IsApplicant && parameters.ContainsKey("ApplicantMainMenuTabIndex")) { ApplicantTabIndex = (int)parameters["ApplicantMainMenuTabIndex"]; }

            // Evaluated after the subject, message and any feedback recipients are loaded, so a
            // fully prefilled feedback message can be sent at once.
            CheckSendCommand();

            // Prism stores the navigation mode under this key. A Back mode means the page is being
            // returned to, for example from the recipient search popup.
            var mode = (NavigationMode)parameters["__NavigationMode"];
            if(mode == NavigationMode.Back)
            {
                // Both keys must be present, so other back navigations into this page leave the
                // recipients unchanged.
                if(parameters.ContainsKey("FromSelectRecipient") && parameters.ContainsKey("SelectedRecipient"))
                {
                    var recipient = (UserEntity)parameters["SelectedRecipient"];
                    // Duplicates are detected by UserId alone; for example, a recipient whose
                    // UserId of 42 is already listed is rejected with a toast.
                    if (Recipients.Count(x => x.UserId == recipient.UserId) == 0)
                    {
                        IsBusy = true;
                        // Shows the busy indicator for one second before the recipient is added,
                        // then re-checks whether sending is allowed.
                        await Task.Delay(1000);
                        Recipients.Add(recipient);
                        IsBusy = false;
                        CheckSendCommand();
                    }
                    else
                        _userDialogService.Toast("Duplicated recipient.", 3000);
                }
            }
        }
        
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }
        #endregion
    }
}
