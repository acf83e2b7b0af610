/*
 * Drives the PIN entry screen, where a user types a PIN twice. The confirmed PIN then becomes
 * either a new applicant account or the next step of a seafarer's activation, PIN reset or account
 * recovery. OnNavigatingTo must run first: it resets the applicant flags and copies the incoming
 * navigation parameters into private fields and bindable properties that the rest of the class
 * reads. The Pin and RePin setters re-evaluate PinSubmitCommand. Its handler, ExecutePinSubmit,
 * checks that the two entries match, runs ValidatePin's rules and then picks a path from
 * IsApplicant, IsActivated and IsFromOTP. Those paths call the applicant, PIN update and profile
 * managers, write to pin storage and settings, and pass the collected fields to the next page,
 * while BackCommand returns them to the previous page.
 */
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Settings;
using MelviRix.Common.Utilities;
using MelviRix.Common.Utilities.DeviceUtilities;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Helpers;
using MelviRix.Helpers.ValueHelpers;
using MelviRix.Managers.Applicant.ApplicantCreation;
using MelviRix.Managers.UserAuthentication;
using MelviRix.Managers.UserForgotPin;
using MelviRix.Managers.UserProfile;
using MelviRix.Models.Applicant.ApplicantCreation;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;
using System;
using System.Threading.Tasks;
using Prism.Services;
using MelviRix.Managers.Notification;

namespace MelviRix.ViewModels.AuthorizationViewModels
{
    /// <summary>
    /// The constructor only stores services. Every value the screen works with arrives later
    /// through the navigation parameters read in OnNavigatingTo.
    /// </summary>
    public class UserPinViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Services handed in through the constructor; each is assigned there once and not replaced
        /// afterwards.
        /// </summary>
        INavigationService _navigationService;
        IUserProfileManager _userProfileManager;
        IPageDialogService _dialogService;
        IPinStorage _pinStorage;
        IMessageHelper _messageHelper;
        IUserAuthenticationManager _authenticationManager;
        IDeviceInformation _deviceInformation;
        IUserForgotPinManager _userForgotPinManager;
        ISettings _settings;
        IValueHelper _valueHelper;
        IApplicantCreationManager _applicantCreationManager;

        /// <summary>
        /// Created in the constructor and read only by CanExecutePinSubmit, to check that both
        /// entries have PIN form.
        /// </summary>
        RegexHelper regexHelper;

        /// <summary>
        /// Length that the Pin and RePin setters compare against; the cut itself uses a literal 6,
        /// so both must change together if the PIN length changes.
        /// </summary>
        int StandardLengthPin = 6;

        /// <summary>
        /// Applicant birth date, filled from the "ApplicanBirthDate" parameter. ValidatePin and the
        /// applicant save read its Value, so it must be set on the applicant path.
        /// </summary>
        DateTime? ApplicantBirthDate;
        /// <summary>
        /// Identity and contact data forwarded to the next or previous page. All start empty, so
        /// string calls such as seafarerID.Equals never meet null. FirstName, LastName and
        /// MiddleName are filled on both paths; the rest only on the existing-user path.
        /// </summary>
        string UserName = string.Empty;
        string FirstName = string.Empty;
        string LastName = string.Empty;
        string userEmail = string.Empty;
        string userMobileNumber = string.Empty;
        string seafarerID = string.Empty;
        string CountryCode = string.Empty;
        string MiddleName = string.Empty;
        /// <summary>
        /// Message texts loaded by InitializeMessages. ExecutePinSubmit declares its own local OK,
        /// which hides this field inside that method.
        /// </summary>
        string OK, ERROR;
        string _txtSubmitButton;

        #region -- Public properties -- 

        /// <summary>
        /// Caption of the submit button: "Next" for new applicants, otherwise the
        /// USER_INPUT_LABEL_004 message.
        /// </summary>
        public string txtSubmitButton { get { return _txtSubmitButton; } set { SetProperty(ref _txtSubmitButton, value); } }

        /// <summary>
        /// Sent as CertificateDocumentId when an applicant is saved.
        /// </summary>
        public int HighestCertificateId { get; set; }

