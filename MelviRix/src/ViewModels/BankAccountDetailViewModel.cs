/*
 * Runs a screen that loads and shows one user's bank account details, and lets the user go back,
 * open an edit screen, open a help popup, or start a payroll feedback conversation. On arrival,
 * OnNavigatedTo copies a set of identity values (user name, seafarer ID, display and real names,
 * picture, country code, display ID and origin page) from navigation parameters into bindable
 * properties. When the connectivity check passes, it then fetches the details through the bank
 * account manager. The back, edit and conversation commands send largely the same identity values
 * out again under the same keys, so the next screen can rebuild the same context. Status codes
 * returned by the managers decide between showing data, showing an alert and leaving the page, or
 * logging out.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.FileServices;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Entities.User;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.BankAccount;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Feedback;
using MelviRix.Managers.Notification;
using MelviRix.Models;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels
{
    public class BankAccountDetailViewModel : BaseViewModel, INavigationAware
    {
        #region Constructor

        /// <summary>
        /// Services kept from the constructor: the bank account manager and connectivity check
        /// serve the detail load, and the feedback manager serves the conversation command.
        /// </summary>
        ISettings _settings;
        IBankAccountManager _bankAccountManager;
        INetworkConnectivity _networkConnectivity;
        IFeedbackManager _feedbackManager;
        public BankAccountDetailViewModel(INavigationService navigationService,
                                IPageDialogService pageDialogService,
                                IMessageHelper messageHelperService,
                                INotificationManager notificationManager,
                                ISettings settings,
                                IFeedbackManager feedbackManager,
                                IBankAccountManager bankAccountManager,
                                INetworkConnectivity networkConnectivity,
                                IConversationManager conversationManager,
                                IAnnouncementManager announcementManager,
                                IPinStorage pinStorage,
                                INotificationRegistrationService notificationRegistrationService,
                                IPageTimeoutService pageTimeoutService, IPicture picture)
                                : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _settings = settings;
            _bankAccountManager = bankAccountManager;
            _networkConnectivity = networkConnectivity;
            _feedbackManager = feedbackManager;

            // Records one analytics event each time an instance is constructed, which is not
            // necessarily once per navigation arrival.
            Analytics.TrackEvent("Bank account detail Page has been accessed");
        }

        /// <summary>
        /// Holds the "PageNavigation" parameter as a plain property with no change notification;
        /// the back and edit commands pass it on unchanged.
        /// </summary>
        public string Page{ get; set; }
        private string _DisplayID;
        public string DisplayID
        {
            get => _DisplayID;
            set => SetProperty(ref _DisplayID, value);
        }
        private string _userNameLocal;

        public string UserNameLocal
        {
            get { return _userNameLocal; }
            set { SetProperty(ref _userNameLocal, value);}
        }
        /// <summary>
        /// Starts as an empty string while the other name fields start null, so until a FirstName
        /// parameter arrives, forwarded parameters carry "" under that key.
        /// </summary>
        private string _firstName = string.Empty;
        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }
        private string _lastName;
        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }

        private string _displayName;

        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }

        private string _userID;
        public string UserID
        {
            get => _userID;
            set => SetProperty(ref _userID, value);
        }

        private string _profileImage;
        public string ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value);
        }

        private string _countryCode;
        public string CountryCode
        {
            get => _countryCode;
            set => SetProperty(ref _countryCode, value);
        }

        private bool _noRecordVisible;
        public bool NoRecordVisible
        {
            get => _noRecordVisible;
            set => SetProperty(ref _noRecordVisible, value);
        }

        /// <summary>
        /// Holds the whole manager response, including its StatusCode, which OnNavigatedTo checks
        /// only after assignment, so bindings receive the object even when the status is not
        /// Success.
        /// </summary>
        private BankAccountDetailEntity _bankAccountDetail;
        public BankAccountDetailEntity BankAccountDetail
        {
            get => _bankAccountDetail;
            set => SetProperty(ref _bankAccountDetail, value);
        }

        /// <summary>
        /// Gates HelpCommand: while false the command cannot execute, so a second tap cannot push
        /// another popup until the first push call completes.
        /// </summary>
        private bool _canPopup = true;
        public bool CanPopup
        {
            get
            {
                return _canPopup;
            }
            set
            {
                SetProperty(ref _canPopup, value);
            }
        }

        #endregion

        #region Commands
        DelegateCommand _helpCommand;
        public DelegateCommand HelpCommand
        {
            get
            {
                // Created once on first access; ObservesCanExecute re-evaluates CanExecute
                // whenever CanPopup raises PropertyChanged.
                return _helpCommand ?? (_helpCommand = new DelegateCommand(ExecuteHelpCommand).ObservesCanExecute(() => CanPopup));
            }
        }

        /// <summary>
        /// The command stays disabled from its first line until PushPopupPageAsync completes, and
        /// is then re-enabled.
        /// </summary>
        private async void ExecuteHelpCommand()
        {
            CanPopup = false;

            NavigationParameters param = new NavigationParameters();
            param.Add("BankAccountDetailsHelp", "BankAccount");
            await NavigationService.PushPopupPageAsync("HelpPopUp", param, true);

            CanPopup = true;
        }

        /// <summary>
        /// Looked up from the message helper on every get by a fixed key; no change notification is
        /// raised for it.
        /// </summary>
        public string TemplateTitle => MessageHelperService.GetMessage("PAYROLL_ITEM_LABEL_003");
        public string TemplateBackButton => "\uF111";
        DelegateCommand _backCommand;
        public DelegateCommand BackCommand
        {
            get
            {
                return _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));
            }
        }

        /// <summary>
        /// Sends the identity values back under the same keys that OnNavigatedTo reads, so the
        /// previous page receives the same context it passed in. OnNavigatedTo also calls this on
        /// the load-failure and no-connection paths.
        /// </summary>
        private async void ExecuteBackCommand()
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("SeafarerID", UserID);
            param.Add("DisplayedName", DisplayName);
            param.Add("UserName", UserNameLocal);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            param.Add("DisplayID", DisplayID);
            param.Add("PageNavigation", Page);
            param.Add("FirstName", FirstName);
            param.Add("LastName", LastName);
            await NavigationService.GoBackAsync(param);
        }

        DelegateCommand _navigateToEditCommand;
        public DelegateCommand NavigateToEditCommand
        {
            get
            {
                return _navigateToEditCommand ?? (_navigateToEditCommand = new DelegateCommand(ExecuteNavigateToEditCommand));
            }
        }

        /// <summary>
        /// Forwards the same identity set to BankAccountEditView, so that screen can hand it back
        /// when it returns here.
        /// </summary>
        private async void ExecuteNavigateToEditCommand()
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("SeafarerID", UserID);
            param.Add("DisplayedName", DisplayName);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            param.Add("UserName", UserNameLocal);
            param.Add("DisplayID", DisplayID);
            param.Add("PageNavigation", Page);
            param.Add("FirstName", FirstName);
            param.Add("LastName", LastName);
            await NavigationService.NavigateAsync("BankAccountEditView", param);
        }

        DelegateCommand _navigateToSendCreateMessageCommand;
        /// <summary>
        /// Wraps the Task-returning method in an async lambda because DelegateCommand takes a plain
        /// Action.
        /// </summary>
        public DelegateCommand NavigateToSendCreateMessageCommand => _navigateToSendCreateMessageCommand
            ?? (_navigateToSendCreateMessageCommand = new DelegateCommand(async () => await ExecuteNavigateToSendCreateMessageCommand()));

        /// <summary>
        /// Checks connectivity, then fetches the feedback users for "FeedbackPayroll". On Success
        /// it builds a conversation with a fixed type and subject, an empty body and each returned
        /// user as a recipient, then navigates to AddConversation with those values and the
        /// identity set. NoRecordFound shows MESSAGE_ERROR_011, while any other status or a missing
        /// connection shows MESSAGE_ERROR_010.
        /// </summary>
        private async Task ExecuteNavigateToSendCreateMessageCommand()
        {
            IsBusy = true;
            string invalidMessageInfo = MessageHelperService.GetMessage("MESSAGE_INFO_001"),
               alertMessageInfo = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            if (_networkConnectivity.CheckConnection())
            {
                var feedbackResult = await _feedbackManager.GetFeedbackUsers("FeedbackPayroll");

                if (feedbackResult.StatusCode == Common.Enums.ApplicationStatusCode.Success)
                {
                    var conversationModel = new ConversationTypeModel();
                    conversationModel.MessageType = "Feedback";
                    conversationModel.Subject = "Payroll-related Inquiry";
                    conversationModel.MessageBody = "";
                    conversationModel.Page = "AddConversation";

                    // Each returned user becomes a UserEntity carrying only first name, last name
                    // and ID; an empty Users list still navigates, just with no recipients.
                    foreach (var user in feedbackResult.Users)
                    {
                        conversationModel.SelectedRecipients.Add(new UserEntity { FirstName = user.FirstName, 
                                                                            LastName = user.LastName, 
                                                                          UserId = user.UserId});
                    }

                    NavigationParameters conversationNavParam = new NavigationParameters();
                    conversationNavParam.Add("MessageType", conversationModel.MessageType);
                    conversationNavParam.Add("SelectedRecipients", conversationModel.SelectedRecipients);
                    conversationNavParam.Add("Subject", conversationModel.Subject);
                    conversationNavParam.Add("MessageBody", conversationModel.MessageBody);
                    conversationNavParam.Add("SeafarerID", UserID);
                    conversationNavParam.Add("UserName", UserNameLocal);
                    conversationNavParam.Add("DisplayedName", DisplayName);
                    conversationNavParam.Add("FirstName", FirstName);
                    conversationNavParam.Add("LastName", LastName);
                    conversationNavParam.Add("ProfilePicture", ProfileImage);
                    conversationNavParam.Add("CountryCode", CountryCode);
                    conversationNavParam.Add("DisplayID", DisplayID);
                    await NavigationService.NavigateAsync("AddConversation", conversationNavParam);
                }
                else if (feedbackResult.StatusCode == Common.Enums.ApplicationStatusCode.NoRecordFound)
                {
                    // Busy is cleared before each alert on the failure branches, so the dialog
                    // appears with the busy state already off.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), invalidMessageInfo);
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), invalidMessageInfo);
                }
            }
            else
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), invalidMessageInfo);
            }
            // Covers the Success path: busy is cleared only after NavigateAsync to AddConversation
            // has returned.
            IsBusy = false;
        }
        #endregion

        #region Navigation
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Each key is read only if present, so a missing key leaves that property at its previous
        /// value, or its initial value on first arrival. A present value that is not a string makes
        /// the cast throw InvalidCastException.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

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
            if (parameters.ContainsKey("PageNavigation"))
            {
                Page = (string)parameters["PageNavigation"];
            }
            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
            }
            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
            }
            // The finally block runs on every exit, including the early returns below, so IsBusy
            // always ends false and NoRecordVisible always ends true, whatever the outcome.
            try
            {
                string invalidMessageInfo = MessageHelperService.GetMessage("MESSAGE_INFO_001"),
                        alertMessageInfo = MessageHelperService.GetMessage("MESSAGE_INFO_002");
                this.IsBusy = true;
                // NoRecordVisible is kept false while the load is in progress.
                NoRecordVisible = false;
                if (_networkConnectivity.CheckConnection())
                {

                    // The lookup is keyed by UserNameLocal; if no "UserName" parameter has ever
                    // arrived, the call receives null.
                    BankAccountDetail = await _bankAccountManager.GetBankAccountDetails(UserNameLocal);

                    // NoRecordFound calls GoBackAsync without parameters, unlike the
                    // generic-failure branch below, which goes back through ExecuteBackCommand
                    // with the identity set.
                    if (BankAccountDetail.StatusCode == Common.Enums.ApplicationStatusCode.NoRecordFound) // No Record Found
                    {
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                        await NavigationService.GoBackAsync();
                        IsBusy = false;
                        return;
                    }
                    else if (BankAccountDetail.StatusCode == Common.Enums.ApplicationStatusCode.NotAuthorized)
                    {
                        this.IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                        await ExecuteLogOut();
                        SetNotAuthorized();
                        return;
                    }
                    else if (BankAccountDetail.StatusCode != Common.Enums.ApplicationStatusCode.Success)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), invalidMessageInfo);
                        ExecuteBackCommand();
                    }
                    IsBusy = false;
                }
                else
                {
                    // With no connection, no fetch is attempted; the user gets the same generic
                    // alert as a failed load and is sent back with the identity set.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), invalidMessageInfo);
                    ExecuteBackCommand();
                    return;
                }
                invalidMessageInfo = null;
            }
            finally
            {
                IsBusy = false;
                NoRecordVisible = true;
            }
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }
        #endregion
    }
}
