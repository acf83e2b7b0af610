/*
 * Backs a payroll page where a user picks a remittance type and asks whether the matching payment
 * was credited. When the page is opened, it copies the user's profile values from the navigation
 * parameters and fills the picker from a fixed label list. Submitting turns the chosen label into
 * a code and builds a request string: a SHA-256 hash of the code, the seafarer ID and a fixed
 * string, followed by a URL-style raw message. It then sends that string to the remittance manager
 * and shows the outcome in an alert. The back and feedback commands pass the same profile values
 * on, so the next page keeps the user's context.
 */
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Entities.User;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Feedback;
using MelviRix.Managers.Notification;
using MelviRix.Managers.RemittanceStatus;
using MelviRix.Managers.UserProfile;
using System.Threading.Tasks;
using MelviRix.Models;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using MelviRix.PushNotification.Services;
using MelviRix.Common.FileServices;

namespace MelviRix.ViewModels.PayrollViewModels.RemittanceStatus
{
    public class RemittanceStatusViewModel : BaseViewModel,
        INavigationAware,
        INavigatedAware,
        INavigatingAware
    {
        readonly ISettings _settings;
        readonly IRemittanceStatusManager _remittanceStatusManager;
        readonly INetworkConnectivity _networkConnectivity;
        readonly ICryptography _cryptography;
        readonly IFeedbackManager _feedbackManager;

        /// <summary>
        /// Filled only from the "UserName" navigation parameter and forwarded unchanged by the back
        /// and feedback navigations.
        /// </summary>
        string UserNameLocal = string.Empty;
        /// <summary>
        /// Read from the same "SeafarerID" key as UserID, but this field is the one sent in the
        /// remittance request.
        /// </summary>
        string SeafarerID = string.Empty;
        string _DisplayID;
        string _firstName;
        string _lastName;
        string _displayName;
        string _userID;
        string _profileImage;
        string _countryCode;
        string _remittanceResult;
        string _finalWage;
        string _masterPaymentOrder;
        string _sickWage;
        string _joiningCashAdvance;
        string _returnBonus;
        string _standByPay;
        string _selectedRemittance;
        int _selectedRemittanceIndex;

        public RemittanceStatusViewModel(
           INavigationService navigationService,
           IPageDialogService pageDialogService,
           IMessageHelper messageHelperService,
           IFeedbackManager feedbackManager,
           INotificationManager notificationManager,
           IPinStorage pinStorage,
           ISettings settings,
           IUserProfileManager userProfileManager,
           INetworkConnectivity networkConnectivity,
           IRemittanceStatusManager remittanceStatusManager,
           ICryptography cryptography,
           IConversationManager conversationManager,
           IAnnouncementManager announcementManager,
           INotificationRegistrationService notificationRegistrationService,
           IPageTimeoutService pageTimeoutService,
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
                pageTimeoutService: pageTimeoutService,
                picture: picture)
        {
            _settings = settings;
            _networkConnectivity = networkConnectivity;
            _remittanceStatusManager = remittanceStatusManager;
            _cryptography = cryptography;
            _feedbackManager = feedbackManager;
            
            // These labels must match the strings compared in CodeConverter exactly; any other
            // label converts to an empty code.
            ListOfRemittance = new List<string>()
            {
                "CREW REIMBURSEMENT",
                "FINAL WAGE",
                "HOME ALLOTMENT",
                "JCA/RB/SP",
                "MASTER PAYMENT ORDER"
            };

            // Starts at -1 so that assigning 0 in OnNavigatingTo counts as a change and passes the
            // setter's guard.
            _selectedRemittanceIndex = -1;

            // Records an App Center analytics event each time this view model is constructed.
            Analytics.TrackEvent("Remittance Status Page has been accessed");
        }

        #region -- Public Properties --

        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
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

        public string RemittanceResult
        {
            get { return _remittanceResult; }
            set { SetProperty(ref _remittanceResult, value); }
        }

        public string FinalWage
        {
            get { return _finalWage; }
            set { SetProperty(ref _finalWage, value); }
        }

        public string MasterPaymentOrder
        {
            get { return _masterPaymentOrder; }
            set { SetProperty(ref _masterPaymentOrder, value); }
        }

        public string SickWage
        {
            get { return _sickWage; }
            set { SetProperty(ref _sickWage, value); }
        }

        public string JoiningCashAdvance
        {
            get { return _joiningCashAdvance; }
            set { SetProperty(ref _joiningCashAdvance, value); }
        }

        public string ReturnBonus
        {
            get { return _returnBonus; }
            set { SetProperty(ref _returnBonus, value); }
        }

        public string StandByPay
        {
            get { return _standByPay; }
            set { SetProperty(ref _standByPay, value); }
        }

        List<string> ListOfRemittance;
        List<string> _remittanceList;
        public List<string> RemittanceList
        {
            get { return _remittanceList; }
            set { SetProperty(ref _remittanceList, value); }
        }

        public string SelectedRemittance
        {
            get { return _selectedRemittance; }
            set { SetProperty(ref _selectedRemittance, value); }
        }

        public int SelectedRemittanceIndex
        {
            get { return _selectedRemittanceIndex; }
            set
            {
                // Ignores -1 and repeated values, so once an index has been set, the property can
                // never return to -1 through this setter.
                if (_selectedRemittanceIndex != value && value != -1)
                {
                    SetProperty(ref _selectedRemittanceIndex, value);
                }
            }
        }

        /// <summary>
        /// Looked up through the message helper on every read, so the title follows whatever text
        /// that key maps to.
        /// </summary>
        public string TemplateTitle => MessageHelperService.GetMessage("REMITTANCE_STATUS_LABEL_008");
        public string TemplateBackButton => "\uF111";
        public string AngleRightIcon => "\uF112";

        #endregion

        #region -- Public Commands --
        private DelegateCommand _backCommand;
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Returns to the previous page with the same profile keys that OnNavigatingTo reads, so
        /// that page can restore its state.
        /// </summary>
        async void ExecuteBackCommand()
        {
            var navigation = new NavigationParameters();
            navigation.Add("SeafarerID", UserID);
            navigation.Add("UserName", UserNameLocal);
            navigation.Add("DisplayedName", DisplayName);
            navigation.Add("ProfilePicture", ProfileImage);
            navigation.Add("FirstName", FirstName);
            navigation.Add("LastName", LastName);
            navigation.Add("CountryCode", CountryCode);
            navigation.Add("DisplayID", DisplayID);
            await NavigationService.GoBackAsync(navigation);
        }

        private DelegateCommand _navigateToSendCreateMessageCommand;
        public DelegateCommand NavigateToSendCreateMessageCommand =>
            _navigateToSendCreateMessageCommand ?? (_navigateToSendCreateMessageCommand = new DelegateCommand(async () =>
            {
                 await ExecuteNavigateToSendCreateMessageCommand();
            }));       

        /// <summary>
        /// Sets IsBusy to true, then follows one of four paths: navigate to a new conversation,
        /// show one of two server error alerts, or show the offline alert.
        /// </summary>
        async Task ExecuteNavigateToSendCreateMessageCommand()
        {
            IsBusy = true;

            string btnOk = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            string btnCancel = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            // Without a connection, no feedback users are requested and only the MESSAGE_ERROR_010
            // alert is shown.
            if (_networkConnectivity.CheckConnection())
            {
                // Asks for the recipient list of the "FeedbackPayroll" group; the result's
                // StatusCode picks the branch below.
                FeedbackUsersEntity response = await _feedbackManager.GetFeedbackUsers("FeedbackPayroll");

                // Status 0 prepares a payroll inquiry with a fixed subject, an empty body and the
                // returned users as recipients.
                if (response.StatusCode == 0)
                {
                    var navigationData = new ConversationTypeModel();
                    navigationData.MessageType = "Feedback";
                    navigationData.Subject = "Payroll-related Inquiry";
                    navigationData.MessageBody = "";
                    navigationData.Page = "AddConversation";

                    // Copies each returned user into a new UserEntity that carries only first
                    // name, last name and user ID.
                    foreach (var user in response.Users)
                    {
                        navigationData.SelectedRecipients.Add(new UserEntity()
                        {
                            FirstName = user.FirstName,
                            LastName = user.LastName,
                            UserId = user.UserId
                        });
                    }

                    // Sends the message fields together with the profile keys, so the conversation
                    // page receives both the draft and the user context.
                    var navigation = new NavigationParameters();
                    navigation.Add("MessageType", navigationData.MessageType);
                    navigation.Add("SelectedRecipients", navigationData.SelectedRecipients);
                    navigation.Add("Subject", navigationData.Subject);
                    navigation.Add("MessageBody", navigationData.MessageBody);
                    navigation.Add("SeafarerID", UserID);
                    navigation.Add("UserName", UserNameLocal);
                    navigation.Add("DisplayedName", DisplayName);
                    navigation.Add("FirstName", FirstName);
                    navigation.Add("LastName", LastName);
                    navigation.Add("ProfilePicture", ProfileImage);
                    navigation.Add("CountryCode", CountryCode);
                    navigation.Add("DisplayID", DisplayID);
                    await NavigationService.NavigateAsync("AddConversation", navigation);
                }
                else if (response.StatusCode == 100)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), btnOk);
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), btnOk);
                }
            }
            else
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), btnOk);
            }

            // Also clears the busy state after a successful navigation, which skips the earlier
            // resets.
            IsBusy = false;
        }

        private DelegateCommand _submitCommand;
        public DelegateCommand SubmitCommand => _submitCommand ?? (_submitCommand = new DelegateCommand(ExecuteSubmitCommand));

        /// <summary>
        /// CodeConverter runs first, so an unmatched selection sends an empty code in the request.
        /// </summary>
        async void ExecuteSubmitCommand()
        {
            IsBusy = true;

            string btnOk = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            // For example, "FINAL WAGE" becomes "FINALPAY"; with seafarer ID "123" the request
            // string is the hash of "FINALPAY 123" plus the fixed string, then
            // "?msg=FINALPAY%20123-mobile".
            string result = await GetRemittanceResult(CodeConverter(SelectedRemittance), SeafarerID);
            RemittanceResult = result;
            // The busy state ends before the alert is awaited, so it does not last while the
            // dialog is open.
            IsBusy = false;
            await PageDialogService.DisplayAlertAsync(string.Empty, RemittanceResult, btnOk);
        }
        #endregion

        #region -- Overrides --
        async public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Runs before the page appears: while online, it loads the profile values and the picker
        /// list; while offline, it alerts and leaves the page.
        /// </summary>
        async public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            IsBusy = true;

            if (_networkConnectivity.CheckConnection())
            {
                var navigationMode = (NavigationMode)parameters["__NavigationMode"];

                // Each key is optional; a missing key leaves the earlier value of its property or
                // field unchanged.
                if (parameters.ContainsKey("UserName"))
                {
                    UserNameLocal = (string)parameters["UserName"];
                }

                if (parameters.ContainsKey("DisplayedName"))
                {
                    DisplayName = (string)parameters["DisplayedName"];
                }

                if (parameters.ContainsKey("SeafarerID"))
                {
                    UserID = (string)parameters["SeafarerID"];
                }

                if (parameters.ContainsKey("ProfilePicture"))
                {
                    ProfileImage = (string)parameters["ProfilePicture"];
                }

                if (parameters.ContainsKey("CountryCode"))
                {
                    CountryCode = (string)parameters["CountryCode"];
                }

                if (parameters.ContainsKey("FirstName"))
                {
                    FirstName = (string)parameters["FirstName"];
                }

                if (parameters.ContainsKey("LastName"))
                {
                    LastName = (string)parameters["LastName"];
                }

                // Same key as UserID above, stored a second time in the field that
                // GetRemittanceResult receives.
                if (parameters.ContainsKey("SeafarerID"))
                {
                    SeafarerID = (string)parameters["SeafarerID"];
                }

                if (parameters.ContainsKey("DisplayID"))
                {
                    DisplayID = (string)parameters["DisplayID"];
                }

                string btnOk = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                string btnCancel = MessageHelperService.GetMessage("MESSAGE_INFO_002");

                // Assigns the list built in the constructor, so the picker shows the five labels
                // in that order.
                RemittanceList = ListOfRemittance;
                // Selects the first label; on the first navigation this passes the setter's guard
                // because the index is still -1.
                SelectedRemittanceIndex = 0;


                IsBusy = false;
            }
            else
            {
                // Cleared before the alert so the busy state does not stay on while the dialog
                // waits.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                // Goes back without parameters, unlike ExecuteBackCommand.
                await NavigationService.GoBackAsync();
            }
        }
        #endregion

        /// <summary>
        /// Builds the request string, sends it to the remittance manager, and maps the response to
        /// the text shown to the user.
        /// </summary>
        async Task<string> GetRemittanceResult(string remittanceType, string seafarerID)
        {
            string result = string.Empty;

            // The spaced form is used only for hashing, while the %20 form travels as the readable
            // msg part.
            string message = GetTransformedMessage(remittanceType, seafarerID);
            string message1 = GetRemittanceFormat(remittanceType, seafarerID);
            // The fixed string from ApplySecurityMessage is appended before hashing, so the hash
            // cannot be rebuilt from the msg part alone.
            string hashedMessage = _cryptography.GenerateSHA256String(ApplySecurityMessage(message));
            string finalMessage = GetFinalMessage(hashedMessage, message1);

            string btnOk = MessageHelperService.GetMessage("MESSAGE_INFO_001");

            // The whole request string, hash plus query part, goes to the manager as one argument.
            RemittanceStatusEntity response = await _remittanceStatusManager.GetRemittanceStatus(finalMessage);

            // Status 100 shows MESSAGE_ERROR_011 and navigates back, and the method returns an
            // empty string.
            if (response.StatusCode == 100)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), btnOk);
                // ExecuteBackCommand is async void, so this call starts the back navigation and
                // continues without waiting for it to finish.
                ExecuteBackCommand();
            }
            else
            {
                // A missing StatusList or a null CrewWage both produce "No record available"; only
                // when both are present is the CreditedOn time shown.
                if(response.StatusList != null)
                {
                    // CreditedOn is formatted as month-day-year with a 24-hour clock; the
                    // literal's trailing space plus the interpolation space put two spaces before
                    // the date.
                    result = response.StatusList.CrewWage == null ? "No record available" : $"{ "Selected payment record was Credited on "} {response.StatusList.CreditedOn.ToString("MM-dd-yyyy HH:mm:ss")}";
                }
                else
                {
                    result = "No record available";
                }                   
            }

            return result;
        }

        string GetTransformedMessage(string remittanceType, string seafarerID)
        {
            // For example, code "MPO" and ID "42" give "MPO 42".
            string value = $"{remittanceType} {seafarerID}";
            return value;
        }

        string GetRemittanceFormat(string remittanceType, string seafarerID)
        {
            // %20 is the URL encoding of a space; "MPO" and "42" give "MPO%2042-mobile".
            string value = $"{remittanceType}%20{seafarerID}-mobile";
            return value;
        }

        string ApplySecurityMessage(string message)
        {
            // Appends the fixed string with no separator; "MPO 42" becomes "MPO 42" immediately
            // followed by that string.
            string value = $"{message}{ "YOUR_REMITTANCE_MESSAGE_SALT" }";
            return value;
        }

        string GetFinalMessage(string codedMessage, string rawMessage)
        {
            // Joins the hash and the raw message as a path with a msg query parameter:
            // "<hash>?msg=MPO%2042-mobile".
            string value = $"{codedMessage}?msg={rawMessage}";
            return value;
        }


        /// <summary>
        /// Maps the five picker labels to request codes by exact, case-sensitive comparison; null
        /// or any other text returns an empty string.
        /// </summary>
        string CodeConverter(string code)
        {
            string returnString = string.Empty;

            if (code == "CREW REIMBURSEMENT")
            {
                returnString = "OSMCMLTD";
            }
            else if (code == "FINAL WAGE")
            {
                returnString = "FINALPAY";
            }
            else if (code == "HOME ALLOTMENT")
            {
                returnString = "HOMEALLOTMENT";
            }
            else if (code == "JCA/RB/SP")
            {
                returnString = "JCA_RB_SP";
            }
            else if (code == "MASTER PAYMENT ORDER")
            {
                returnString = "MPO";
            }

            return returnString;
        }
    }
}
