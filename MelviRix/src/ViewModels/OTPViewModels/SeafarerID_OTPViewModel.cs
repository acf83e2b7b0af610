/*
 * A Prism view model for a page where the user re-enters a seafarer or applicant ID before going
 * on to the "RegisteredMobile" page. OnNavigatingTo reads the navigation parameters into
 * IsFromRecoverAccount and IsApplicant, and those two flags then set the label texts and steer
 * each branch of Submit. Submit checks connectivity, the force-update result and the app version.
 * Outside recovery it also compares the typed ID with the stored one. It then validates the ID,
 * checks that the account is active and navigates with a parameter set that depends on the mode.
 * Most failures show an alert and clear SeafarerID, which disables the submit command through
 * CanSubmit.
 */
using MelviRix.Common.LocalStorage;
using Prism;
using Prism.Navigation;
using MelviRix.Managers.UserAuthentication;
using MelviRix.Common.CommonServices;
using MelviRix.Helpers;
using MelviRix.Common.Settings;
using Prism.Commands;
using MelviRix.Entities;
using System;
using MelviRix.Managers.UserForgotPin;
using Prism.Services;
using MelviRix.Managers.Utilities;
using MelviRix.Common.Network;
using MelviRix.Helpers.DeviceHelper;
using MelviRix.Common.Utilities;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;


namespace MelviRix.ViewModels.OTPViewModels
{
    public class SeafarerID_OTPViewModel : BaseViewModel, INavigationAware
    {
        INavigationService _navigationService;
        IUserForgotPinManager _userForgotPinManager;
        IUserAuthenticationManager _userAuthenticationManager;
        IPageDialogService _pageDialogService;
        IMessageHelper _messageHelper;
        IPinStorage _pinStorage;
        IStringHelper _stringHelper;
        ISettings _settings;
        IUtilitiesManager _utilitiesManager;
        INetworkConnectivity _networkConnectivity;
        IDeviceHelper _deviceHelper;

        public SeafarerID_OTPViewModel(INavigationService navigationService, IUserForgotPinManager userForgotPinManager,
            IUserAuthenticationManager userAuthenticationManager,
            IPageDialogService pageDialogService, IMessageHelper messageHelper, IPinStorage pinStorage,
            IStringHelper stringHelper, ISettings settings, IUtilitiesManager utilitiesManager,
            INetworkConnectivity networkConnectivity, IDeviceHelper deviceHelper
        )
        {
            _navigationService = navigationService;
            _userForgotPinManager = userForgotPinManager;
            _pageDialogService = pageDialogService;
            _messageHelper = messageHelper;
            _pinStorage = pinStorage;
            _userAuthenticationManager = userAuthenticationManager;
            _stringHelper = stringHelper;
            _settings = settings;
            _utilitiesManager = utilitiesManager;
            _networkConnectivity = networkConnectivity;
            _deviceHelper = deviceHelper;
            // The App Center event is sent once for each instance created, not on each navigation
            // to the page.
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Seafarer ID OTP Page has been accessed");
        }

        string LANGUAGE_LABEL_001;
        /// <summary>
        /// Reads IsApplicant, so it must run after that flag is set; OnNavigatingTo calls it as its
        /// last step for this reason. Applicant texts are fixed English strings, while the other
        /// texts come from the message helper.
        /// </summary>
        private void InitializeMessages()
        {
            LANGUAGE_LABEL_001 = _messageHelper.GetMessage("LANGUAGE_LABEL_001");
            var ACTIVATION_INFO_LABEL_001 = _messageHelper.GetMessage("ACTIVATION_INFO_LABEL_001");

            if (IsApplicant)
            {
                WelcomeText = "Welcome Applicant!";
                IDPlaceholder = "Enter Applicant ID";
                Disclaimer = "Please enter your Applicant ID for security reason.";
            }
            else
            {
                IDPlaceholder = _messageHelper.GetMessage("FORGOT_PIN_INPUT_LABEL_001");
                // The null-coalesce keeps WelcomeText from being null when the message lookup
                // returns null.
                WelcomeText = ACTIVATION_INFO_LABEL_001 ?? "";
                Disclaimer = _messageHelper.GetMessage("DISCLAIMER_002");
            }
        }

        private string _Disclaimer;
        public string Disclaimer
        {
            get { return _Disclaimer; }
            set { SetProperty(ref _Disclaimer, value); }
        }


        private string _IDPlaceholder;
        public string IDPlaceholder
        {
            get { return _IDPlaceholder; }
            set { SetProperty(ref _IDPlaceholder, value); }
        }

