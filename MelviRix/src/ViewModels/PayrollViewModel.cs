/*
 * Drives a payroll menu page: it builds a short list of menu items, adds more items the first time
 * the page is opened, and sends each tapped item to its target page. OnNavigatedTo receives the
 * user's identity values (id, names, profile picture, country code, display id) as navigation
 * parameters. They are stored in properties and private fields and passed on under the same keys
 * when navigating forward, going back or opening the conversation composer. Extra items depend on
 * a social security payment lookup and on whether the country code appears in a fixed list. The
 * feedback command fetches payroll feedback recipients and opens a prefilled conversation only
 * when there is a connection and the lookup returns status 0.
 */
using Microsoft.AppCenter.Analytics;
using MelviRix.Entities;
using MelviRix.Entities.ProvidentFund;
using MelviRix.Entities.SocialSecurityPayment;
using MelviRix.Entities.User;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.ProvidentFund;
using MelviRix.Managers.SocialSecurityPayment;
using MelviRix.Managers.Notification;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Feedback;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Models;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace MelviRix.ViewModels
{
    /// <summary>
    /// Bindable view model for the payroll menu; the list items' Id values are the keys that
    /// NavigateToSpecificPage switches on.
    /// </summary>
    public class PayrollViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Services injected through the constructor; the social security manager, connectivity
        /// check and feedback manager are called from the navigation and command code below.
        /// </summary>
        private IProvidentFundManager _providentFundManager;
        private ISocialSecurityPaymentManager _socialSecurityManager;
        private INetworkConnectivity _networkConnectivity;
        private IFeedbackManager _feedbackManager;
        private string _DisplayID;
        public string DisplayID { get { return _DisplayID; } set { SetProperty(ref _DisplayID, value); } }

        public PayrollViewModel(INavigationService navigationService,
                                IPageDialogService pageDialogService,
                                IMessageHelper messageHelperService,
                                INotificationManager notificationManager,
                                IProvidentFundManager providentFundManager,
                                IFeedbackManager feedbackManager,
                                INetworkConnectivity networkConnectivity,
                                ISocialSecurityPaymentManager socialSecurityManager,
                                IConversationManager conversationManager,
                                IAnnouncementManager announcementManager,
                                IPinStorage pinStorage,
                                ISettings settings,
                                INotificationRegistrationService notificationRegistrationService,
                                IPageTimeoutService pageTimeoutService,
                                IPicture picture)
                                : base(navigationService, pageDialogService, messageHelperService,
                                notificationManager, conversationManager, announcementManager,
                                pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _providentFundManager = providentFundManager;
            _socialSecurityManager = socialSecurityManager;
            _networkConnectivity = networkConnectivity;
            _feedbackManager = feedbackManager;
            // The menu starts with only Ids 1 and 6, in that order; OnNavigatedTo inserts other
            // items by position relative to these two, so changing this order changes where those
            // items land.
            PayrollList = new ObservableCollection<ItemList>
            {
                new ItemList() {Id = 1, Title = messageHelperService.GetMessage("PAYROLL_ITEM_LABEL_001"), Icon = "\uF363"},
                new ItemList() {Id = 6, Title = messageHelperService.GetMessage("PAYROLL_ITEM_LABEL_007"), Icon = "\uF25E"},
            };

            // The analytics event is sent once per view model construction, not on every
            // navigation to the page.
            Analytics.TrackEvent("Payroll Page has been accessed");
        }

        #region --- Public Properties ---
        private ObservableCollection<ItemList> _payrollList;
        public ObservableCollection<ItemList> PayrollList { get { return _payrollList; } set { SetProperty(ref _payrollList, value); } }

        private ItemList _selectedPayroll;
        public ItemList SelectedPayroll { get { return _selectedPayroll; } set { SetProperty(ref _selectedPayroll, value); } }

        private string _userNameLocal;
        public string UserNameLocal { get { return _userNameLocal; } set { SetProperty(ref _userNameLocal, value); } }

        private string _displayName;
        public string DisplayName { get { return _displayName; } set { SetProperty(ref _displayName, value); } }

        private string _userID;
        public string UserID { get { return _userID; } set { SetProperty(ref _userID, value); } }

        private string _profileImage;
        public string ProfileImage { get { return _profileImage; } set { SetProperty(ref _profileImage, value); } }

        private string _countryCode;
        public string CountryCode { get { return _countryCode; } set { SetProperty(ref _countryCode, value); } }

        private PensionFundEntity _pensionFund;
        public PensionFundEntity PensionFund { get { return _pensionFund; } set { SetProperty(ref _pensionFund, value); } }

        public string TemplateTitle { get { return "PAYROLL"; } }
        public string TemplateBackButton { get { return "\uF111"; } }
        public string AngleRightIcon { get { return "\uF112"; } }
        #endregion

        #region --- Commands ---
        private DelegateCommand<ItemList> _navigateToSpecificPageCommand;
        public DelegateCommand<ItemList> NavigateToSpecificPageCommand
        {
            // Created on first access and cached, so the view always binds to the same command
            // instance.
            get { return _navigateToSpecificPageCommand ?? (_navigateToSpecificPageCommand = new DelegateCommand<ItemList>(NavigateToSpecificPage)); }
        }
        /// <summary>
        /// Maps the tapped item's Id to a page name. For Ids 1, 3 and 4 the first assignment is
        /// overwritten, so these go to "PINVerification" with the real target passed under
        /// "PageNavigation". For example, tapping Id 1 navigates to PINVerification with
        /// PageNavigation = "Payslip". Ids 5, 6 and 7 go straight to their pages, and any other Id
        /// leaves the page name empty.
        /// </summary>
        private async void NavigateToSpecificPage(ItemList obj)
        {
            String page="";
            var parameters = new NavigationParameters();
            switch (obj.Id)
            {
                case 1:
                    page = "Payslip";
                    page = "PINVerification";
                    parameters.Add("PageNavigation", "Payslip");
                    break;
                case 3:
                    page = "BankAccountDetail";
                    page = "PINVerification";
                    parameters.Add("PageNavigation", "BankAccountDetail");
                    break;
                case 4:
                    page = "HomeAllotmentView";
                    page = "PINVerification";
                    parameters.Add("PageNavigation", "HomeAllotmentView");
                    break;
                case 5:
                    page = "SocialSecurityPayment";
                    break;

                case 6:
                    page = "TaxReport";
                    break;

                case 7:
                    page = "RemittanceStatus";
                    break;

                default:
                    page = "";
                    break;
            }

            
            // These are the same keys OnNavigatedTo reads, so a target page that reads them the
            // same way gets the current user's identity.
            parameters.Add("SeafarerID", UserID);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("UserName", userNameLocal);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("DisplayID", DisplayID);
            parameters.Add("FirstName", FirstName);
            parameters.Add("LastName", LastName);
            // IsBusy is set before the first 500 ms pause and cleared only after the second, so
            // the busy state lasts about one second plus the navigation time.
            IsBusy = true;
            await Task.Delay(500);
            await NavigationService.NavigateAsync(page, parameters);
            await Task.Delay(500);
            IsBusy = false;

        }

        private DelegateCommand _backCommand;
        public DelegateCommand BackCommand
        {
            get { return _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand)); }
        }
        /// <summary>
        /// Goes back with the full identity key set, so the previous page can read the same values
        /// this page received.
        /// </summary>
        public async void ExecuteBackCommand()
        {
            var parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("UserName", userNameLocal);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("FirstName", FirstName);
            parameters.Add("LastName", LastName);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("DisplayID", DisplayID);
            await NavigationService.GoBackAsync(parameters);
        }

        private DelegateCommand _navigateToSendCreateMessageCommand;
        public DelegateCommand NavigateToSendCreateMessageCommand
        {
            get
            {
                // The async lambda wraps the Task-returning method because DelegateCommand takes a
                // synchronous action; exceptions from the awaited call are not observed by the
                // command.
                return _navigateToSendCreateMessageCommand ?? (_navigateToSendCreateMessageCommand = new DelegateCommand(async () =>
                {
                    await ExecuteNavigateToSendCreateMessageCommand();
                }));
            }
        }

        /// <summary>
        /// Sets the page busy, checks connectivity, then asks the feedback manager for the
        /// "FeedbackPayroll" recipients. The result code decides whether a conversation page opens
        /// or an alert is shown.
        /// </summary>
        private async Task ExecuteNavigateToSendCreateMessageCommand()
        {
            IsBusy = true;

            // The localized subject is used only as the alert's dismiss button text (the third
            // argument of DisplayAlertAsync), not as the conversation subject.
            var subject = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var messageConnectionInfo = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            bool hasConnection = _networkConnectivity.CheckConnection();

            if (hasConnection)
            {
                var feedbackUsers = await _feedbackManager.GetFeedbackUsers("FeedbackPayroll");

                // Status 0 is the only case that navigates. Status 100 shows MESSAGE_ERROR_011,
                // while any other status and the offline case show MESSAGE_ERROR_010.
                if (feedbackUsers.StatusCode == 0)
                {
                    var conversationParam = new ConversationTypeModel()
                    {
                        MessageType = "Feedback",
                        Subject = "Payroll-related Inquiry",
                        MessageBody = "",
                        Page = "AddConversation"
                    };
                    // Each feedback user becomes a UserEntity carrying only first name, last name
                    // and user id, and is added in the order the manager returned them.
                    foreach (var user in feedbackUsers.Users)
                    {
                        conversationParam.SelectedRecipients.Add(
                                new UserEntity
                                {
                                    FirstName = user.FirstName,
                                    LastName = user.LastName,
                                    UserId = user.UserId
                                }
                            );
                    }

                    // The subject passed on is the literal "Payroll-related Inquiry" from
                    // conversationParam, and the message body is empty, so the composer opens with
                    // a fixed subject and recipients.
                    var parameters = new NavigationParameters();
                    parameters.Add("MessageType", conversationParam.MessageType);
                    parameters.Add("SelectedRecipients", conversationParam.SelectedRecipients);
                    parameters.Add("Subject", conversationParam.Subject);
                    parameters.Add("MessageBody", conversationParam.MessageBody);
                    parameters.Add("SeafarerID", UserID);
                    parameters.Add("UserName", userNameLocal);
                    parameters.Add("DisplayedName", DisplayName);
                    parameters.Add("FirstName", FirstName);
                    parameters.Add("LastName", LastName);
                    parameters.Add("ProfilePicture", ProfileImage);
                    parameters.Add("CountryCode", CountryCode);
                    parameters.Add("DisplayID", DisplayID);
                    // Pass to add conversation page
                    await NavigationService.NavigateAsync("AddConversation", parameters);
                }
                else if (feedbackUsers.StatusCode == 100)
                {
                    // Busy is cleared before the alert so the indicator does not stay up while the
                    // dialog waits for dismissal.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), subject);
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), subject);
                }
            }
            else
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), subject);
            }

            // Covers the success path, where busy was not cleared before navigating, and repeats
            // the reset for the other branches after their alerts close.
            IsBusy = false;
        }

        #endregion
        /// <summary>
        /// Identity values that are not bindable properties; OnNavigatedTo fills them and every
        /// outgoing navigation forwards them.
        /// </summary>
        private string userNameLocal = string.Empty;
        private string FirstName = string.Empty;
        private string LastName = string.Empty;


        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Each key is copied only if present, so a missing key keeps the previous value. A value
        /// that is not a string makes the cast throw, and because the method is async void, such
        /// exceptions are not returned to the caller.
        /// </summary>
        public async override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                IsBusy = true;

                if (parameters.ContainsKey("UserName"))
                    userNameLocal = (string)parameters["UserName"];
                if (parameters.ContainsKey("SeafarerID"))
                    UserID = (string)parameters["SeafarerID"];
                if (parameters.ContainsKey("DisplayedName"))
                    DisplayName = (string)parameters["DisplayedName"];
                if (parameters.ContainsKey("ProfilePicture"))
                    ProfileImage = (string)parameters["ProfilePicture"];
                if (parameters.ContainsKey("FirstName"))
                    FirstName = (string)parameters["FirstName"];
                if (parameters.ContainsKey("LastName"))
                    LastName = (string)parameters["LastName"];
                if (parameters.ContainsKey("CountryCode"))
                    CountryCode = (string)parameters["CountryCode"];
                if (parameters.ContainsKey("DisplayID"))
                    DisplayID = (string)parameters["DisplayID"];
                // Items are added only when the navigation mode is "New", so coming back to this
                // page does not insert them again. With both conditions true, the list goes from
                // [1,6] to [1,5,6] and then to [1,3,4,5,6,7]. With only the country match, it
                // becomes [1,3,4,6,7].
                if (parameters.ContainsKey("__NavigationMode") && parameters["__NavigationMode"].ToString().Equals("New"))
                {
                    // The lookup uses userNameLocal, which stays an empty string if no "UserName"
                    // parameter arrived.
                    HasSSPaymentsEntity hasSSPayment = await _socialSecurityManager.GetHasSSPayment(userNameLocal);

                    if (hasSSPayment.HasSSPayments)
                    {
                        // At this point the list is still [1,6], so index Count-1 places item 5
                        // just before the tax report item (Id 6).
                        PayrollList.Insert(PayrollList.Count() - 1, new ItemList() { Id = 5, Title = MessageHelperService.GetMessage("PAYROLL_ITEM_LABEL_005"), Icon = "\uF1EC" });
                    }

                    List<string> accounts = BankAccountCountryCodes();

                    // A null or empty country code skips the check. Otherwise the code must match
                    // an entry in BankAccountCountryCodes exactly, with the same case.
                    if (!string.IsNullOrEmpty(CountryCode) && accounts.Where(x => x == CountryCode).Count() > 0)
                    {
                        PayrollList.Insert(1, new ItemList() { Id = 3, Title = MessageHelperService.GetMessage("PAYROLL_ITEM_LABEL_003"), Icon = "\uF12D" });
                        PayrollList.Insert(2, new ItemList() { Id = 4, Title = MessageHelperService.GetMessage("PAYROLL_ITEM_LABEL_004"), Icon = "\uF369" });
                        // Inserting at Count appends the item at the end. Unlike the other items,
                        // its title is a literal rather than a localized message.
                        PayrollList.Insert(PayrollList.Count, new ItemList() { Id = 7, Title = "REMITTANCE STATUS", Icon = "\uF294" });
                    }
                }
            }
            finally
            {
                // Runs even if the lookup throws, so the page does not stay busy; the exception
                // still leaves this async void method.
                IsBusy = false;
            }
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }

        /// <summary>
        /// Returns a new list on each call. Its entries decide whether the bank account, home
        /// allotment and remittance items are added in OnNavigatedTo.
        /// </summary>
        private List<string> BankAccountCountryCodes()
        {
            List<string> list = new List<string>();
            list.Add("PH");
            return list;
        }
    }
}
