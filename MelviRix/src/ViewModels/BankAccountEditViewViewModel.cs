/*
 * Loads a user's bank account detail when the page is opened forward, shows its account number for
 * editing, and sends an edited number back through the bank account manager. OnNavigatedTo copies
 * identity values from the navigation parameters, checks connectivity, fetches the detail by user
 * name, and goes back when there is no connection, no record or a failed status. The save command
 * accepts only a twelve-digit number and builds its edit entity from IDs in the loaded detail, so
 * it relies on the load having filled BankAccountDetail first. A successful save and a confirmed
 * back command both leave through ExecuteBackNavigation, which hands the same identity values back
 * to the previous page. IsBusy is shared by the load and save paths and is cleared on each way out
 * of them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.BankAccount;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels
{
    public class BankAccountEditViewViewModel : BaseViewModel, INavigationAware
    {
        #region Private Variables

        ISettings _settings;
        private IBankAccountManager _bankAccountManager;
        private INetworkConnectivity _networkConnectivity;

        private string _firstName = string.Empty;
        private string _DisplayID;
        private string _userNameLocal;
        private string _lastName;
        private string _displayName;
        private string _userID;
        private string _profileImage;
        private string _countryCode;
        private string _accountNumber;
        /// <summary>
        /// Starts true, so the save command does nothing until the view sets this to false.
        /// </summary>
        private bool _isAccountNumberError = true;
        private bool _noRecordVisible;
        /// <summary>
        /// Filled by OnNavigatedTo from the manager; the save command reuses its
        /// SeafarerBankAccountId, BankId and CurrencyId.
        /// </summary>
        private BankAccountDetailEntity _bankAccountDetail;
        private DelegateCommand _saveAddressCommand;
        private DelegateCommand _backCommand;

        #endregion

        #region Constructor

        public BankAccountEditViewViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            ISettings settings,
            IBankAccountManager bankAccountManager,
            INetworkConnectivity networkConnectivity,
            IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            IPinStorage pinStorage,
            INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture
            ) : base (navigationService, pageDialogService, messageHelperService, notificationManager,conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            // Only these three services are kept here; the rest are handed to the base class.
            _settings = settings;
            _bankAccountManager = bankAccountManager;
            _networkConnectivity = networkConnectivity;
            // Logs an analytics event each time an instance of this view model is constructed.
            Analytics.TrackEvent("Bank account edit Page has been accessed");
        }
        #endregion

        #region Properties

        /// <summary>
        /// Set from the "PageNavigation" parameter and passed back unchanged under the same key.
        /// </summary>
        public string Page { get; set; }
        public string DisplayID
        {
            get
            {
                return _DisplayID;
            }
            set
            {
                SetProperty(ref _DisplayID, value);
            }
        }
        public string UserNameLocal
        {
            get
            {
                return _userNameLocal;
            }
            set
            {
                SetProperty(ref _userNameLocal, value);
            }
        }
        
        public string FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                SetProperty(ref _firstName, value);
            }
        }

        public string LastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                SetProperty(ref _lastName, value);
            }
        }
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                SetProperty(ref _displayName, value);
            }
        }
        public string UserID
        {
            get
            {
                return _userID;
            }
            set
            {
                SetProperty(ref _userID, value);
            }
        }
        public string ProfileImage
        {
            get
            {
                return _profileImage;
            }
            set
            {
                SetProperty(ref _profileImage, value);
            }
        }
        public string CountryCode
        {
            get
            {
                return _countryCode;
            }
            set
            {
                SetProperty(ref _countryCode, value);
            }
        }
        public string AccountNumber
        {
            get
            {
                return _accountNumber;
            }
            set
            {
                SetProperty(ref _accountNumber, value);
            }
        }
        public bool IsAccountNumberError
        {
            get
            {
                return _isAccountNumberError;
            }
            set
            {
                SetProperty(ref _isAccountNumberError, value);
            }
        }
        public bool NoRecordVisible
        {
            get { return _noRecordVisible; }
            set
            {
                SetProperty(ref _noRecordVisible, value);
            }
        }

        public BankAccountDetailEntity BankAccountDetail
        {
            get { return _bankAccountDetail; }
            set
            {
                SetProperty(ref _bankAccountDetail, value);
            }
        }

        public string TemplateTitle
        {
            get
            {
                return MessageHelperService.GetMessage("PAYROLL_ITEM_LABEL_006");
            }
        }

        public string TemplateBackButton
        {
            get
            {
                return "\uF111";
            }
        }
        #endregion

        #region Command

        /// <summary>
        /// Created on first access and cached in the field, so each later read returns the same
        /// command instance.
        /// </summary>
        public DelegateCommand SaveAddressCommand => _saveAddressCommand ??
                                                     (_saveAddressCommand = new DelegateCommand(async () =>
                                                         await ExecuteSaveAddressCommand()));

        async Task ExecuteSaveAddressCommand()
        {
            string titleMessage = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            string computeFailedMessage = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            // Validation and saving happen only when IsAccountNumberError is false; otherwise the
            // command returns without any message.
            if (IsAccountNumberError == false)
            {
                AccountNumber = AccountNumber.Trim();
                // char.IsNumber also accepts numeric characters outside the ASCII digits. For
                // example, " 012345678901 " trims to twelve digits and passes, while
                // "01234-567890" fails on the dash and an eleven-digit value fails the length
                // check.
                bool containsOnlyNumbers = AccountNumber.ToCharArray().ToList().All(x => char.IsNumber(x));
                // A number that fails this check is rejected silently, before IsBusy is set.
                if(AccountNumber?.Length != 12 || !containsOnlyNumbers)
                {
                    return;
                }

                IsBusy = true;

                // Only the account number comes from user input; the username and the three IDs
                // come from the navigation parameters and the loaded detail.
                var bankAccountDetail = new EditBankAccountDetailEntity
                {
                    Username = UserNameLocal,
                    AccountNumber = AccountNumber,
                    SeafarerBankAccountId = BankAccountDetail.SeafarerBankAccountId,
                    BankId = BankAccountDetail.BankId,
                    CurrencyId = BankAccountDetail.CurrencyId,
                };

                try
                {
                    // With no connection the edit is not sent, and the page stays open after the
                    // alert.
                    if (_networkConnectivity.CheckConnection() == false)
                    {
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(computeFailedMessage, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), titleMessage);
                    }
                    else
                    {
                        var result = await _bankAccountManager.EditBankAccountDetails(bankAccountDetail);

                        if (result.StatusCode == 0) // Success
                        {
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync("Successful", "Information saved.", "OK");

                            // On success the previous page gets the identity parameters back.
                            ExecuteBackNavigation();
                        }
                        else if (result.StatusCode == 100) // No record found
                        {
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));

                            // Unlike the success path, this goes back without any parameters.
                            await NavigationService.GoBackAsync();

                            IsBusy = false;
                        }
                        else
                        {
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync(computeFailedMessage, "Unable to save user information. Try again later", titleMessage);
                        }
                    }
                }

                catch
                {
                }

                // Reached after every branch, including one where an exception was caught, so the
                // busy state is always cleared once validation has passed.
                IsBusy = false;
            }
        }

        public DelegateCommand BackCommand => _backCommand ??
                                                     (_backCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// async void lets the handler await the confirmation dialog; returntask is true only when
        /// the user picks "YES".
        /// </summary>
        async void ExecuteBackCommand()
        {
            var returntask = await PageDialogService.DisplayAlertAsync("SAVE CHANGES",
                            "Are you sure you want to discard unsaved changes?", "YES", "NO");

            if(returntask == true)
            {
                ExecuteBackNavigation();
            }
        }

        /// <summary>
        /// The keys match those read in OnNavigatedTo, so the previous page gets back the same
        /// values this page received. Because the method is async void, callers continue without
        /// waiting for the navigation to finish.
        /// </summary>
        async void ExecuteBackNavigation()
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);

            parameters.Add("UserName", UserNameLocal);
            parameters.Add("DisplayID", DisplayID);
            parameters.Add("PageNavigation", Page);

            await NavigationService.GoBackAsync(parameters);
        }

        #endregion

        #region Overrides

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Returning to this page from a later one keeps the values already loaded instead of
            // reading parameters and fetching the detail again.
            if (NavigationMode == NavigationMode.Back)
                return;

            // Each value is copied only when its key is present, so a missing key leaves the
            // property at its earlier value, which is null on a fresh instance.
            if (parameters.ContainsKey("UserName"))
                UserNameLocal = (string)parameters["UserName"];

            if (parameters.ContainsKey("SeafarerID"))
                UserID = (string)parameters["SeafarerID"];

            if (parameters.ContainsKey("DisplayedName"))
                DisplayName = (string)parameters["DisplayedName"];

            if (parameters.ContainsKey("ProfilePicture"))
                ProfileImage = (string)parameters["ProfilePicture"];

            if (parameters.ContainsKey("CountryCode"))
                CountryCode = (string)parameters["CountryCode"];

            if (parameters.ContainsKey("DisplayID"))
                DisplayID = (string)parameters["DisplayID"];

            if (parameters.ContainsKey("PageNavigation"))
                Page = (string)parameters["PageNavigation"];

            try
            {
                string titleMessage = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                string computeFailedMessage = MessageHelperService.GetMessage("MESSAGE_INFO_002");

                IsBusy = true;

                // Hidden while loading; the finally block sets it back to true however the load
                // ends.
                NoRecordVisible = false;

                await Task.Delay(200);

                if (_networkConnectivity.CheckConnection() == false)
                {
                    IsBusy = false;

                    await PageDialogService.DisplayAlertAsync("", MessageHelperService.GetMessage("MESSAGE_ERROR_010"), titleMessage);

                    // On a failed connection check the page goes back with the identity
                    // parameters, and nothing is fetched.
                    ExecuteBackNavigation();
                }
                else
                {
                    // The detail is looked up by the username received in the parameters.
                    var result = await _bankAccountManager.GetBankAccountDetails(UserNameLocal);

                    BankAccountDetail = result;
                    if (BankAccountDetail.StatusCode == 100)
                    {
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));

                        ExecuteBackNavigation();

                        IsBusy = false;
                        // A missing record goes back at once and skips filling AccountNumber.
                        return;
                    }
                    else if (BankAccountDetail.StatusCode != 0) // Failed, show error message to user
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), titleMessage);

                        // Execution continues after this call, so AccountNumber is still set from
                        // the returned detail while the navigation is under way.
                        ExecuteBackNavigation();
                    }

                    // Puts the stored number in the field shown for editing; the save command
                    // later trims and checks this value.
                    AccountNumber = BankAccountDetail.AccountNumber;

                    IsBusy = false;
                    titleMessage = null;
                }
            }

            finally
            {
                // Clean up resources
                IsBusy = false;
                // Runs on every exit from the try block, including the early return above, so
                // NoRecordVisible ends true even after a successful load.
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