        /// <summary>
        /// This is a plain auto-property that raises no change notification. Bindings only see its
        /// value through the label texts that InitializeMessages derives from it.
        /// </summary>
        public bool IsApplicant { get; set; }

        private bool _HasLinkedAccount;
        public bool HasLinkedAccount
        {
            get { return _HasLinkedAccount; }
            set { SetProperty(ref _HasLinkedAccount, value); }
        }

        /// <summary>
        /// This has three states. Null is the normal flow, which checks the typed ID against the
        /// stored one and forwards the stored name and user ID. True is recovery, which forwards
        /// IsApplicant and RecoverAccount. False skips the stored-ID check and forwards only the
        /// mobile number and the ID.
        /// </summary>
        private bool? _IsFromRecoverAccount;
        public bool? IsFromRecoverAccount
        {
            get { return _IsFromRecoverAccount; }
            set { SetProperty(ref _IsFromRecoverAccount, value); }
        }

        /// <summary>
        /// Submit sets this to false once the lookup starts. It is set back to true only in the
        /// status 1, missing-number, status 7 and fallback branches.
        /// </summary>
        bool _SubmitIsEnabled = true;
        public bool SubmitIsEnabled
        {
            get { return _SubmitIsEnabled; }
            set { SetProperty(ref _SubmitIsEnabled, value); }
        }

        private string _WelcomeText;
        public string WelcomeText
        {
            get { return _WelcomeText; }
            set { SetProperty(ref _WelcomeText, value); }
        }
        string _SeafarerID;
        public string SeafarerID
        {
            get { return _SeafarerID; }
            set
            {
                // Raising CanExecuteChanged after each change re-evaluates CanSubmit, so clearing
                // the ID disables the submit command.
                SetProperty(ref _SeafarerID, value);
                SubmitCommand.RaiseCanExecuteChanged();
            }
        }

        string _countryCode;
        public string CountryCode
        {
            get { return _countryCode; }
            set
            {
                SetProperty(ref _countryCode, value);
                // CanSubmit does not read CountryCode, so this only makes the command re-check the
                // same SeafarerID condition.
                SubmitCommand.RaiseCanExecuteChanged();
            }
        }

        DelegateCommand _SubmitCommand;
        public DelegateCommand SubmitCommand
        {
            get
            {
                // The command is created lazily on first access and reused after that, with
                // CanSubmit as its guard.
                return _SubmitCommand ?? (_SubmitCommand = new DelegateCommand(Submit, CanSubmit));
            }
        }

        DelegateCommand _backCommand;
        public DelegateCommand BackCommand
        {
            get
            {
                return _backCommand ?? (_backCommand = new DelegateCommand(BackToPreviousPage
                ));
            }
        }

