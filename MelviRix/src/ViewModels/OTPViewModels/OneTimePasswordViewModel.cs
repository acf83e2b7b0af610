/*
 * Runs the one-time-password screen. It counts down 180 seconds, checks the code the user types,
 * and can ask for a new code. A one-second platform timer calls OnTickTimer, which lowers
 * initialTime and rewrites SubmitCommandName. That label text also chooses the mode that CanSubmit
 * and Submit take: a countdown label means the code is validated, and the LANGUAGE_LABEL_006 label
 * means a new code is sent. OnNavigatedTo fills in the user fields that Submit later sends to the
 * managers or passes on as navigation parameters. Setting flag to false, done before every
 * navigation away, stops the timer on its next tick.
 */
using System;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Settings;
using MelviRix.Managers.UserForgotPin;
using MelviRix.Common.Utilities;
using Xamarin.Forms;
using Prism.Navigation;
using Prism.Services;
using Prism.Commands;
using MelviRix.Helpers;
using MelviRix.Managers.UserAuthentication;
using MelviRix.Entities;
using Microsoft.AppCenter.Analytics;

namespace MelviRix.ViewModels.OTPViewModels
{
    /// <summary>
    /// Works as a Prism navigation-aware view model; every outcome ends by navigating to another
    /// page or by showing an alert.
    /// </summary>
    public class OneTimePasswordViewModel : BaseViewModel, INavigationAware
    {
        private INavigationService _navigationService;
        private IUserAuthenticationManager _userAuthenticationManager;
        private IPageDialogService _pageDialogService;
        private IUserForgotPinManager _userForgotPinManager;
        private IMessageHelper _messageHelper;
        /// <summary>
        /// Localized texts, read once in InitializeMessages from the message helper so that alerts
        /// and labels don't look them up again.
        /// </summary>
        private string OK;
        private string ERROR;
        private string OTP_INPUT_ERROR_001;
        private string OTP_INPUT_ERROR_002;
        private string OTP_DISCLAIMER_001;
        private string OTP_DISCLAIMER_001_CONT;
        private string LANGUAGE_LABEL_004;
        private string LANGUAGE_LABEL_006;
        private string MESSAGE_ERROR_009;
        private string LANGUAGE_LABEL_001;
        private string newWelcomeText;
        /// <summary>
        /// Chooses the "Applicant" or "Seafarer" account type sent to the OTP and login managers;
        /// OnNavigatedTo resets it to false on every arrival.
        /// </summary>
        public bool IsApplicant { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        private DateTime? _BirthDate;
        public DateTime? BirthDate { get => _BirthDate; set => SetProperty(ref _BirthDate, value); }
        private bool? _HasLinkedAccount;
        public bool? HasLinkedAccount { get => _HasLinkedAccount; set => SetProperty(ref _HasLinkedAccount, value); }
        private bool? _IsFromRecoverAccount;
        public bool? IsFromRecoverAccount { get => _IsFromRecoverAccount; set => SetProperty(ref _IsFromRecoverAccount, value); }
        private string _EmailAddress;
        public string EmailAddress { get => _EmailAddress; set => SetProperty(ref _EmailAddress, value); }

        /// <summary>
        /// Set only from the "SeafarerID" navigation parameter; it stays empty if the parameter is
        /// absent, and it is still sent to the managers.
        /// </summary>
        string seafarerID = string.Empty;
        private string UserName { get; set; }
        public string MobileNumber { get; set; }
        private string countryCode = string.Empty;

        /// <summary>
        /// Bound to whether OTP entry is allowed; CanSubmit turns it off in resend mode and a
        /// successful resend turns it back on.
        /// </summary>
        private bool _IsOTPEnabled = true;
        public bool IsOTPEnabled { get { return _IsOTPEnabled; } set { SetProperty(ref _IsOTPEnabled, value); } }

        private RegexHelper regexHelper;
        private IPinStorage _pinStorage;

        private bool _IsBusy;
        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty(ref _IsBusy, value); }
        }

