/*
 * Drives the login screen for both crew and applicant sign-in, switching its texts, error messages
 * and accepted account type on the "IsApplicant" navigation parameter read in OnNavigatingTo. A
 * login tap runs LoginExecute, which checks connectivity, a forced app update and the username
 * format, then starts ProcessMessage without awaiting it. ProcessMessage authenticates against the
 * server and branches on the returned status code. It stores the access token, applicant flag and
 * seafarer ID in settings, then navigates to PIN setup, account update, the walkthrough or a main
 * menu depending on whether a PIN account is stored on the device. Failed attempts raise a shared
 * retry counter; at three, the inputs are cleared and locked for a sixteen-second countdown run by
 * PollTimer. Services are resolved lazily from App.AppContainer, so OnNavigatingTo must run before
 * LoginExecute, and LoginExecute before ProcessMessage.
 */
using System;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using MelviRix.Managers.UserProfile;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.CommonServices;
using MelviRix.Common.Utilities;
using MelviRix.Entities;
using Prism.Services;
using MelviRix.Managers.Utilities;
using MelviRix.Helpers;
using MelviRix.Helpers.DeviceHelper;
using System.Threading;
using MelviRix.Common.Settings;
using MelviRix.Models.Applicant.ApplicantCreation;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Managers.UserAuthentication;
using Microsoft.AppCenter.Analytics;
using DryIoc;