        bool? _IsApplicantRegistered;
        /// <summary>
        /// True when an already registered applicant arrives with the "ApplicantIsRegistered"
        /// parameter. OnNavigatingTo sets it to false before reading parameters, so later reads of
        /// .Value do not meet null.
        /// </summary>
        public bool? IsApplicantRegistered
        {
            get { return _IsApplicantRegistered; }
            set { SetProperty(ref _IsApplicantRegistered, value); }
        }
        bool? _IsApplicant;
        /// <summary>
        /// True when a new applicant is being created ("IsNewApplicant" parameter). It selects the
        /// applicant branch in OnNavigatingTo, ValidatePin, ExecutePinSubmit and
        /// BackToPreviousPage.
        /// </summary>
        public bool? IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
        }

        CountryEntity _ApplicantNationality;
        /// <summary>
        /// Chosen nationality: its CountryId goes into the applicant entity, and the whole object
        /// goes into ApplicantCreationModel.
        /// </summary>
        public CountryEntity ApplicantNationality
        {
            get { return _ApplicantNationality; }
            set { SetProperty(ref _ApplicantNationality, value); }
        }

        string _MobileNumber;
        /// <summary>
        /// MobileNumber, MobileNumberCountryId, UsernameEmail, Password, Sex and MaritalStatusId
        /// are applicant form values that are passed unchanged into the ApplicantCreationEntity.
        /// </summary>
        public string MobileNumber
        {
            get { return _MobileNumber; }
            set { SetProperty(ref _MobileNumber, value); }
        }

        int? _MobileNumberCountryId;
        public int? MobileNumberCountryId
        {
            get { return _MobileNumberCountryId; }
            set { SetProperty(ref _MobileNumberCountryId, value); }
        }

        string _UsernameEmail;
        public string UsernameEmail
        {
            get { return _UsernameEmail; }
            set { SetProperty(ref _UsernameEmail, value); }
        }

        string _Password;
        public string Password
        {
            get { return _Password; }
            set { SetProperty(ref _Password, value); }
        }

        string _Sex;
        public string Sex
        {
            get { return _Sex; }
            set { SetProperty(ref _Sex, value); }
        }

        int? _MaritalStatusId;
        public int? MaritalStatusId
        {
            get { return _MaritalStatusId; }
            set { SetProperty(ref _MaritalStatusId, value); }
        }

        int? _CountryId;
        /// <summary>
        /// Existing user's country id, forwarded as "UserCountryId" only when it is not null.
        /// </summary>
        public int? CountryId
        {
            get { return _CountryId; }
            set { SetProperty(ref _CountryId, value); }
        }

        DateTime? _BirthDate;
        /// <summary>
        /// Existing user's birth date, compared with the PIN in ValidatePin unless a new
        /// applicant's date replaces it.
        /// </summary>
        public DateTime? BirthDate
        {
            get { return _BirthDate; }
            set { SetProperty(ref _BirthDate, value); }
        }

        bool? _IsFromRecoverAccount;
        /// <summary>
        /// Set from the "RecoverAccount" parameter. It forces the back button visible, is returned
        /// by BackToPreviousPage and sends OTPNavigation to UpdateAccount.
        /// </summary>
        public bool? IsFromRecoverAccount
        {
            get { return _IsFromRecoverAccount; }
            set { SetProperty(ref _IsFromRecoverAccount, value); }
        }

        private string _WelcomeText;

        /// <summary>
        /// Greeting shown on the page, chosen in OnNavigatingTo from the applicant flags.
        /// </summary>
        public string WelcomeText
        {
            get { return _WelcomeText; }
            set { SetProperty(ref _WelcomeText, value); }
        }
        private bool _isActivated = true;

        /// <summary>
        /// Defaults to true, so a caller that omits "IsActivated" is treated as activated. Together
        /// with IsFromOTP it picks one of the submit branches.
        /// </summary>
        public bool IsActivated
        {
            get { return _isActivated; }
            set { SetProperty(ref _isActivated, value); }
        }

        private bool _backVisibility;

        /// <summary>
        /// Whether the back button is shown; set in OnNavigatingTo.
        /// </summary>
        public bool BackVisibility
        {
            get { return _backVisibility; }
            set { SetProperty(ref _backVisibility, value); }

        }
     
        bool _IsFromOTP;
        /// <summary>
        /// True when the screen is reached for a PIN reset. Submit then updates the PIN on the
        /// server instead of opening UpdateAccount directly.
        /// </summary>
        public bool IsFromOTP
        {
            get { return _IsFromOTP; }
            set { SetProperty(ref _IsFromOTP, value); }
        }

        string _Username;

        public string Username
        {
            get { return _Username; }
            set
            {
                SetProperty(ref _Username, value);
            }
        }

        /// <summary>
        /// Icon texts for the two show/hide buttons. Each alternates between two glyph values as
        /// its IsPassPin flag toggles, and both flags start true.
        /// </summary>
        private string _iconText1 = "\uF1D4";
        private string _iconText2 = "\uF1D4";
        private bool _IsPassPin1 = true;
        private bool _IsPassPin2 = true;

        public string IconText1
        {
            get { return _iconText1; }
            set
            {
                SetProperty(ref _iconText1, value);
            }
        }

        public string IconText2
        {
            get { return _iconText2; }
            set
            {
                SetProperty(ref _iconText2, value);
                MaskCommand_Pin2Command.RaiseCanExecuteChanged();
            }
        }
        string _RePin;
        /// <summary>
        /// Confirmation entry; it is trimmed the same way as Pin.
        /// </summary>
        public string RePin
        {
            get { return _RePin; }
            set
            {
                // When the new text differs from a non-empty stored one, it is simply stored.
                // Otherwise (first entry into an empty field, or an unchanged text), it is stored
                // and then cut to its first six characters if longer: for example, "1234567" typed
                // into an empty field keeps "123456".
                if (_RePin != value && !string.IsNullOrEmpty(_RePin))
                {
                    SetProperty(ref _RePin, value);
                }
                else
                {
                    SetProperty(ref _RePin, value);
                    if(_RePin.Length > StandardLengthPin)
                    {
                        _RePin = _RePin.Substring(0, 6);
                    }
                }
                // Every assignment, including clearing, re-evaluates CanExecutePinSubmit, so the
                // submit button follows the text.
                PinSubmitCommand.RaiseCanExecuteChanged();
            }
        }

        string _Pin;
        public string Pin
        {
            get { return _Pin; }
            set
            {
                // Same branching as RePin. The else path reads Length, so it needs a non-null
                // value; the shown code assigns only typed text or string.Empty.
                if (_Pin != value && !string.IsNullOrEmpty(_Pin))
                {
                    SetProperty(ref _Pin, value);
                }
                else
                {
                    SetProperty(ref _Pin, value);
                    if(_Pin.Length > StandardLengthPin)
                    {
                        _Pin = _Pin.Substring(0, 6);
                    }
                }
                // Keeps the submit button's enabled state in step with the first entry.
                PinSubmitCommand.RaiseCanExecuteChanged();
            }
        }

        async void ShowErrorPin()
        {
            await _dialogService.DisplayAlertAsync(string.Empty, "Please provide a valid PIN.", OK);
        }

        public bool IsPassPin1
        {
            get { return _IsPassPin1; }
            set { SetProperty(ref _IsPassPin1, value); MaskCommand_Pin1Command.RaiseCanExecuteChanged(); }
        }

        public bool IsPassPin2 
        {
            get { return _IsPassPin2; }
            set
            {
                SetProperty(ref _IsPassPin2, value);
                MaskCommand_Pin2Command.RaiseCanExecuteChanged();
            }
        }


        DelegateCommand _MaskCommand_Pin1Command;
        /// <summary>
        /// Commands are created lazily on first access and then reused, so RaiseCanExecuteChanged
        /// calls from the setters reach the same instance the view is bound to.
        /// </summary>
        public DelegateCommand MaskCommand_Pin1Command =>
            _MaskCommand_Pin1Command ?? (_MaskCommand_Pin1Command = new DelegateCommand(MaskCommand_Pin1));

        DelegateCommand _MaskCommand_Pin2Command;
        public DelegateCommand MaskCommand_Pin2Command =>
            _MaskCommand_Pin2Command ?? (_MaskCommand_Pin2Command = new DelegateCommand(MaskCommand_Pin2));

        DelegateCommand _PinSubmitCommand;
        /// <summary>
        /// Enabled only when CanExecutePinSubmit accepts both entries. Whether the two match is
        /// checked later, inside ExecutePinSubmit.
        /// </summary>
        public DelegateCommand PinSubmitCommand =>
            _PinSubmitCommand ?? (_PinSubmitCommand = new DelegateCommand(ExecutePinSubmit, CanExecutePinSubmit));

        DelegateCommand _backCommand;
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(BackToPreviousPage));
        #endregion

        #region -- Constructor --
        /// <summary>
        /// Only stores services and records an analytics event. No navigation data exists yet, so
        /// all fields keep their defaults until OnNavigatingTo runs.
        /// </summary>
        public UserPinViewModel(INavigationService navigationService,
                              IPageDialogService dialogService,
                              IPinStorage pinStorage,
                              IMessageHelper messageHelper,
                              IUserAuthenticationManager authenticationManager,
                              IDeviceInformation deviceInformation,
                              IUserForgotPinManager userForgotPinManager,
                              ISettings settings,
                              IUserProfileManager userProfileManager,
                              IValueHelper valueHelper,
                              IApplicantCreationManager applicantCreationManager)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            _pinStorage = pinStorage;
            _authenticationManager = authenticationManager;
            _deviceInformation = deviceInformation;
            _messageHelper = messageHelper;
            _userForgotPinManager = userForgotPinManager;
            _settings = settings;
            _userProfileManager = userProfileManager;
            _valueHelper = valueHelper;
            _applicantCreationManager = applicantCreationManager;

            regexHelper = new RegexHelper();

            Analytics.TrackEvent("User PIN input Page has been accessed");
        }
        #endregion
        /// <summary>
        /// Fetches the two shared message texts by key into the OK and ERROR fields.
        /// </summary>
        void InitializeMessages()
        {
            OK = _messageHelper.GetMessage("MESSAGE_INFO_001");
            ERROR = _messageHelper.GetMessage("MESSAGE_INFO_002");
        }

        #region -- Button events --
        /// <summary>
        /// Returns to the previous page with what that page needs to redisplay itself. It reads
        /// IsApplicant.Value and IsApplicantRegistered.Value, which relies on OnNavigatingTo having
        /// set both to non-null.
        /// </summary>
        private void BackToPreviousPage()
        {
            if (IsApplicant.Value || (IsApplicantRegistered.Value))
            {
                // A registered applicant takes precedence over a new one. Either way, only that
                // one flag is sent back, under the key "IsApplicant".
                if (IsApplicantRegistered.Value)
                {
                    var parameters = new NavigationParameters();
                    parameters.Add("IsApplicant", IsApplicantRegistered);
                    _navigationService.GoBackAsync(parameters);
                }
                else
                {
                    var parameters = new NavigationParameters();
                    parameters.Add("IsApplicant", IsApplicant);
                    _navigationService.GoBackAsync(parameters);
                }
            }
            else
            {
                // Existing-user path: sends back identity, contact and activation data.
                var parameters = new NavigationParameters();
                parameters.Add("SeafarerID", seafarerID);
                parameters.Add("UserName", UserName);
                parameters.Add("FirstName", FirstName);
                parameters.Add("LastName", LastName);
                parameters.Add("IsActivated", IsActivated);
                // IsFromOTP and RecoverAccount are added only when true, so the previous page
                // finds no key for them otherwise.
                if (IsFromOTP)
                {
                    parameters.Add("IsFromOTP", IsFromOTP);
                }
               
                if ((IsFromRecoverAccount != null) && (IsFromRecoverAccount == true))
                {
                    parameters.Add("RecoverAccount", IsFromRecoverAccount);                   
                }

                parameters.Add("FirstName", FirstName);
                parameters.Add("LastName", LastName);
                parameters.Add("SeafarerID", seafarerID);
                parameters.Add("CountryCode", CountryCode);
                parameters.Add("UserBirthdate", BirthDate);
                parameters.Add("EmailAddress", userEmail);
                parameters.Add("MobileNumber", userMobileNumber);
                _navigationService.GoBackAsync(parameters);

            }
        }

        #region --  Eye button events --
        /// <summary>
        /// Flips IsPassPin1 and swaps IconText1 to the other of its two values, so repeated taps
        /// alternate between the two states.
        /// </summary>
        private void MaskCommand_Pin1()
        {
            if (IsPassPin1)
            {
                IconText1 = "\uF1D5";
                IsPassPin1 = false;
            }
            else
            {
                IconText1 = "\uF1D4";
                IsPassPin1 = true;
            }
        }

        /// <summary>
        /// Same toggle for the second entry, using IsPassPin2 and IconText2.
        /// </summary>
        private void MaskCommand_Pin2()
        {
            if (IsPassPin2)
            {
                IconText2 = "\uF1D5";
                IsPassPin2 = false;
            }
            else
            {
                IconText2 = "\uF1D4";
                IsPassPin2 = true;
            }
        }
        #endregion
        #endregion
        
        /// <summary>
        /// Validate user pin
        /// </summary>
        private async Task<bool> ValidatePin()
        {
            // Returns true only when the PIN passes every rule. On the first failing rule it shows
            // the requirements text and returns false. Any exception also returns false, with no
            // dialog, and ExecutePinSubmit treats it like a failed rule by clearing both entries.
            try
            {
                DateTime? UserBirthdate = this.BirthDate;
                // Override user birthdate if it is an applicant creation
                if ((this.IsApplicant != null) && (this.IsApplicant == true))
                {
                    // For a new applicant, the applicant birth date replaces BirthDate.
                    // ApplicantBirthDate.Value throws when that date was never passed in, which
                    // lands in the catch below.
                    UserBirthdate = this.IsApplicant == true ? this.ApplicantBirthDate.Value : this.BirthDate;
                }

                // Applicants get the same requirements list without the line about the ecrew
                // number. For them, seafarerID is only filled on the non-applicant path, so the
                // seafarer ID rule below cannot match.
                string strPinReqs = string.Empty;
                if ((this.IsApplicant == true) || (this.IsApplicantRegistered == true))
                {
                    strPinReqs = "Your entered PIN doesn't meet the minimum standard." +
                    "\n\n• should not be a consecutive 6-digit (ie. 123456)" +
                    "\n• should not be repetitive (ie. 111111)" +
                    "\n• should not be the same as your birthdate (e.g. ddmmyy or mmddyy format)";
                }
                else
                {
                    strPinReqs = "Your entered PIN doesn't meet the minimum standard." +
                    "\n\n• should not be a consecutive 6-digit (ie. 123456)" +
                    "\n• should not be repetitive (ie. 111111)" +
                    "\n• should not be the same as your birthdate (e.g. ddmmyy or mmddyy format)" +
                    "\n• should not be the same as your ecrew number";
                }

                // Rules run in this order: consecutive digits, repeated digits, equal to the
                // seafarer ID, matching the birth date. Each failure shows the same text, which
                // gives 123456 and 111111 as examples of the first two.
                if (_valueHelper.IsNumberConsecutive(this.Pin))
                {
                    await _dialogService.DisplayAlertAsync(string.Empty, strPinReqs, "OK");
                    return false;
                }

                if (_valueHelper.IsNumberConsecutiveSame(this.Pin))
                {
                    await _dialogService.DisplayAlertAsync(string.Empty, strPinReqs, "OK");
                    return false;
                }

                // Exact string comparison: a seafarer ID of "004521" rejects only the PIN
                // "004521".
                if (this.seafarerID.Equals(this.Pin))
                {
                    await _dialogService.DisplayAlertAsync(string.Empty, strPinReqs, "OK");
                    return false;
                }

                // Skipped when no birth date is known.
                if ((UserBirthdate != null) && (_valueHelper.IsPinNumberUserBirthDate(this.Pin, UserBirthdate)))
                {
                    await _dialogService.DisplayAlertAsync(string.Empty, strPinReqs, "OK");
                    return false;
                }

                return true;
            }
            catch (Exception err)
            {

            }
            return false;
        }


        #region -- Button Command --
        /// <summary>
        /// Handler for PinSubmitCommand. Because it is async void, callers cannot await it, and the
        /// outer catch keeps exceptions from reaching the UI thread.
        /// </summary>
        async void ExecutePinSubmit()
        {
            try
            {
                // This local OK hides the field of the same name, so every OK below uses this
                // freshly loaded text.
                string OK = _messageHelper.GetMessage("MESSAGE_INFO_001");
                string Error = _messageHelper.GetMessage("MESSAGE_INFO_002");
                // Pin is non-null here because CanExecutePinSubmit rejects empty entries. A
                // mismatch clears both entries and shows a message.
                if (Pin.Equals(RePin))
                {

                    // Any rule failure has already shown its alert by the time this returns.
                    var pinValidation = await ValidatePin();
                    if (pinValidation)
                    {
                        try
                        {
                            // IsBusy stays true for the whole save or update and is reset in the
                            // finally block, even on failure.
                            IsBusy = true;
                            if (IsApplicant == true)
                            {
                                // Builds the applicant record from the values received in
                                // OnNavigatingTo. ApplicantNationality must be set, since its
                                // CountryId is read here.
                                var applicantCreationentity = new Entities.Applicant.ApplicantCreation.ApplicantCreationEntity()
                                {
                                    FirstName = this.FirstName,
                                    LastName = this.LastName,
                                    MiddleName = this.MiddleName,
                                    CountryId = this.ApplicantNationality.CountryId,
                                    BirthDate = this.ApplicantBirthDate,
                                    MobilePhone = this.MobileNumber,
                                    MobilePhoneCountryId = this.MobileNumberCountryId,
                                    Email = this.UsernameEmail,
                                    Password = this.Password,
                                    Sex = this.Sex,
                                    MaritalStatusId = this.MaritalStatusId,
                                    CertificateDocumentId = this.HighestCertificateId,
                                };

                                var applicantCreationResult = await this._applicantCreationManager.SaveApplicant(applicantCreationentity);
                                // On success, the next page receives an ApplicantCreationModel
                                // carrying the ApplicantID the server returned. The birth date is
                                // formatted month/day/year: for example, 3 February 1990 gives
                                // 02/03/1990 where the culture's date separator is a slash.
                                if (applicantCreationResult.StatusCode == (int)APIStatusCode.Successful)
                                {
                                    var applicantCreationParams = new NavigationParameters();
                               
                                    var appParams = new ApplicantCreationModel
                                    {
                                        ApplicantFirstName = this.FirstName,
                                        ApplicantLastName = this.LastName,
                                        ApplicantMiddleName = this.MiddleName,
                                        ApplicantNationality = this.ApplicantNationality,
                                        ApplicantBirthDate = this.ApplicantBirthDate.Value.ToString("MM/dd/yyyy"),
                                        ApplicantUsername = this.UsernameEmail,
                                        ApplicantID = applicantCreationResult.ApplicantID
                                    };
                                    applicantCreationParams.Add("ApplicantCreationModel", appParams);

                                    // When no user ID is stored on the device, the applicant and
                                    // PIN are saved locally. The settings then record applicant
                                    // mode, the new ID as SeafarerID and the returned GUID as
                                    // AccessToken before navigating.
                                    if (string.IsNullOrWhiteSpace(this._pinStorage.RetrieveUserID()))
                                    {
                                        if (this._pinStorage.SaveUserApplicant(this.IsApplicant.Value.ToString(), this.UsernameEmail, this.FirstName, this.LastName, this.Pin))
                                        {
                                            this._settings.SetValue("IsApplicant", "true");
                                            this._settings.SetValue("SeafarerID", applicantCreationResult.ApplicantID.ToString());
                                            this._settings.SetValue("AccessToken", applicantCreationResult.GUID);
                                            await _navigationService.NavigateAsync("/ApplicantCreatedInfo", applicantCreationParams, null, false);
                                        }
                                    }
                                    // The "/" prefix makes this an absolute Prism navigation, so
                                    // the created-info page replaces the whole navigation stack.
                                    await _navigationService.NavigateAsync("/ApplicantCreatedInfo", applicantCreationParams, null, false);
                                    applicantCreationParams = null;
                                }
                                else 
                                if(applicantCreationResult.StatusCode == (int)APIStatusCode.Exist)
                                {
                                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), "OK");
                                }
                                else
                                if (applicantCreationResult.StatusCode == (int)APIStatusCode.NumberExist)
                                {
                                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), "OK");
                                }
                                else
                                {
                                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_001"), "OK");
                                }
                            }
                            else
                            {
                                // Clears the applicant marker in settings before any existing-user
                                // path runs.
                                _settings.SetValue("IsApplicant", string.Empty);

                                // Three combinations are handled. Activated without OTP goes to
                                // UpdateAccount with a profile picture; not activated without OTP
                                // goes to UpdateAccount marked not activated; activated with OTP
                                // updates the PIN on the server first. Not activated with OTP
                                // matches none, so the submit ends without navigating.
                                if (IsActivated && !IsFromOTP)
                                {
                                    var parametersForUpdate = new NavigationParameters();
                                    parametersForUpdate.Add("SeafarerID", seafarerID);
                                    parametersForUpdate.Add("UserName", UserName);
                                    parametersForUpdate.Add("FirstName", FirstName);
                                    parametersForUpdate.Add("LastName", LastName);
                                    parametersForUpdate.Add("CountryCode", CountryCode);

                                    if ((IsApplicantRegistered != null) && (IsApplicantRegistered == true))
                                    {
                                        parametersForUpdate.Add("ApplicantIsRegistered", IsApplicantRegistered);
                                    }

                                    // Both arguments are the user name. Awaiting WhenAll on the
                                    // single task means Result below is read from a finished task
                                    // and does not block.
                                    var getProfilePictureURLTask = _userProfileManager.GetSeafarerProfilePic(UserName, UserName, true);
                                    await Task.WhenAll(getProfilePictureURLTask);

                                    var pictureURL = getProfilePictureURLTask.Result;
                                    parametersForUpdate.Add("ProfilePicture", pictureURL.PictureURL);

                                    parametersForUpdate.Add("EmailAddress", userEmail);
                                    parametersForUpdate.Add("MobileNumber", userMobileNumber);
                                    // The new PIN travels to UpdateAccount as "UserPin" rather
                                    // than being stored here.
                                    parametersForUpdate.Add("UserPin", Pin);
                                    if (CountryId != null)
                                    {
                                        parametersForUpdate.Add("UserCountryId", CountryId);
                                    }


                                    await _navigationService.NavigateAsync("UpdateAccount", parametersForUpdate);
                                    parametersForUpdate = null;
                                }
                                else if (!IsActivated && !IsFromOTP)
                                {
                                    var parameters = new NavigationParameters();
                                    parameters.Add("UserName", UserName);
                                    parameters.Add("SeafarerID", this.seafarerID);
                                    parameters.Add("FirstName", FirstName);
                                    parameters.Add("LastName", LastName);
                                    parameters.Add("UserPin", Pin);
                                    parameters.Add("CountryCode", CountryCode);
                                    parameters.Add("EmailAddress", userEmail);
                                    parameters.Add("MobileNumber", userMobileNumber);
                                    // The false flag tells UpdateAccount that this account is not
                                    // yet activated; no profile picture is fetched on this path.
                                    parameters.Add("IsActivated", false);

                                    if ((IsApplicantRegistered != null) && (IsApplicantRegistered == true))
                                    {
                                        parameters.Add("ApplicantIsRegistered", IsApplicantRegistered);
                                    }


                                    if (CountryId != null)
                                    {
                                        parameters.Add("UserCountryId", CountryId);
                                    }
                                    await _navigationService.NavigateAsync("UpdateAccount", parameters);
                                }
                                else if (IsActivated && IsFromOTP == true)
                                {
                                    // Updates the PIN for UserName on the server. Only a
                                    // Successful status leads to local storage and navigation;
                                    // Exist and IllegalAccess show the same failure alert, and
                                    // other codes show nothing.
                                    var responseUserPinUpdate = await _userForgotPinManager.UserPinUpdate(UserName, Pin);
                                    if(responseUserPinUpdate.StatusCode == (int)APIStatusCode.Successful)
                                    {
                                        // Plain seafarers are stored with SaveUser. A registered
                                        // applicant is stored with SaveUserApplicant, with its
                                        // flag passed as the text "True". If the local save
                                        // returns false, the user is told the PIN was not updated,
                                        // although the server call had succeeded.
                                        if(IsApplicantRegistered == false)
                                        {
                                            if (_pinStorage.SaveUser(UserName, FirstName, LastName, Pin))
                                            {
                                                await OTPNavigation();
                                            }
                                            else
                                            {
                                                await _dialogService.DisplayAlertAsync(string.Empty, "PIN was not updated", OK);
                                            }
                                        }
                                        else
                                        {
                                            if (_pinStorage.SaveUserApplicant(IsApplicantRegistered.Value.ToString(), UserName, FirstName, LastName, Pin))
                                            {
                                                await OTPNavigation();
                                            }
                                            else
                                            {
                                                await _dialogService.DisplayAlertAsync(string.Empty, "PIN was not updated", OK);
                                            }
                                        }                                       
                                    }
                                    else if (responseUserPinUpdate.StatusCode == (int)APIStatusCode.Exist)
                                    {
                                        await _dialogService.DisplayAlertAsync(string.Empty, "PIN was not updated", OK);
                                    }
                                    else if (responseUserPinUpdate.StatusCode == (int)APIStatusCode.IllegalAccess)
                                    {
                                        await _dialogService.DisplayAlertAsync(string.Empty, "PIN was not updated", OK);
                                    }
                                  
                                }
                            }

                        }
                        catch (Exception err)
                        {
                            // Exceptions from the save, update or navigation end the handler here
                            // without any alert.
                            err.ToString();
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                    else
                    {
                        // A rule failure has already shown its alert in ValidatePin. Clearing both
                        // entries here also disables submit through the setters.
                        Pin = string.Empty;
                        RePin = string.Empty;
                    }
                  

                }
                else
                {
                    // Clearing before the alert means the fields are already empty while the
                    // message is shown.
                    Pin = string.Empty;
                    RePin = string.Empty;
                    await _dialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("USER_INPUT_LABEL_005"), OK);
                }

            }
            catch(Exception err)
            {
                err.ToString();
            }
        }
        #endregion

        #region -- Overrides --   
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Runs before the page appears and loads all state. Both flags are reset to false first,
        /// so later .Value reads never meet null and values from an earlier visit do not carry
        /// over. Each key is optional, but a present key must hold the exact type it is cast to, or
        /// the cast throws.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            IsApplicantRegistered = false;
            IsApplicant = false;

            if (parameters.ContainsKey("IsNewApplicant"))
            {
                IsApplicant = (bool)parameters["IsNewApplicant"];
            }

            if (parameters.ContainsKey("ApplicantIsRegistered"))
            {
                IsApplicantRegistered = (bool)parameters["ApplicantIsRegistered"];
            }

            // Applicant path: only the Applicant* keys are read. The key "ApplicanBirthDate" is
            // spelled exactly as the sender must write it.
            if(IsApplicant.Value == true)
            {
                this.WelcomeText = "Welcome Applicant!";
                // New applicants can always go back.
                this.BackVisibility = true;
            
                this.txtSubmitButton = "Next";
                if (parameters.ContainsKey("ApplicantFirstName"))
                {
                    this.FirstName = (string)parameters["ApplicantFirstName"];
                }

                if (parameters.ContainsKey("ApplicantLastName"))
                {
                    this.LastName = (string)parameters["ApplicantLastName"];
                }

                if (parameters.ContainsKey("ApplicantMiddleName"))
                {
                    this.MiddleName = (string)parameters["ApplicantMiddleName"];
                }

                if (parameters.ContainsKey("ApplicanBirthDate"))
                {
                    this.ApplicantBirthDate = (DateTime)parameters["ApplicanBirthDate"];
                }

                if (parameters.ContainsKey("ApplicantNationality"))
                {
                    this.ApplicantNationality = (CountryEntity)parameters["ApplicantNationality"];
                }

                if (parameters.ContainsKey("ApplicantMobileNumber"))
                {
                    this.MobileNumber = (string)parameters["ApplicantMobileNumber"];
                }

                if (parameters.ContainsKey("ApplicantMobileNumberCountryId"))
                {
                    this.MobileNumberCountryId = (int)parameters["ApplicantMobileNumberCountryId"];
                }

                if (parameters.ContainsKey("ApplicantUsernameEmail"))
                {
                    this.UsernameEmail = (string)parameters["ApplicantUsernameEmail"];
                }

                if (parameters.ContainsKey("ApplicantPassword"))
                {
                    this.Password = (string)parameters["ApplicantPassword"];
                }

                if (parameters.ContainsKey("ApplicantMaritalStatusId"))
                {
                    this.MaritalStatusId = (int)parameters["ApplicantMaritalStatusId"];
                }

                if (parameters.ContainsKey("ApplicantSex"))
                {
                    this.Sex = (string)parameters["ApplicantSex"];
                }

                if (parameters.ContainsKey("ApplicantHighestCertificateId"))
                {
                    this.HighestCertificateId = (int)parameters["ApplicantHighestCertificateId"];
                }
               
            }
            else
            {
                // Existing-user path: reads identity, contact, activation and recovery data.
                if (parameters.ContainsKey("UserName"))
                {
                    UserName = (string)parameters["UserName"];
                }
                if (parameters.ContainsKey("SeafarerID"))
                {
                    this.seafarerID = (string)parameters["SeafarerID"];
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
                    CountryCode = (string)parameters["CountryCode"];
                }

                if (parameters.ContainsKey("IsActivated"))
                {
                    IsActivated = (bool)parameters["IsActivated"];
                }

                if (parameters.ContainsKey("EmailAddress"))
                {
                    this.userEmail = (string)parameters["EmailAddress"];
                }

                if (parameters.ContainsKey("MobileNumber"))
                {
                    this.userMobileNumber = (string)parameters["MobileNumber"];
                }

                if (parameters.ContainsKey("UserBirthdate"))
                {
                    this.BirthDate = (DateTime)parameters["UserBirthdate"];
                }

                if (parameters.ContainsKey("UserCountryId"))
                {
                    this.CountryId = (int)parameters["UserCountryId"];
                }

                if (parameters.ContainsKey("RecoverAccount"))
                {
                    this.IsFromRecoverAccount = (bool)parameters["RecoverAccount"];
                }

                if (parameters.ContainsKey("IsFromOTP"))
                {
                    this.IsFromOTP = (bool)parameters["IsFromOTP"];
                }

                // The back button shows when no user ID is stored on the device or the user is
                // recovering an account. The non-short-circuit | evaluates both sides, and ?.
                // yields null (counted as empty) when pin storage is absent.
                bool isFromRecoverAccount = this.IsFromRecoverAccount.HasValue ? this.IsFromRecoverAccount.Value : false;
                if (string.IsNullOrEmpty(_pinStorage?.RetrieveUserID()) | isFromRecoverAccount)
                {
                    this.BackVisibility = true;
                }
                else
                {
                    this.BackVisibility = false;
                }
                

                // Entries are cleared on each arrival on this path, which also disables submit.
                // The applicant path leaves them as they were.
                this.Pin = string.Empty;
                this.RePin = string.Empty;
                this.txtSubmitButton = this._messageHelper.GetMessage("USER_INPUT_LABEL_004");

                // Registered applicants see the applicant greeting; everyone else gets the
                // ACTIVATION_INFO_LABEL_001 message.
                if (IsApplicantRegistered == true)
                {
                    this.WelcomeText = "Welcome Applicant!";
                }
                else
                {
                    this.WelcomeText = this._messageHelper.GetMessage("ACTIVATION_INFO_LABEL_001");
                }

            }
        }

        /// <summary>
        /// Enables submit only when both entries are non-empty and each passes
        /// regexHelper.isPinNumber. It does not compare the two entries.
        /// </summary>
        bool CanExecutePinSubmit()
        {
            if (string.IsNullOrEmpty(this.Pin) || !regexHelper.isPinNumber(this.Pin) ||
               string.IsNullOrEmpty(this.RePin) || !regexHelper.isPinNumber(this.RePin))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Final step after a successful server PIN update and local save. It records SeafarerID in
        /// settings, loads the profile picture for the stored user ID and chooses the next page.
        /// </summary>
        private async Task OTPNavigation()
        {
            var parameters = new NavigationParameters();
            parameters.Add("UserName", UserName);
            parameters.Add("SeafarerID", this.seafarerID);
            parameters.Add("FirstName", FirstName);
            parameters.Add("LastName", LastName);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("EmailAddress", userEmail);
            parameters.Add("UserPin", Pin);

            if ((IsApplicantRegistered != null) && (IsApplicantRegistered == true))
            {
                parameters.Add("ApplicantIsRegistered", IsApplicantRegistered);
            }

            _settings.SetValue("SeafarerID", seafarerID);
            // The ID comes from pin storage rather than UserName, so it reflects the record saved
            // just before this call.
            string uId = _pinStorage.RetrieveUserID();
            var getProfilePictureURLTask = _userProfileManager.GetSeafarerProfilePic(uId, uId, true);
            await Task.WhenAll(getProfilePictureURLTask);

            var pictureURL = getProfilePictureURLTask.Result;
            parameters.Add("ProfilePicture", pictureURL.PictureURL);

            // Recovery goes to UpdateAccount relative to the current page. Applicants and
            // registered applicants go to /ApplicantMainMenu, others to /MainMenu; both are
            // absolute and so reset the stack.
            if (IsFromRecoverAccount == true)
            {
                if (CountryId != null)
                {
                    parameters.Add("UserCountryId", CountryId);
                }
                await _navigationService.NavigateAsync("UpdateAccount", parameters);
            }
            else if ((IsApplicant != null && IsApplicant == true) || (IsApplicantRegistered != null && IsApplicantRegistered == true))
            {
                await _navigationService.NavigateAsync("/ApplicantMainMenu", parameters);
            }
            else
            {
                await _navigationService.NavigateAsync("/MainMenu", parameters);
            }
            // The task has completed by this point, which Task.Dispose requires.
            getProfilePictureURLTask.Dispose();
        }
        #endregion
    }

}