        private string _DisclaimerOTP;
        public string DisclaimerOTP
        {
            get { return _DisclaimerOTP; }
            set { SetProperty(ref _DisclaimerOTP, value); }
        }

        /// <summary>
        /// ctr is the countdown end value (0); flag keeps the timer repeating, and is set false
        /// before leaving the page so the next tick stops it.
        /// </summary>
        int ctr = 0;
        bool flag = true;

        private ISettings _settings;

        /// <summary>
        /// Tick interval in seconds, turned into the TimeSpan passed to Device.StartTimer.
        /// </summary>
        private int _fromSeconds = 1;
        public int FromSeconds
        {
            get { return _fromSeconds; }
            set { SetProperty(ref _fromSeconds, value); }
        }

        /// <summary>
        /// Seconds left before the code expires; OnTickTimer lowers it by one per tick, and resend
        /// and navigation put it back to 180.
        /// </summary>
        private int _initialTime = 60 * 3;
        public int initialTime
        {
            get { return _initialTime; }
            set { SetProperty(ref _initialTime, value); }
        }

        private TimeSpan _timeLeft;
        public TimeSpan timeLeft
        {
            get { return _timeLeft; }
            set { SetProperty(ref _timeLeft, value); }
        }

        private string _WelcomeText;
        public string WelcomeText
        {
            get
            {
                return _WelcomeText;
            }
            set
            {
                SetProperty(ref _WelcomeText, value);
            }
        }
        /// <summary>
        /// The setter raises CanExecuteChanged so the submit button turns on as soon as any text is
        /// typed and off when the field is cleared on expiry.
        /// </summary>
        private string _OneTimePassword;
        public string OneTimePassword
        {
            get { return _OneTimePassword; }
            set
            {
                SetProperty(ref _OneTimePassword, value);
                MaskCommand.RaiseCanExecuteChanged();
                SubmitCommand.RaiseCanExecuteChanged();
            }
        }

        private string _IconText = "\uF1D4";
        public string IconText
        {
            get { return _IconText; }
            set { SetProperty(ref _IconText, value); }
        }

        /// <summary>
        /// Starts masked, matching the initial IconText glyph; Mask keeps the two in step.
        /// </summary>
        private bool _IsMasked = true;
        public bool IsMasked
        {
            get
            {
                return _IsMasked;
            }
            set
            {
                SetProperty(ref _IsMasked, value);
            }
        }

        /// <summary>
        /// Doubles as mode state: CanSubmit and Submit test whether it contains LANGUAGE_LABEL_006,
        /// so changing its format changes how submit behaves.
        /// </summary>
        private string _SubmitCommandName;
        public string SubmitCommandName
        {
            get { return _SubmitCommandName; }
            set
            {
                SetProperty(ref _SubmitCommandName, value);
                SubmitCommand.RaiseCanExecuteChanged();
            }
        }

        private DelegateCommand _MaskCommand;
        public DelegateCommand MaskCommand => _MaskCommand ?? (_MaskCommand = new DelegateCommand(Mask));

        /// <summary>
        /// Toggles masking and swaps the icon glyph in the same step, so the icon always matches
        /// the current state.
        /// </summary>
        void Mask()
        {
            if (IsMasked)
            {
                IconText = "\uF1D5";
                IsMasked = false;
            }
            else
            {
                IconText = "\uF1D4";
                IsMasked = true;
            }
        }

        private DelegateCommand _SubmitCommand;
        public DelegateCommand SubmitCommand => _SubmitCommand ?? (_SubmitCommand = new DelegateCommand(Submit, CanSubmit));