namespace MelviRix.ViewModels.AuthorizationViewModels
{
    /// <summary>
    /// The three navigation callbacks override BaseViewModel; only OnNavigatingTo does any work.
    /// </summary>
    public class LoginViewModel : BaseViewModel, INavigationAware
    {
        #region Services, Model, Manager
        /// <summary>
        /// These stay null until resolved from App.AppContainer: the message helper, PIN storage
        /// and settings in OnNavigatingTo; utilities, validation, device and connectivity services
        /// in LoginExecute; and the profile, authentication and badge services in ProcessMessage.
        /// </summary>
        IUserAuthenticationManager _userAuthenticationManager;
        IUserProfileManager _userProfileManager;
        IPinStorage _pinStorage;
        IValidateService _validateService;
        IMessageHelper _messageHelper;
        ISettings _settings;
        INetworkConnectivity _networkConnectivity;
        IUtilitiesManager _utilitiesManager;
        IDeviceHelper _deviceHelper;
        IBadgeService _badgeService;
        /// <summary>
        /// Set to true by the register command and sent to the next page under the key
        /// "IsFromNotification".
        /// </summary>
        public bool IsFromLoginPage
        {
            get { return _isFromLoginPage; }
            set { SetProperty(ref _isFromLoginPage, value, nameof(IsFromLoginPage)); }
        }
        /// <summary>
        /// Chooses between applicant and crew behaviour everywhere in this class; it is reset to
        /// false and then read from the "IsApplicant" parameter on each OnNavigatingTo.
        /// </summary>
        public bool IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value, nameof(IsApplicant)); }
        }
        #endregion


        #region Fields

        /// <summary>
        /// Filled from the "SeafarerID" navigation parameter or, after an applicant logs in, from
        /// the retrieved account number; it is sent as "SeafarerID" to the PIN setup and account
        /// update pages.
        /// </summary>
        string seafarerID = string.Empty;
        /// <summary>
        /// Message shown for wrong password, unknown, deactivated and invalid users; OnNavigatingTo
        /// sets it to MESSAGE_ERROR_001, or to MESSAGE_ERROR_022 on the applicant page.
        /// </summary>
        string ERROR_MESSAGE_NOMATCH = string.Empty;
        /// <summary>
        /// Counts failed attempts across both LoginExecute and ProcessMessage; reaching exactly 3
        /// starts the lockout, which ends by setting it back to 0.
        /// </summary>
        private int retryCount;
        /// <summary>
        /// Becomes true only when the page is opened with "FirstLoad" set to true; ProcessMessage
        /// consumes it once to clear the app badge.
        /// </summary>
        private bool firstLoad;

        private bool _isFromLoginPage;
        private bool _IsApplicant;
        #endregion

        #region Constructor
        /// <summary>
        /// Only the navigation and dialog services are injected; every other service is resolved
        /// later from App.AppContainer.
        /// </summary>
        public LoginViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            Analytics.TrackEvent("Login Page has been accessed");
        }
        #endregion

        #region Public Properties
        string _loginText = string.Empty;
        string _backText = string.Empty;
        string _welcomeText = string.Empty;
        string _counterText = string.Empty;
        string _passwordPlaceholder = string.Empty;
        string _userNamePlaceHolder = string.Empty;

        /// <summary>
        /// Seconds left in the lockout countdown; PollTimer counts it down from 16 and restores 16
        /// when done.
        /// </summary>
        int _counter = 16;
        /// <summary>
        /// Glyph for the password mask toggle; Mask swaps it between two values in step with
        /// IsPassword.
        /// </summary>
        string _iconText = "\uF1D4";
        string _iconInformation = "\uF24B";
        private string _recoverAccountText;
        /// <summary>
        /// True while the inputs accept entry; cleared during the server call and during the
        /// lockout countdown.
        /// </summary>
        bool _userNotLock = true;
        private string _releaseVersionText;

        public string LoginText
        {
            get
            {
                return _loginText;
            }

            set
            {
                SetProperty(ref _loginText, value, nameof(LoginText));
            }
        }

        public string RecoverAccountText
        {
            get
            {
                return _recoverAccountText;
            }

            set
            {
                SetProperty(ref _recoverAccountText, value, nameof(RecoverAccountText));
            }
        }

        public string ReleaseVersionText
        {
            get
            {
                return _releaseVersionText;
            }

            set
            {
                SetProperty(ref _releaseVersionText, value, nameof(ReleaseVersionText));
            }
        }

        public string BackText
        {
            get
            {
                return _backText;
            }

            set
            {
                SetProperty(ref _backText, value, nameof(BackText));
            }
        }

        public string WelcomeText
        {
            get
            {
                return _welcomeText;
            }

            set
            {
                SetProperty(ref _welcomeText, value, nameof(WelcomeText));
            }
        }

        /// <summary>
        /// Holds the countdown message written by PollTimer; it is empty outside a lockout.
        /// </summary>
        public string CounterText
        {
            get
            {
                return _counterText;
            }

            set
            {
                SetProperty(ref _counterText, value, nameof(CounterText));
            }
        }

        public string PasswordPlaceHolder
        {
            get
            {
                return _passwordPlaceholder;
            }

            set
            {
                SetProperty(ref _passwordPlaceholder, value, nameof(PasswordPlaceHolder));
            }
        }

        public string UserNamePlaceHolder
        {
            get
            {
                return _userNamePlaceHolder;
            }

            set
            {
                SetProperty(ref _userNamePlaceHolder, value, nameof(UserNamePlaceHolder));
            }
        }

        private bool _isWarningLabelVisible;

        /// <summary>
        /// Shown only while the lockout countdown runs.
        /// </summary>
        public bool IsWarningLabelVisible
        {
            get { return _isWarningLabelVisible; }
            set { SetProperty(ref _isWarningLabelVisible, value, nameof(IsWarningLabelVisible)); }
        }

        private bool _isBackButtonVisible;

        public bool IsBackButtonVisible
        {
            get { return _isBackButtonVisible; }
            set { SetProperty(ref _isBackButtonVisible, value, nameof(IsBackButtonVisible)); }
        }

        private bool _forceUpdateEnable;

        public bool ForceUpdateEnable
        {
            get { return _forceUpdateEnable; }
            set { SetProperty(ref _forceUpdateEnable, value, nameof(ForceUpdateEnable)); }
        }

        public int Counter
        {
            get
            {
                return _counter;
            }

            set
            {
                SetProperty(ref _counter, value, nameof(Counter));
            }
        }

        public string IconText
        {
            get
            {
                return _iconText;
            }

            set
            {
                SetProperty(ref _iconText, value, nameof(IconText));
                // MaskCommand has no can-execute predicate, so this only asks bound controls to
                // re-query it; the command stays enabled.
                MaskCommand.RaiseCanExecuteChanged();
            }
        }

        public string IconInformation
        {
            get
            {
                return _iconInformation;
            }

            set
            {
                SetProperty(ref _iconInformation, value, nameof(IconInformation));
            }
        }
        public bool UserNotLock
        {
            get
            {
                return _userNotLock;
            }
            set
            {
                SetProperty(ref _userNotLock, value, nameof(UserNotLock));
            }
        }

        /// <summary>
        /// Starts false and is set to false again at the end of each lockout; nothing in this class
        /// sets it to true.
        /// </summary>
        private bool _buttonNotLock;

        public bool ButtonNotLock
        {
            get { return _buttonNotLock; }
            set { SetProperty(ref _buttonNotLock, value, nameof(ButtonNotLock)); }
        }

        string _username;
        public string Username
        {
            get { return _username; }
            set
            {
                SetProperty(ref _username, value, nameof(Username));
                // Each edit re-runs CanExecuteLogin, which enables the login button and recolours
                // its text once both fields are non-empty.
                btnLoginCommand.RaiseCanExecuteChanged();
            }
        }

        string _password;
        public string Password
        {
            get { return _password; }
            set
            {
                SetProperty(ref _password, value, nameof(Password));
                btnLoginCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Starts true so the password entry is masked at first; Mask flips it.
        /// </summary>
        bool _IsPassword = true;
        public bool IsPassword
        {
            get { return _IsPassword; }
            set
            {
                SetProperty(ref _IsPassword, value, nameof(IsPassword));
                MaskCommand.RaiseCanExecuteChanged();
            }
        }

        string _ImageSource = "show_entry.png";
        public string ImageSource
        {
            get { return _ImageSource; }
            set
            {
                SetProperty(ref _ImageSource, value, nameof(ImageSource));
                MaskCommand.RaiseCanExecuteChanged();
            }
        }

        bool _IsIconInfoVisible;

        public bool IsIconInfoVisible
        {
            get { return _IsIconInfoVisible; }
            set { SetProperty(ref _IsIconInfoVisible, value, nameof(IsIconInfoVisible)); }
        }

        bool _IsCreateNewAccountButtonVisible;

        public bool IsCreateNewAccountButtonVisible
        {
            get { return _IsCreateNewAccountButtonVisible; }
            set { SetProperty(ref _IsCreateNewAccountButtonVisible, value, nameof(IsCreateNewAccountButtonVisible)); }
        }

        private DelegateCommand _MaskCommand;
        /// <summary>
        /// Each command is created on first read and reused after that.
        /// </summary>
        public DelegateCommand MaskCommand => _MaskCommand ?? (_MaskCommand = new DelegateCommand(Mask));

        private DelegateCommand _RecoverAccountCommand;
        public DelegateCommand RecoverAccountCommand => _RecoverAccountCommand ?? (_RecoverAccountCommand = new DelegateCommand(ExecuteRecoverAccountCommand));

        /// <summary>
        /// Opens the OTP page in account recovery mode. "IsApplicant" is added only when it is
        /// true, so the crew flow sends just "RecoverAccount".
        /// </summary>
        async void ExecuteRecoverAccountCommand()
        {
            NavigationParameters parameter = new NavigationParameters()
            {
                {"RecoverAccount", true }
            };

            if (IsApplicant)
            {
                parameter.Add("IsApplicant", IsApplicant);
            }


            await NavigationService.NavigateAsync("SeafarerID_OTP", parameter);
        }

        /// <summary>
        /// Toggles masking: a masked entry becomes visible and gets the alternate glyph, and a
        /// visible one is masked again with the default glyph.
        /// </summary>
        void Mask()
        {
            if (IsPassword)
            {
                IconText = "\uF1D5";
                IsPassword = false;

            }
            else
            {
                IconText = "\uF1D4";
                IsPassword = true;
            }

        }


        /// <summary>
        /// Text colour of the login button, kept in step by CanExecuteLogin: grey while a field is
        /// empty, white otherwise.
        /// </summary>
        string _btnTextColor = "#BCBCBC";
        public string btnTextColor
        {
            get { return _btnTextColor; }
            set { SetProperty(ref _btnTextColor, value, nameof(btnTextColor)); }
        }

        private DelegateCommand _ShowBotCommand;
        public DelegateCommand ShowBotCommand => _ShowBotCommand ?? (_ShowBotCommand = new DelegateCommand(ExecuteShowBotCommand));
        /// <summary>
        /// Opens BotViewer without animation, passing "IsApplicant" only for applicants.
        /// </summary>
        void ExecuteShowBotCommand()
        {
            if (IsApplicant)
            {
                NavigationParameters parameter = new NavigationParameters
                {
                    { "IsApplicant", IsApplicant }
                };
                NavigationService.NavigateAsync("BotViewer", parameter, null, false);
            }
            else
            {
                NavigationService.NavigateAsync("BotViewer", null, null, false);
            }
        }

        private DelegateCommand _btnloginCommand;
        /// <summary>
        /// Login can run only when CanExecuteLogin returns true, and that is re-checked whenever
        /// Username or Password changes.
        /// </summary>
        public DelegateCommand btnLoginCommand => (_btnloginCommand ?? (_btnloginCommand = new DelegateCommand(LoginExecute, CanExecuteLogin)));

        private DelegateCommand _btnBackCommand;
        public DelegateCommand btnBackCommand => _btnBackCommand ?? (_btnBackCommand = new DelegateCommand(BackExecute));

        /// <summary>
        /// Returns to LoginUserTypeOptions with empty parameters and no animation.
        /// </summary>
        async void BackExecute()
        {
            NavigationParameters login = new NavigationParameters();
            await NavigationService.NavigateAsync("LoginUserTypeOptions", login, null, false);
        }

        /// <summary>
        /// Besides deciding whether login is allowed, sets btnTextColor as a side effect. Example:
        /// Username "abc" with a null Password gives false and grey; two non-empty values give true
        /// and white.
        /// </summary>
        bool CanExecuteLogin()
        {
            if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password))
            {
                btnTextColor = "#BCBCBC";
                return false;
            }
            else
            {
                btnTextColor = "White";
                return true;
            }
        }

        private DelegateCommand _RegisterCommand;
        public DelegateCommand RegisterCommand => _RegisterCommand ?? (_RegisterCommand = new DelegateCommand(ExecuteRegisterCommand));

        /// <summary>
        /// Starts registration at the PrivacyStatement page, without animation, carrying the
        /// applicant flag and IsFromLoginPage (set to true first) under "IsFromNotification".
        /// </summary>
        async void ExecuteRegisterCommand()
        {
            NavigationParameters navParams = new NavigationParameters
            {
                { "IsApplicant", IsApplicant}
            };

            IsFromLoginPage = true;
            navParams.Add("IsApplicant", IsApplicant);
            navParams.Add("IsFromNotification", IsFromLoginPage);
            await NavigationService.NavigateAsync("PrivacyStatement", navParams, null, false);
        }

        /// <summary>
        /// Authenticates the given credentials and acts on the server's status code. LoginExecute
        /// does not await it, so LoginExecute can return before login finishes. It uses
        /// _deviceHelper, _pinStorage, _settings and _messageHelper, which LoginExecute and
        /// OnNavigatingTo must already have resolved; the finally block clears IsBusy on every
        /// exit.
        /// </summary>
        async void ProcessMessage(string userName, string password)
        {
            string MESSAGE_INFO_001 = _messageHelper.GetMessage("MESSAGE_INFO_001");
            string message_info_002 = _messageHelper.GetMessage("MESSAGE_INFO_002");

            IsBusy = true;
            _userProfileManager = App.AppContainer.Resolve<IUserProfileManager>();
            _userAuthenticationManager = App.AppContainer.Resolve<IUserAuthenticationManager>();
            _badgeService = App.AppContainer.Resolve<IBadgeService>();

            // On the first login after a "FirstLoad" navigation, the app badge is reset to zero
            // when no PIN account is stored; the flag is then cleared so this runs once.
            if (firstLoad)
            {
                if (string.IsNullOrEmpty(_pinStorage.RetrieveUserID()))
                {
                    _badgeService.SetBadge(0);
                }
                firstLoad = false;
            }

            try
            {
                LoginResultEntity result;

                // Inputs stay locked during the request; they are unlocked again once account data
                // arrives, on each early return, or after the status branches.
                UserNotLock = false;
                // All leading plus signs are stripped before sending, e.g. "+12345" becomes
                // "12345"; the device OS and brand go along with the credentials.
                string validateUN = userName.TrimStart('+');
                string deviceBrand = _deviceHelper.GetBrand();
                string deviceOS = _deviceHelper.GetOS(_deviceHelper.GetDevice());
                result = await _userAuthenticationManager.AuthenticateUserLogin(validateUN, password, deviceOS, deviceBrand);

                // Status 0 with a non-empty user name is a successful login; the other codes below
                // are told apart by the events they track.
                if (result.StatusCode == 0 && !string.IsNullOrEmpty(result.UserName))
                {
                    // The account type must match the page, as checked by ProcessIfOnValidPage:
                    // applicants on the applicant page and seafarers on the crew page. A mismatch
                    // counts as a failed attempt.
                    Analytics.TrackEvent("Login Page: User was successfully authenticated.");
                    // Check if using valid credentials based on their page.
                    if (!ProcessIfOnValidPage(result))
                    {
                        Analytics.TrackEvent("Login Page: User entered an invalid login information based on page.");
                        IsBusy = false;
                        string errorMessage;
                        if (IsApplicant)
                        {
                            errorMessage = _messageHelper.GetMessage("MESSAGE_ERROR_022");
                        }
                        else
                        {
                            errorMessage = _messageHelper.GetMessage("MESSAGE_ERROR_001");
                        }
                        await PageDialogService.DisplayAlertAsync(string.Empty, errorMessage, MESSAGE_INFO_001);
                        retryCount++;
                    }
                    else
                    {
                        // The stored PIN account is read before any settings change, so the code
                        // below can decide whether this login may replace the stored access token.
                        string storedAcctId = _pinStorage.RetrieveUserID();
                        UserInformationEntity chosenAccountInformation = new UserInformationEntity();

                        // The applicant flag in settings is cleared first, as on the not-activated
                        // path below, and then set only for applicants.
                        _settings.SetValue("IsApplicant", string.Empty);
                        // The account type returned by the server, not the page flag, decides the
                        // applicant argument passed to RetrieveUserLogin.
                        if (result.Position.Equals("Applicant"))
                        {
                            _settings.SetValue("IsApplicant", "true");
                            chosenAccountInformation = await _userAuthenticationManager.RetrieveUserLogin(result.UserName, true);
                        }
                        else
                        {
                            chosenAccountInformation = await _userAuthenticationManager.RetrieveUserLogin(result.UserName, false);
                        }

                        // Inputs are unlocked as soon as the account lookup returns, before its
                        // status is checked.
                        UserNotLock = true;

                        // The session token is only replaced when no PIN account is stored on the
                        // device, or when the stored one is this account. Another crew user logging in
                        // does not overwrite the session that belongs to the stored PIN account.
                        if (string.IsNullOrEmpty(storedAcctId) || chosenAccountInformation.Username == storedAcctId)
                        {
                            _settings.SetValue("IsAuthorized", string.Empty);
                            _settings.SetValue("AccessToken", result.Guid);
                        }


                        // Lookup failures are checked in order: 100 (tracked as a timeout), 5
                        // (server error), 401, then an account with neither first nor last name.
                        // Each shows its message, unlocks the inputs and stops without counting a
                        // retry.
                        if (chosenAccountInformation.StatusCode == 100)
                        {
                            Analytics.TrackEvent("Login Page: Network Timeout.");
                            await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_011"), MESSAGE_INFO_001);
                            IsBusy = false;
                            UserNotLock = true;
                            return;
                        }

                        if (chosenAccountInformation.StatusCode == 5)
                        {
                            Analytics.TrackEvent("Login Page: Server Error.");
                            await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_012"), MESSAGE_INFO_001);
                            IsBusy = false;
                            UserNotLock = true;
                            return;
                        }

                        if (chosenAccountInformation.StatusCode == 401)
                        {
                            Analytics.TrackEvent("Login Page: Unauthorized.");
                            await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_014"), MESSAGE_INFO_001);
                            IsBusy = false;
                            UserNotLock = true;
                            return;
                        }

                        if (string.IsNullOrEmpty(chosenAccountInformation.LastName) && string.IsNullOrEmpty(chosenAccountInformation.FirstName))
                        {
                            await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_015"), MESSAGE_INFO_001);
                            IsBusy = false;
                            UserNotLock = true;
                            return;
                        }



                        // When the logged-in seafarer differs from the one stored in settings,
                        // InboxLastSync is cleared before SeafarerID is overwritten.
                        if (_settings.GetValue("SeafarerID") != chosenAccountInformation.SeafarerNo)
                        {
                            _settings.SetValue("InboxLastSync", string.Empty);
                        }
                        _settings.SetValue("SeafarerID", chosenAccountInformation.SeafarerNo);

                        // Re-read after the lookups; an empty value means no PIN account on this
                        // device, which leads to PIN setup below.
                        storedAcctId = _pinStorage.RetrieveUserID();

                        // Applicants get only "ApplicantIsRegistered" here, and their seafarer
                        // number is kept in seafarerID; crew logins carry their full profile with
                        // IsActivated true.
                        var parameter = new NavigationParameters();
                        if (result.Position.Equals("Applicant"))
                        {
                            parameter.Add("ApplicantIsRegistered", true);
                            seafarerID = chosenAccountInformation.SeafarerNo;
                        }
                        else
                        {
                            parameter.Add("UserName", result.UserName);
                            parameter.Add("FirstName", chosenAccountInformation.FirstName);
                            parameter.Add("LastName", chosenAccountInformation.LastName);
                            parameter.Add("SeafarerID", chosenAccountInformation.SeafarerNo);
                            parameter.Add("EmailAddress", chosenAccountInformation.Email);
                            parameter.Add("MobileNumber", chosenAccountInformation.MobileNumber);
                            parameter.Add("IsActivated", true);
                            parameter.Add("CountryCode", chosenAccountInformation.CountryCode);
                        }

                        // Birthdate and mobile country id are added only when they are not null.
                        if (chosenAccountInformation.Birthdate != null)
                        {
                            parameter.Add("UserBirthdate", chosenAccountInformation.Birthdate);
                        }

                        if (chosenAccountInformation.MobileNumberCountryId != null)
                        {
                            parameter.Add("UserCountryId", chosenAccountInformation.MobileNumberCountryId);
                        }


                        //Check if there is a pin stored on this device.
                        if (!string.IsNullOrEmpty(storedAcctId))
                        {
                            // With a PIN stored, the profile picture is fetched first. A status
                            // 100 result stops the login with the timeout message; otherwise its
                            // URL is passed as "ProfilePicture".
                            var profilePictureTask = _userProfileManager.GetSeafarerProfilePic(result.UserName, result.UserName, true);
                            await Task.WhenAll(profilePictureTask);
                            SeafarerProfilePicEntity profilePictureResult = profilePictureTask.Result;

                            if (profilePictureResult.StatusCode == 100)
                            {
                                Analytics.TrackEvent("Login Page: Network Timeout.");
                                await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_011"), MESSAGE_INFO_001);
                                IsBusy = false;
                                UserNotLock = true;
                                return;
                            }

                            parameter.Add("ProfilePicture", profilePictureResult.PictureURL);


                            // On the applicant page, an ApplicantCreationModel built from the
                            // account is also passed with IsNewApplicant true; SeafarerNo goes
                            // through int.Parse for ApplicantID, which throws if it is not a whole
                            // number.
                            if (IsApplicant)
                            {
                                var countryEntity = new CountryEntity
                                {
                                    CountryCode = chosenAccountInformation.CountryCode
                                };

                                var applicantModel = new ApplicantCreationModel
                                {
                                    ApplicantFirstName = chosenAccountInformation.FirstName,
                                    ApplicantLastName = chosenAccountInformation.LastName,
                                    ApplicantNationality = countryEntity,
                                    ApplicantUsername = result.UserName,
                                    ApplicantID = int.Parse(chosenAccountInformation.SeafarerNo)
                                };

                                parameter.Add("IsNewApplicant", true);
                                parameter.Add("ApplicantCreationModel", applicantModel);
                            }

                            //If the pin belongs to the current logged in account details, proceed to main menu. If not continue to walkthrough page.
                            if (storedAcctId == result.UserName)
                            {
                                // Routes starting with "/" are absolute Prism navigation, so the
                                // login page does not stay on the back stack. The menu follows the
                                // page flag, which ProcessIfOnValidPage has already matched to the
                                // account type.
                                Analytics.TrackEvent("Login Page: User has entered the Main Menu.");

                                if (IsApplicant)
                                {
                                    await NavigationService.NavigateAsync("/ApplicantMainMenu", parameter);
                                }
                                else
                                {
                                    await NavigationService.NavigateAsync("/MainMenu", parameter);
                                }


                            }
                            else if (result.Position.Equals("Applicant"))
                            {
                                // An applicant whose account differs from the stored PIN account
                                // still gets this session's token saved. A crew user in that case
                                // goes to the walkthrough without replacing it.
                                _settings.SetValue("IsAuthorized", string.Empty);
                                _settings.SetValue("AccessToken", result.Guid);
                                await NavigationService.NavigateAsync("/ApplicantMainMenu", parameter);
                            }
                            else
                            {
                                Analytics.TrackEvent("Login Page: User has entered the walkthrough.");
                                await NavigationService.NavigateAsync("/Walkthrough", parameter);
                            }
                        }
                        else
                        {
                            // No PIN account on the device: the token is saved unconditionally and
                            // the user is sent to PIN setup with English as the selected language.
                            Analytics.TrackEvent("Login Page: User has entered the select language.");
                            //First time user to log in with either new credentials or not.
                            _settings.SetValue("AccessToken", result.Guid);
                            parameter.Add("UserName", userName);
                            parameter.Add("SeafarerID", seafarerID);
                            parameter.Add("FirstName", chosenAccountInformation.FirstName);
                            parameter.Add("LastName", chosenAccountInformation.LastName);
                            parameter.Add("EmailAddress", chosenAccountInformation.Email);
                            parameter.Add("MobileNumber", chosenAccountInformation.MobileNumber);
                            parameter.Add("IsActivated", true);
                            parameter.Add("CountryCode", chosenAccountInformation.CountryCode);
                            parameter.Add("SelectedLanguage", "English");

                            await NavigationService.NavigateAsync("UserPin", parameter);
                        }
                    }
                }
                else if (result.StatusCode == 2)
                {
                    // Wrong password (2) and unknown user (1) share the no-match message and both
                    // count toward the lockout.
                    Analytics.TrackEvent("Login Page: User has entered incorrect password.");
                    IsBusy = true;
                    await PageDialogService.DisplayAlertAsync(string.Empty, ERROR_MESSAGE_NOMATCH, MESSAGE_INFO_001);
                    retryCount++;
                }
                else if (result.StatusCode == 1)
                {
                    Analytics.TrackEvent("Login Page: User is not existing.");
                    IsBusy = true;
                    await PageDialogService.DisplayAlertAsync(string.Empty, ERROR_MESSAGE_NOMATCH, MESSAGE_INFO_001);
                    retryCount++;
                }
                else if (result.StatusCode == 4)
                {
                    // A deactivated account shows the same no-match message but resets the retry
                    // count instead of adding to it.
                    Analytics.TrackEvent("Login Page: User has is deactivated.");
                    IsBusy = true;
                    await PageDialogService.DisplayAlertAsync(string.Empty, ERROR_MESSAGE_NOMATCH, MESSAGE_INFO_001);
                    retryCount = 0;
                }
                else if (result.StatusCode == 3)
                {
                    // A not-activated account runs the success path's checks, but a page mismatch
                    // always shows MESSAGE_ERROR_022. It ends at PIN setup or account update with
                    // IsActivated false.
                    Analytics.TrackEvent("Login Page: User is not activated.");

                    UserInformationEntity chosenAccountInformation = new UserInformationEntity();
                    // Check if using valid credentials based on their page.
                    if (!ProcessIfOnValidPage(result))
                    {
                        Analytics.TrackEvent("Login Page: User entered an invalid login information based on page.");
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_022"), MESSAGE_INFO_001);
                        retryCount++;
                    }
                    else
                    {
                        _settings.SetValue("IsApplicant", string.Empty);

                        if (result.Position.Equals("Applicant"))
                        {
                            _settings.SetValue("IsApplicant", "true");
                            chosenAccountInformation = await _userAuthenticationManager.RetrieveUserLogin(result.UserName, true);
                        }
                        else
                        {
                            chosenAccountInformation = await _userAuthenticationManager.RetrieveUserLogin(result.UserName, false);
                        }

                        // Same token rule as the success path: replaced only when no PIN account
                        // is stored or the stored one is this account.
                        var storageUser = _pinStorage.RetrieveUserID();

                        if (string.IsNullOrEmpty(storageUser) || chosenAccountInformation.Username == storageUser)
                        {
                            _settings.SetValue("IsAuthorized", string.Empty);
                            _settings.SetValue("AccessToken", result.Guid);
                        }

                        if (chosenAccountInformation.StatusCode == 100)
                        {
                            Analytics.TrackEvent("Login Page: Network Timeout.");
                            await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_011"), MESSAGE_INFO_001);
                            IsBusy = false;
                            UserNotLock = true;
                            return;
                        }

                        if (chosenAccountInformation.StatusCode == 5)
                        {
                            Analytics.TrackEvent("Login Page: Server Error.");
                            await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_012"), MESSAGE_INFO_001);
                            IsBusy = false;
                            UserNotLock = true;
                            return;
                        }

                        // Here the missing-name check comes before the 401 check and shows
                        // MESSAGE_ERROR_001 instead of MESSAGE_ERROR_015.
                        if (string.IsNullOrEmpty(chosenAccountInformation.LastName) && string.IsNullOrEmpty(chosenAccountInformation.FirstName))
                        {
                            await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_001"), MESSAGE_INFO_001);
                            IsBusy = false;
                            UserNotLock = true;
                            return;
                        }

                        if (chosenAccountInformation.StatusCode == 401)
                        {
                            Analytics.TrackEvent("Login Page: Unauthorized.");
                            await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_014"), MESSAGE_INFO_001);
                            IsBusy = false;
                            UserNotLock = true;
                            return;
                        }

                        // The update parameters always carry SelectedLanguage "English" and
                        // IsActivated false.
                        var updateParameter = new NavigationParameters();
                        updateParameter.Add("UserName", result.UserName);
                        updateParameter.Add("FirstName", chosenAccountInformation.FirstName);
                        updateParameter.Add("LastName", chosenAccountInformation.LastName);
                        updateParameter.Add("EmailAddress", chosenAccountInformation.Email);
                        updateParameter.Add("MobileNumber", chosenAccountInformation.MobileNumber);
                        updateParameter.Add("SeafarerID", chosenAccountInformation.SeafarerNo);
                        updateParameter.Add("CountryCode", chosenAccountInformation.CountryCode);
                        updateParameter.Add("IsActivated", false);
                        updateParameter.Add("SeafarerID", seafarerID);
                        updateParameter.Add("SelectedLanguage", "English");

                        if (chosenAccountInformation.Birthdate != null)
                        {
                            updateParameter.Add("UserBirthdate", chosenAccountInformation.Birthdate);
                        }

                        // No PIN account leads to PIN setup; otherwise the user is sent to
                        // UpdateAccount.
                        storageUser = _pinStorage.RetrieveUserID();
                        if (string.IsNullOrEmpty(storageUser))
                        {
                            await NavigationService.NavigateAsync("UserPin", updateParameter);
                        }
                        else
                        {
                            await NavigationService.NavigateAsync("UpdateAccount", updateParameter);
                        }
                    }
                }
                else if (result.StatusCode == 5)
                {
                    // A server-reported network error (5) resets the retry count. Codes 401, -1,
                    // -2, 100 and 43 show their message without changing it, and any unlisted code
                    // counts as a failed attempt.
                    Analytics.TrackEvent("Login Page: Network Error.");
                    IsBusy = true;
                    await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_010"), MESSAGE_INFO_001);
                    retryCount = 0;
                }
                else if (result.StatusCode == 401)
                {
                    Analytics.TrackEvent("Login Page: Unauthorized.");
                    await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_014"), MESSAGE_INFO_001);
                    IsBusy = true;
                }
                else if (result.StatusCode == -1)
                {
                    Analytics.TrackEvent("Login Page: Unkown Error.");
                    IsBusy = true;
                    await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_001"), MESSAGE_INFO_001);
                }
                else if (result.StatusCode == -2)
                {
                    Analytics.TrackEvent("Login Page: Json Data Error.");
                    await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_015"), MESSAGE_INFO_001);
                }
                else if (result.StatusCode == 100)
                {
                    Analytics.TrackEvent("Login Page: Network Timeout.");
                    await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_011"), MESSAGE_INFO_001);
                }
                else if (result.StatusCode == 43)
                {
                    Analytics.TrackEvent("Login Page: Invalid User.");
                    await PageDialogService.DisplayAlertAsync(string.Empty, ERROR_MESSAGE_NOMATCH, MESSAGE_INFO_001);
                }
                else
                {
                    Analytics.TrackEvent("Login Page: Unkown Error.");
                    await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_001"), MESSAGE_INFO_001);
                    retryCount++;
                }


                // Lockout, shared with LoginExecute: on the third counted failure, the fields are
                // cleared and disabled and the warning shows while PollTimer counts down 16
                // seconds; input is then re-enabled and the count restarts at 0. Only exactly 3
                // triggers it, and deactivated or network results reset the count along the way.
                UserNotLock = true;

                if (retryCount == 3)
                {
                    UserNotLock = false;
                    IsWarningLabelVisible = true;
                    Username = string.Empty;
                    Password = string.Empty;
                    await PollTimer();
                    UserNotLock = true;
                    ButtonNotLock = false;
                    IsWarningLabelVisible = false;
                    retryCount = 0;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns true only for a Position of "Applicant" on the applicant page or "Seafarer" on
        /// the crew page; the comparison is case-sensitive. Example: "Seafarer" with IsApplicant
        /// true returns false, as does any other Position value.
        /// </summary>
        private bool ProcessIfOnValidPage(LoginResultEntity result)
        {
            if (result.Position.Equals("Applicant") && IsApplicant)
            {
                return true;
            }
            else
            {
                if (result.Position.Equals("Seafarer") && !IsApplicant)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Runs the pre-login checks in order: connectivity, then forced update, then username
        /// format. If all pass, it starts ProcessMessage without awaiting it. The services resolved
        /// here are also used later by ProcessMessage.
        /// </summary>
        async void LoginExecute()
        {
            string message_info_001 = _messageHelper.GetMessage("MESSAGE_INFO_001");
            string message_info_002 = _messageHelper.GetMessage("MESSAGE_INFO_002");

            IsBusy = true;
            _utilitiesManager = App.AppContainer.Resolve<IUtilitiesManager>();
            _validateService = App.AppContainer.Resolve<IValidateService>();
            _deviceHelper = App.AppContainer.Resolve<IDeviceHelper>();

            #region Check App Version
            _networkConnectivity = App.AppContainer.Resolve<INetworkConnectivity>();
            // When offline, no server call is made and the retry count is reset.
            if (!_networkConnectivity.CheckConnection())
            {
                Analytics.TrackEvent("Login Page: Network Connection error.");
                await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_010"), message_info_001);
                retryCount = 0;
                IsBusy = false;
                return;
            }

            var CheckVersionResult = await _utilitiesManager.CheckIfForceUpdate();
            // IsBusy is cleared once the version check returns; ProcessMessage sets it again when
            // login proceeds.
            IsBusy = false;
            if (CheckVersionResult.StatusCode == 100)
            {
                Analytics.TrackEvent("Login Page: Network Timeout.");
                await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_011"), message_info_001);
                IsBusy = false;
                UserNotLock = true;
                return;
            }

            // The installed version from settings is compared with the server's version for this
            // platform; if NeedsUpdate says so, VersionHelper runs and login stops. Other
            // platforms skip the check.
            if (_deviceHelper.GetDevice() == _deviceHelper.Android)
            {
                AppVersion currentVersion = AppVersionHelper.TryParse(_settings.GetVersion());
                AppVersion newaAndroidVersion = AppVersionHelper.TryParse(CheckVersionResult.android);
                if (AppVersionHelper.NeedsUpdate(currentVersion, newaAndroidVersion))
                {
                    VersionHelper();
                    return;
                }
            }
            else if (_deviceHelper.GetDevice() == _deviceHelper.iOS)
            {
                AppVersion currentVersion = AppVersionHelper.TryParse(_settings.GetVersion());
                AppVersion newIOSVersion = AppVersionHelper.TryParse(CheckVersionResult.ios);
                if (AppVersionHelper.NeedsUpdate(currentVersion, newIOSVersion))
                {
                    VersionHelper();
                    return;
                }
            }
            #endregion

            // The username is tried as an email, then as a mobile number or user ID, then as a
            // user ID; the first match wins. The middle case writes Username back without leading
            // plus signs. Anything else is a failed attempt.
            if (_validateService.ValidateEmail(Username))
            {
                ProcessMessage(Username, Password);
            }
            else if (_validateService.ValidateMobileNumberOrUserID(Username))
            {
                //remove the leading +
                Username = Username.TrimStart('+');
                ProcessMessage(Username, Password);
            }
            else if (_validateService.ValidateUserID(Username))
            {
                ProcessMessage(Username, Password);
            }
            else
            {
                // The error text follows the page: MESSAGE_ERROR_022 for applicants,
                // MESSAGE_ERROR_001 for crew.
                if (IsApplicant)
                {
                    await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_022"), message_info_001);
                }
                else
                {
                    await PageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_001"), message_info_001);
                }

                retryCount++;

                Analytics.TrackEvent("Login Page: User has entered invalid username or password.");

                // Same lockout as at the end of ProcessMessage, here also tracked as a lockout
                // event.
                if (retryCount == 3)
                {
                    UserNotLock = false;
                    IsWarningLabelVisible = true;
                    Username = string.Empty;
                    Password = string.Empty;
                    await PollTimer();
                    Analytics.TrackEvent("Login Page: User has been locked out.");
                    UserNotLock = true;
                    ButtonNotLock = false;
                    IsWarningLabelVisible = false;
                    retryCount = 0;
                }
            }
        }

        /// <summary>
        /// Shows the forced-update notice, clears both fields, then opens the store page for the
        /// running platform; on any other platform nothing is opened. LoginExecute does not await
        /// it and returns right away.
        /// </summary>
        async void VersionHelper()
        {
            string infoMessage = _messageHelper.GetMessage("MESSAGE_INFO_001");

            await PageDialogService.DisplayAlertAsync(_messageHelper.GetMessage("MESSAGE_INFO_005"), _messageHelper.GetMessage("MESSAGE_INFO_006"), infoMessage);
            Username = string.Empty;
            Password = string.Empty;
            if (Device.RuntimePlatform == "Android")
            {
                Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=com.example.seafarerapp.android"));
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                Device.OpenUri(new Uri("https://itunes.apple.com/us/app/seafarer-app/id1000000000?ls=1&mt=8"));
            }
        }

        /// <summary>
        /// Counts Counter down once per second and writes CounterText as the two localized labels
        /// around the remaining seconds. Starting from 16, the first text shows 15 after one
        /// second, and the loop ends at 0 after 16 seconds; Counter is then restored to 16 and the
        /// text cleared. Always returns true.
        /// </summary>
        async Task<bool> PollTimer()
        {
            while (Counter > 0)
            {
                string TimerSecondMessage = _messageHelper.GetMessage("LOGIN_LABEL_007");
                string TimerSecondMessage2 = _messageHelper.GetMessage("LOGIN_LABEL_008");
                await Task.Delay(TimeSpan.FromSeconds(1));
                Counter--;
                CounterText = string.Format("{0} {1} {2}", TimerSecondMessage, Counter, TimerSecondMessage2);
            }
            Counter = 16;
            CounterText = string.Empty;
            return true;
        }
        #endregion

        #region Override/ Override Methods

        /// <summary>
        /// Leaving the page needs no cleanup here.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Resolves the services that LoginExecute and ProcessMessage depend on, resets the page to
        /// crew mode with empty fields, and loads the localized texts. It runs on every navigation
        /// to the page, so entered credentials do not carry over between visits.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            _messageHelper = App.AppContainer.Resolve<IMessageHelper>();
            _pinStorage = App.AppContainer.Resolve<IPinStorage>();
            _settings = App.AppContainer.Resolve<ISettings>();

            IsApplicant = false;
            IsBackButtonVisible = true;

            _messageHelper.GetMessage("MESSAGE_INFO_001");

            Username = string.Empty;
            Password = string.Empty;

            // This only ever sets firstLoad to true; a false or missing "FirstLoad" leaves the
            // earlier value in place.
            if (parameters.ContainsKey("FirstLoad") && (bool)parameters["FirstLoad"])
            {
                firstLoad = (bool)parameters["FirstLoad"];
            }


            #region Set Text
            if (parameters.ContainsKey("SeafarerID"))
            {
                seafarerID = (string)parameters["SeafarerID"];
            }

            WelcomeText = _messageHelper.GetMessage("LOGIN_LABEL_003");
            LoginText = _messageHelper.GetMessage("LOGIN_LABEL_001");
            BackText = _messageHelper.GetMessage("LOGIN_LABEL_009");
            PasswordPlaceHolder = _messageHelper.GetMessage("LOGIN_LABEL_004");
            UserNamePlaceHolder = _messageHelper.GetMessage("LOGIN_LABEL_005");
            RecoverAccountText = _messageHelper.GetMessage("LOGIN_LABEL_002");
            // The version label followed by the installed version read from settings.
            ReleaseVersionText = string.Format("{0} {1}", _messageHelper.GetMessage("LOGIN_LABEL_010"), _settings.GetVersion());
            ERROR_MESSAGE_NOMATCH = _messageHelper.GetMessage("MESSAGE_ERROR_001");

            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"];
            }

            // Applicant mode replaces the welcome text, the no-match message and the username
            // hint, and the information icon is hidden.
            if (IsApplicant)
            {
                WelcomeText = "Welcome Applicant!";
                ERROR_MESSAGE_NOMATCH = _messageHelper.GetMessage("MESSAGE_ERROR_022");
                UserNamePlaceHolder = "Email";
            }

            IsIconInfoVisible = !IsApplicant;
            #endregion
        }

        #endregion

    }
}