        /// <summary>
        /// The "IsApplicant" key is passed back only when it is true, so the previous page receives
        /// no key for a seafarer. GoBackAsync is not awaited here.
        /// </summary>
        void BackToPreviousPage()
        {
            var navigationParameters = new NavigationParameters();
            if (IsApplicant)
            {
                navigationParameters.Add("IsApplicant", IsApplicant);
                _navigationService.GoBackAsync(navigationParameters);
            }
            else
            {
                _navigationService.GoBackAsync();
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it. The finally block resets IsBusy on every
        /// return path, including the early returns made before IsBusy was set.
        /// </summary>
        async void Submit()
        {
            try
            {
                #region Labels
                var INFO = _messageHelper.GetMessage("MESSAGE_INFO_001");
                var CANCEL = _messageHelper.GetMessage("MESSAGE_INFO_002");
                var EXISTING_SEAFARER_ID = "The Applicant ID you have provided does not match with the associated account logged in, in this device.";
                
                // Applicants get a fixed English mismatch text, and seafarers get the looked-up
                // input error. Outside recovery true, SEAFARER_ID_NO_MATCH keeps this value.
                var SEAFARER_ID_INPUT_ERROR_001 =  IsApplicant ? EXISTING_SEAFARER_ID : _messageHelper .GetMessage("SEAFARER_ID_INPUT_ERROR_001");
                var SEAFARER_ID_NO_MATCH = SEAFARER_ID_INPUT_ERROR_001;
                // In recovery the message instead says that the ID matches no account, worded for
                // either an applicant or a seafarer.
                if (IsFromRecoverAccount != null && IsFromRecoverAccount == true)
                {
                    EXISTING_SEAFARER_ID = "Applicant ID you've entered doesn't match any account.";
                    var EXISTING_SEAFARER_ID1 = "Seafarer ID you've entered doesn't match any account.";
                    SEAFARER_ID_NO_MATCH = IsApplicant ? EXISTING_SEAFARER_ID : EXISTING_SEAFARER_ID1;
                }
                
                // This runs before IsBusy is set, so the offline alert appears without a busy
                // indicator.
                if (!_networkConnectivity.CheckConnection())
                {
                    Analytics.TrackEvent("SeafarerID_OTP: Network Connection error.");
                    await _pageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_010"), INFO);
                    return;
                }
                #endregion

                IsBusy = true;

                // Check if force update
                var forceUpdateResult = await _utilitiesManager.CheckIfForceUpdate();
                IsBusy = false;
                // Status 100 is treated as a network failure, and the same alert-and-clear
                // response is repeated after each later server call.
                if (forceUpdateResult.StatusCode == 100)    //Network error
                {
                    IsBusy = false;
                    await _pageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_011"), INFO);
                    SeafarerID = string.Empty;
                    return;
                }

                // Version update
                if (_deviceHelper.GetDevice() == _deviceHelper.Android)
                {
                    var localVersion = AppVersionHelper.TryParse(_settings.GetVersion());
                    var mobileVersion = AppVersionHelper.TryParse(forceUpdateResult.android);
                    if (AppVersionHelper.NeedsUpdate(localVersion, mobileVersion))
                    {
                        VersionHelper();
                        return;
                    }
                }

                if (_deviceHelper.GetDevice() == _deviceHelper.iOS)
                {
                    var localVersion = AppVersionHelper.TryParse(_settings.GetVersion());
                    var mobileVersion = AppVersionHelper.TryParse(forceUpdateResult.ios);
                    if (AppVersionHelper.NeedsUpdate(localVersion, mobileVersion))
                    {
                        VersionHelper();
                        return;
                    }
                }

                // The stored user ID is read only in the normal flow, which is the only branch
                // that forwards it as "UserName".
                var username = (IsFromRecoverAccount != null) ? null : _pinStorage.RetrieveUserID();
                IsBusy = true;
                SubmitIsEnabled = false;

                var seafarerid = _settings.GetValue("SeafarerID");
                // String != here is an ordinal, case-sensitive comparison. For example, a stored
                // "AB123" and a typed "ab123" count as a mismatch and end with the no-match alert.
                // Recovery flows skip this check.
                if (IsFromRecoverAccount == null && seafarerid != SeafarerID)
                {
                    SeafarerID = string.Empty;
                    await _pageDialogService.DisplayAlertAsync(string.Empty, SEAFARER_ID_NO_MATCH, INFO);
                    return;
                }

                var seafarerType = IsApplicant ? "Applicant" : "Seafarer";
                // The manager receives the ID plus a type string of "Applicant" or "Seafarer"
                // chosen from IsApplicant.
                var result = await _userForgotPinManager.IsValidSeafarerId(SeafarerID, seafarerType);
                
                if (result.StatusCode == 100)    //Network error
                {
                    IsBusy = false;
                    await _pageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_011"), INFO);
                    SeafarerID = string.Empty;
                    return;
                }

                // Success needs status 0 and a mobile number that is still non-empty after
                // RemoveSpecialCharacters. Status 0 with a null or whitespace number falls through
                // to the missing-number branch below.
                if (result.StatusCode == 0 && !string.IsNullOrEmpty(_stringHelper.RemoveSpecialCharacters(result.MobileNumber)))
                {
                    //entitlement check
                    var RegistrationResult = await _userAuthenticationManager.CheckIfUserIsActive(SeafarerID, string.Empty, false, IsApplicant);

                    if (RegistrationResult.StatusCode == 100)    //Network error
                    {
                        IsBusy = false;
                        await _pageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_011"), INFO);
                        SeafarerID = string.Empty;
                        return;
                    }

                    if (RegistrationResult.StatusCode == 0)
                    {
                        // Leading plus signs are stripped before forwarding, so "+15550100"
                        // becomes "15550100", and a null number stays null.
                        var mobileno = result.MobileNumber?.TrimStart('+');

                        var parameters = new NavigationParameters()
                        {
                            { "MobileNumber", mobileno},
                            { "SeafarerID" , SeafarerID}
                        };

                        // Recovery true adds the applicant flag and the recovery flag. Recovery
                        // false adds nothing beyond the mobile number and the ID. The normal flow
                        // adds the registration flag, the stored first and last names and the
                        // stored user ID.
                        if (IsFromRecoverAccount != null)
                        {
                            if (IsFromRecoverAccount == true)
                            {
                                parameters.Add("IsApplicant", IsApplicant);
                                parameters.Add("RecoverAccount", IsFromRecoverAccount);
                            }
                        }
                        else
                        {
                            parameters.Add("ApplicantIsRegistered", IsApplicant);
                            parameters.Add("FirstName", _pinStorage.RetrieveFirstName());
                            parameters.Add("LastName", _pinStorage.RetrieveLastName());
                            parameters.Add("UserName", username);
                        }
                        
                        await _navigationService.NavigateAsync("RegisteredMobile", parameters);
                    }
                    else if (RegistrationResult.StatusCode == 1)
                    {
                        SeafarerID = string.Empty;
                        await _pageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_002"), INFO);
                    }
                    else if (RegistrationResult.StatusCode == 2)
                    {
                        SeafarerID = string.Empty;
                        await _pageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_010"), INFO);
                    }
                    else if (RegistrationResult.StatusCode == -1)
                    {
                        SeafarerID = string.Empty;
                        await _pageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_002"), INFO);
                    }
                    else
                    {
                        SeafarerID = string.Empty;
                        await _pageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_002"), INFO);
                    }
                }
                else if (result.StatusCode == 1)
                {
                    SubmitIsEnabled = true;
                    SeafarerID = string.Empty;
                    await _pageDialogService.DisplayAlertAsync(string.Empty, SEAFARER_ID_NO_MATCH, INFO);
                }
                else if (string.IsNullOrWhiteSpace(result.MobileNumber))
                {
                    SubmitIsEnabled = true;
                    SeafarerID = string.Empty;
                    await _pageDialogService.DisplayAlertAsync(string.Empty, SEAFARER_ID_NO_MATCH, INFO);
                }
                else if (result.StatusCode == 2)
                {
                    SeafarerID = string.Empty;
                }
                else if (result.StatusCode == 5)
                {
                    SeafarerID = string.Empty;
                }
                else if (result.StatusCode == 7)
                {
                    SubmitIsEnabled = true;
                    SeafarerID = string.Empty;
                    await _pageDialogService.DisplayAlertAsync(string.Empty, SEAFARER_ID_NO_MATCH, INFO);
                }
                else
                {
                    SubmitIsEnabled = true;
                    SeafarerID = string.Empty;
                    await _pageDialogService.DisplayAlertAsync(string.Empty, $"Invalid Contact Info. Please contact support (helpdesk@mail.example) for further information and assistance.", INFO);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The alert is awaited before the ID is cleared and the store link is opened. The platform
        /// check here uses Device.RuntimePlatform rather than the device helper, and any other
        /// platform gets the alert but no link.
        /// </summary>
        private async void VersionHelper()
        {
            #region Labels
            var INFO = _messageHelper.GetMessage("MESSAGE_INFO_001");
            #endregion
            
            await _pageDialogService.DisplayAlertAsync(_messageHelper.GetMessage("MESSAGE_INFO_005"),
                                                            _messageHelper.GetMessage("MESSAGE_INFO_006"),
                                                    INFO);
            SeafarerID = string.Empty;
            //open apps store to update
            if (Device.RuntimePlatform == "Android")
            {
                Device.OpenUri(new System.Uri("https://play.google.com/store/apps/details?id=com.melvirix.android"));
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                Device.OpenUri(new System.Uri("itms-services://?action=download-manifest&url=https://downloads.example/ios/release/manifest.plist"));
            }
        }

        /// <summary>
        /// Any non-empty string passes, including whitespace alone, so a blank-looking ID can still
        /// be submitted.
        /// </summary>
        bool CanSubmit()
        {
            if (!string.IsNullOrEmpty(SeafarerID))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// The ID and IsApplicant are reset on each navigation so that no value is carried over
        /// from an earlier visit. The parameter values are unboxed with (bool), so a present key
        /// holding a non-bool value throws an InvalidCastException.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            SeafarerID = string.Empty;
            IsApplicant = false;

            if (parameters.ContainsKey("RecoverAccount"))
            {
                IsFromRecoverAccount = (bool) parameters["RecoverAccount"];
            }
            else
            {
                IsFromRecoverAccount = null;
            }

            if (IsFromRecoverAccount != null)
            {
                // "IsApplicant" is read only when RecoverAccount is true. When RecoverAccount is
                // false, IsApplicant stays false whatever other keys are present.
                if (IsFromRecoverAccount == true && parameters.ContainsKey("IsApplicant"))
                {
                    IsApplicant = (bool) parameters["IsApplicant"];
                }
            }
            else
            {
                // In the normal flow, the applicant flag comes from "ApplicantIsRegistered"
                // instead, the same key that Submit forwards to the next page.
                if (parameters.ContainsKey("ApplicantIsRegistered"))
                {
                    IsApplicant = (bool) parameters["ApplicantIsRegistered"];
                }
            }

            InitializeMessages();
        }
    }
}