        /// <summary>
        /// In resend mode it also disables OTP entry, as a side effect of being asked, and always
        /// allows submit. Otherwise submit needs a typed code or an expired countdown.
        /// </summary>
        private bool CanSubmit()
        {
            if (SubmitCommandName.Contains(LANGUAGE_LABEL_006 ?? ""))
            {
                IsOTPEnabled = false;
                return true;
            }
            else
            {
                // Example: with 42 seconds left and an empty field it returns false; once
                // initialTime reaches ctr (0) it returns true even with no code.
                if (!string.IsNullOrEmpty(OneTimePassword) || initialTime == ctr)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Async void, because it is a command handler, so exceptions from the managers or
        /// navigation aren't returned to a caller. The resend branch has no try/finally.
        /// </summary>
        async void Submit()
        {
            if (SubmitCommandName.Contains(LANGUAGE_LABEL_006 ?? ""))
            {
                Analytics.TrackEvent("Send New OTP");

                // The countdown is reset before the timer starts, and the label is rewritten right
                // after, so it no longer holds LANGUAGE_LABEL_006 and the next submit validates
                // instead of resending.
                initialTime = 60 * 3;
                startTimer();
                SubmitCommandName = string.Format("{0} ({1})", LANGUAGE_LABEL_004, initialTime);
                var accountType = IsApplicant ? "Applicant" : "Seafarer";
                var OTPResult = await _userForgotPinManager.SendOTP(seafarerID, MobileNumber, accountType);

                // Status 0 re-enables code entry; 1, 2 and 5 are left without feedback; 100 ends
                // the session and leaves the page. Any other code changes nothing.
                if (OTPResult.StatusCode == 0)
                    IsOTPEnabled = true;
                else if (OTPResult.StatusCode == 1 || OTPResult.StatusCode == 2 || OTPResult.StatusCode == 5)
                { }
                else if (OTPResult.StatusCode == 100)
                {
                    // Status 100 shows an alert, then sends the user back with the identity fields
                    // so the next page can prefill them.
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));

                    var navigationParams = new NavigationParameters();
                    navigationParams.Add("IsFromOTP", true);
                    navigationParams.Add("SeafarerID", seafarerID);
                    navigationParams.Add("RecoverAccount", IsFromRecoverAccount);
                    navigationParams.Add("UserName", UserName);
                    navigationParams.Add("FirstName", FirstName);
                    navigationParams.Add("LastName", LastName);
                    navigationParams.Add("CountryCode", countryCode);
                    navigationParams.Add("EmailAddress", EmailAddress);
                    navigationParams.Add("MobileNumber", MobileNumber);
                    initialTime = 60 * 3;
                    // Stops the running timer on its next tick before the page is left.
                    flag = false;
                    navigationParams.Add("FirstLoad", false);
                    // With no stored user ID the user goes to Login, with the splash animation
                    // off; otherwise to RememberedUser with no parameters.
                    if (string.IsNullOrEmpty(_pinStorage.RetrieveUserID()))
                    {
                        App.LoadSplashAnimation = false;
                        await _navigationService.NavigateAsync("Login", navigationParams);
                    }
                    else
                        await _navigationService.NavigateAsync("/RememberedUser");
                    IsBusy = false;
                }
            }
            else
            {
                // Validation path: IsBusy covers the whole request, and the finally block clears
                // it on every exit, including the early returns and exceptions.
                Analytics.TrackEvent("Else validate OTP");
                try
                {
                    IsBusy = true;
                    var accountType = IsApplicant ? "Applicant" : "Seafarer";
                    // The typed code is checked against the same seafarerID and account type the
                    // code was sent for.
                    var result = await _userForgotPinManager.IsValidOTP(seafarerID, OneTimePassword, accountType);

                    if (result.StatusCode == 0)
                    {
                        var userAuthResult = await _userAuthenticationManager.RetrieveUserLogin(seafarerID, IsApplicant);

                        // A valid code can still end here if the login lookup reports status 100;
                        // the user stays on the page after the alert.
                        if (userAuthResult.StatusCode == 100)
                        {
                            await _pageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_011"), OK);
                            IsBusy = false;
                            return;
                        }


                        var navrParams = new NavigationParameters();

                        // Resets the countdown and stops the timer before either navigation below.
                        initialTime = 60 * 3; 
                        flag = false;
                        navrParams.Add("UserName", userAuthResult.Username);
                        navrParams.Add("IsFromOTP", true);
                        navrParams.Add("FirstName", userAuthResult.FirstName);
                        navrParams.Add("LastName", userAuthResult.LastName);
                        navrParams.Add("SeafarerID", seafarerID);
                        navrParams.Add("CountryCode", userAuthResult.CountryCode);
                        // The birthdate is passed on only when the lookup returned one; it is also
                        // kept in BirthDate.
                        if (userAuthResult.Birthdate != null)
                        {
                            BirthDate = userAuthResult.Birthdate;
                            navrParams.Add("UserBirthdate", BirthDate);
                        }

                        if (IsApplicant)
                            navrParams.Add("ApplicantIsRegistered", IsApplicant);

                        // The validation result's Guid is stored as the access token only when no
                        // user ID is stored yet.
                        if (string.IsNullOrEmpty(_pinStorage.RetrieveUserID()))
                            _settings.SetValue("AccessToken", result.Guid);

                        // True goes to RecoverPassword. False, like a value never supplied, goes on
                        // to the PIN page below.
                        if (IsFromRecoverAccount.HasValue)
                        {
                            if (IsFromRecoverAccount.Value)
                            {
                                navrParams.Add("EmailAddress", userAuthResult.Email);
                                navrParams.Add("RecoverAccount", IsFromRecoverAccount);
                                navrParams.Add("MobileNumber", MobileNumber);
                                await _navigationService.NavigateAsync("/RecoverPassword", navrParams);
                                return;
                            }
                        }
                        // Reached when IsFromRecoverAccount is false or was never supplied.
                        await _navigationService.NavigateAsync("/UserPin", navrParams);
                        return;
                    }
                    else if (result.StatusCode == 1)
                    {
                        // Status 1 and status 9 both show the same invalid-code message.
                        await _pageDialogService.DisplayAlertAsync(string.Empty, OTP_INPUT_ERROR_001, OK);
                    }
                    else if (result.StatusCode == 2 || result.StatusCode == 5)
                    { }
                    else if (result.StatusCode == 8)
                    {
                        // The null fallback keeps the alert call from getting a null message.
                        await _pageDialogService.DisplayAlertAsync(string.Empty, MESSAGE_ERROR_009 ?? "", OK);
                    }
                    else if (result.StatusCode == 9)
                    {
                        await _pageDialogService.DisplayAlertAsync(string.Empty, OTP_INPUT_ERROR_001, OK);
                    }
                    else if (result.StatusCode == 100)
                    {
                        // Same exit as status 100 in the resend branch, but navigating to an
                        // absolute "/Login" path.
                        await _pageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_011"), _messageHelper.GetMessage("MESSAGE_INFO_001"));
                        var navrParams = new NavigationParameters();
                        navrParams.Add("UserName", UserName);
                        navrParams.Add("IsFromOTP", true);
                        navrParams.Add("FirstName", FirstName);
                        navrParams.Add("LastName", LastName);
                        navrParams.Add("SeafarerID", seafarerID);
                        navrParams.Add("CountryCode", countryCode);
                        navrParams.Add("EmailAddress", EmailAddress);
                        navrParams.Add("RecoverAccount", IsFromRecoverAccount);
                        navrParams.Add("MobileNumber", MobileNumber);
                        initialTime = 60 * 3;
                        flag = false;
                        navrParams.Add("FirstLoad", false);
                        if (string.IsNullOrEmpty(_pinStorage.RetrieveUserID()))
                        {
                            App.LoadSplashAnimation = false;
                            await _navigationService.NavigateAsync("/Login", navrParams);
                        }
                        else
                            await _navigationService.NavigateAsync("/RememberedUser");
                        IsBusy = false;
                    }
                }
                finally
                {
                    // Runs after the early returns too, so the busy indicator never stays on.
                    IsBusy = false;
                }

            }
        }

        private DelegateCommand _CancelCommand;
        public DelegateCommand CancelCommand =>
            _CancelCommand ?? (_CancelCommand = new DelegateCommand(Cancel));

        /// <summary>
        /// Stops the timer and resets the countdown, then returns to the user-type options, or to
        /// RememberedUser when a user ID is stored.
        /// </summary>
        async void Cancel()
        {
            initialTime = 60 * 3;
            flag = false;
            var navigationParams = new NavigationParameters();
            navigationParams.Add("FirstLoad", false);
            if (string.IsNullOrEmpty(_pinStorage.RetrieveUserID()))
            {
                App.LoadSplashAnimation = false;
                await _navigationService.NavigateAsync("/LoginUserTypeOptions", navigationParams, null, true);
            }
            else
                await _navigationService.NavigateAsync("/RememberedUser");
        }

        /// <summary>
        /// The timer starts here, before OnNavigatedTo supplies the phone number and user fields.
        /// </summary>
        public OneTimePasswordViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IUserForgotPinManager userForgotPinManager,
            ISettings settings,
            IMessageHelper messageHelper,
            IPinStorage pinStorage,
            IUserAuthenticationManager userAuthenticationManager
        )
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _userForgotPinManager = userForgotPinManager;
            _messageHelper = messageHelper;
            _pinStorage = pinStorage;
            _settings = settings;
            _userAuthenticationManager = userAuthenticationManager;
            regexHelper = new RegexHelper();
            // Messages must load first, because InitializeButtonWithTimer formats the label from
            // LANGUAGE_LABEL_004.
            InitializeMessages();
            InitializeButtonWithTimer();
            Analytics.TrackEvent("One Time Password Page has been accessed");
        }
        /// <summary>
        /// Each key is read once; a missing message is used as whatever the helper returns.
        /// </summary>
        private void InitializeMessages()
        {
            OK = _messageHelper.GetMessage("MESSAGE_INFO_001");
            ERROR = _messageHelper.GetMessage("MESSAGE_INFO_002");
            OTP_INPUT_ERROR_001 = _messageHelper.GetMessage("OTP_INPUT_ERROR_001");
            OTP_INPUT_ERROR_002 = _messageHelper.GetMessage("OTP_INPUT_ERROR_002");
            OTP_DISCLAIMER_001 = _messageHelper.GetMessage("OTP_DISCLAIMER_001");
            OTP_DISCLAIMER_001_CONT = _messageHelper.GetMessage("OTP_DISCLAIMER_001_CONT");
            LANGUAGE_LABEL_004 = _messageHelper.GetMessage("LANGUAGE_LABEL_004");
            LANGUAGE_LABEL_006 = _messageHelper.GetMessage("LANGUAGE_LABEL_006");
            MESSAGE_ERROR_009 = _messageHelper.GetMessage("MESSAGE_ERROR_009");
            LANGUAGE_LABEL_001 = _messageHelper.GetMessage("LANGUAGE_LABEL_001");
            newWelcomeText = _messageHelper.GetMessage("ACTIVATION_INFO_LABEL_001");
        }
        /// <summary>
        /// Starts the countdown and shows its first label, e.g. "&lt;LANGUAGE_LABEL_004&gt; (180)".
        /// </summary>
        private void InitializeButtonWithTimer()
        {
            startTimer();
            SubmitCommandName = string.Format("{0} ({1})", LANGUAGE_LABEL_004, initialTime);
        }

        /// <summary>
        /// Each call starts a new platform timer at the FromSeconds interval; earlier timers stop
        /// only by returning false.
        /// </summary>
        public void startTimer()
        {
            timeLeft = TimeSpan.FromSeconds(FromSeconds);
            Device.StartTimer(timeLeft, OnTickTimer);
        }

        /// <summary>
        /// The platform timer calls this every second. Returning true keeps the timer, and
        /// returning false ends it.
        /// </summary>
        bool OnTickTimer()
        {
            try
            {
                // The counter and label change on the UI thread because they are bound properties.
                Device.BeginInvokeOnMainThread(() =>
                {
                    initialTime -= 1; // subtract the interval
                    // Example: from 180, the first tick gives 179 and the label "(179)"; at 0 the
                    // code field is cleared, the label changes to the resend text, and the expiry
                    // alert is shown.
                    if (initialTime > ctr)
                    {
                        SubmitCommandName = string.Format("{0} ({1})", LANGUAGE_LABEL_004, initialTime);
                    }
                    else if (initialTime == ctr)
                    {
                        OneTimePassword = string.Empty;
                        SubmitCommandName = string.Format("{0}", LANGUAGE_LABEL_006);
                        ShowError();
                    }
                });
                // The timer ends once the countdown is at or below ctr, or once flag was cleared
                // by leaving the page.
                if (initialTime <= ctr)
                    return false;
                if (flag)
                    return true;
                return false;
            }
            catch (Exception e)
            {
                // Any exception stops the timer without being reported.
                e.ToString();
                return false;
            }
        }

        /// <summary>
        /// Async void so the timer callback can show the expiry alert without waiting for it.
        /// </summary>
        async void ShowError()
        {
            await _pageDialogService.DisplayAlertAsync(string.Empty, OTP_INPUT_ERROR_002, OK);
            return;
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Reads only the keys that are present, so values from an earlier visit stay when a key is
        /// missing. A key that holds the wrong type throws on the cast.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            try
            {
                IsBusy = true;
                // Reset first, so an absent "ApplicantIsRegistered" key means a seafarer account.
                IsApplicant = false;
                if (parameters.ContainsKey("MobileNumber"))
                {
                    // The disclaimer shows the number as masked by RegexHelper, placed between the
                    // two disclaimer texts.
                    MobileNumber = (string)parameters["MobileNumber"];
                    var mobileMask = regexHelper.PhoneNumberMask(MobileNumber);
                    DisclaimerOTP = OTP_DISCLAIMER_001 + " " + mobileMask + OTP_DISCLAIMER_001_CONT;
                }
                if (parameters.ContainsKey("UserName"))
                {
                    UserName = (string)parameters["UserName"];
                }
                if (parameters.ContainsKey("SeafarerID"))
                {
                    seafarerID = (string)parameters["SeafarerID"];
                }
                if (parameters.ContainsKey("FirstName"))
                {
                    FirstName = (string)parameters["FirstName"];
                }
                if (parameters.ContainsKey("LastName"))
                {
                    LastName = (string)parameters["LastName"];
                }
                if (parameters.ContainsKey("CountryCode"))
                {
                    countryCode = (string)parameters["CountryCode"];
                }
                if (parameters.ContainsKey("EmailAddress"))
                {
                    EmailAddress = (string)parameters["EmailAddress"];
                }
                if (parameters.ContainsKey("ApplicantIsRegistered"))
                {
                    IsApplicant = (bool)parameters["ApplicantIsRegistered"];
                }
                if (parameters.ContainsKey("IsLinked"))
                {
                    HasLinkedAccount = (bool)parameters["IsLinked"];
                }
                if (parameters.ContainsKey("RecoverAccount"))
                {
                    // Stays null when absent, which Submit treats like false and routes to the PIN
                    // page.
                    IsFromRecoverAccount = (bool)parameters["RecoverAccount"];
                }
                // Applicants get a fixed English greeting; everyone else gets the localized
                // activation text.
                WelcomeText = IsApplicant ? "Welcome Applicant!" : newWelcomeText;
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
        }
    }
}
