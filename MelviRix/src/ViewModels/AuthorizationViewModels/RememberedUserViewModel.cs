/*
 * Drives the PIN sign-in page for a user whose identity is already stored on the device. Keypad
 * commands append their label text to UserPin, whose setter rolls back rejected input, trims to
 * six characters and calls CheckPin once six digits are present. CheckPin checks connectivity and
 * a forced-update version, compares the entry with the stored PIN, asks the server whether the
 * account is active, loads user details (renewing the access token once on a Conflict result) and
 * navigates to the applicant or main menu. The third wrong entry counted in retryCount starts a
 * countdown that locks the keypad. OnNavigatedTo must run first, because it loads the stored
 * username and names that CheckPin and NotYouExecute rely on; NotYouExecute wipes the stored user
 * and local data and returns to the user-type choice page.
 */
using Prism.Navigation;
using Prism.Services;
using Prism.Commands;
using MelviRix.Common.LocalStorage;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Resources;
using Xamarin.Forms;
using System.Reactive;
using System.Threading;
using MelviRix.Helpers;
using MelviRix.Entities;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Entities.Utilities;
using MelviRix.Models.Applicant.ApplicantCreation;
using MelviRix.Managers.UserProfile;
using MelviRix.Managers.UserAuthentication;
using MelviRix.PushNotification.Services;
using Prism.Common;
using MelviRix.Common.Utilities.DeviceUtilities;
using MelviRix.Common.Settings;
using MelviRix.Common.Network;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Utilities;
using MelviRix.Managers.Notification;
using MelviRix.Common;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.Utilities;
using MelviRix.Managers;
using MelviRix.Helpers.DeviceHelper;
using MelviRix.Common.FileServices;

namespace MelviRix.ViewModels.AuthorizationViewModels
{
    public class RememberedUserViewModel : BaseViewModel, INavigationAware
    {
        #region --- Services ---     

        private INavigationService _navigationService;
        /// <summary>
        /// The constructor does not receive or assign this manager; CheckPin resolves it from
        /// App.AppContainer each time the entered PIN matches, and the profile-picture calls use
        /// that instance.
        /// </summary>
        private IUserProfileManager _userProfileManager;
        private IPinStorage _pinStorage;
        private IPageDialogService _dialogService;
        private IMessageHelper _messageHelper;
        private IUserAuthenticationManager _authenticationManager;
        private IDeviceInformation _deviceInformation;
        private ISettings _settings;
        private INetworkConnectivity _networkConnectivity;
        private IUtilitiesManager _utilitiesManager;

        private IDeviceHelper _deviceHelper;
        private IConversationManager _conversationManager;
        private INotificationManager _notificationManager;
        private IAnnouncementManager _announcementManager;

        /// <summary>
        /// Used only by DeRegisterPushNotification when the remembered user is removed through
        /// NotYouExecute.
        /// </summary>
        private INotificationRegistrationService _notificationRegistrationService;
        private IBadgeService _badgeService;

        #endregion
        #region  Properties

        /// <summary>
        /// CheckPin swaps this to "backicon1.png" while the lockout countdown runs and back to
        /// "backicon.png" when it ends; ClearAllImage below is swapped the same way.
        /// </summary>
        private string _deletePinImage = "backicon.png";

        public string DeletePinImage
        {
            get { return _deletePinImage; }
            set { SetProperty(ref _deletePinImage, value); }
        }

        private string _clearAllImage = "trashcan.png";

        public string ClearAllImage
        {
            get { return _clearAllImage; }
            set { SetProperty(ref _clearAllImage, value); }
        }

        private string userLocalPin;

        /// <summary>
        /// Filled from PIN storage by OnNavigatedTo. CheckPin sends it to the active-account,
        /// device-log and user-info calls, and NotYouExecute compares it with the ID stored at the
        /// time of the tap to detect a change since the page opened.
        /// </summary>
        private string userLocalUsername;

        private string _profileImage;
        public string ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value);
        }

        /// <summary>
        /// FirstName and LastName are loaded from storage in OnNavigatedTo; CheckPin copies them
        /// into the applicant model or into the main-menu navigation parameters.
        /// </summary>
        private string FirstName;

        private string LastName;

        /// <summary>
        /// Created in the constructor; its isNumber check decides whether a new UserPin value is
        /// accepted or rolled back.
        /// </summary>
        private RegexHelper regexHelper;

        private const int StandardLengthPin = 6;

        /// <summary>
        /// Counts PIN mismatches; the third one starts the lockout. It is reset only after a
        /// lockout, when there is no connection and on a NetworkError result, so mismatches from
        /// separate attempts add up even when other errors come between them.
        /// </summary>
        private int retryCount = 0;
        /// <summary>
        /// Seconds left in the lockout. PollTimer counts it down from 16 and puts it back to 16
        /// when done, so each lockout lasts about sixteen seconds.
        /// </summary>
        private int _counter = 16;

        public int Counter
        {
            get { return _counter; }
            set { SetProperty(ref _counter, value); }
        }

        /// <summary>
        /// Stays empty except during the lockout, when PollTimer rewrites it every second.
        /// </summary>
        private string _counterText = string.Empty;

        public string CounterText
        {
            get { return _counterText; }
            set { SetProperty(ref _counterText, value); }
        }

        /// <summary>
        /// False only while the lockout countdown runs; several failure paths in CheckPin also set
        /// it back to true.
        /// </summary>
        private bool _userNotLock = true;

        public bool UserNotLock
        {
            get { return _userNotLock; }
            set { SetProperty(ref _userNotLock, value); }
        }

        private bool _enterButtonLock;

        public bool EnterButtonLock
        {
            get { return _enterButtonLock; }
            set { SetProperty(ref _enterButtonLock, value); }
        }



        /// <summary>
        /// Holds one of two glyphs; MaskCommand_Pin switches between them in step with IsMask.
        /// </summary>
        private string _iconText = "\uF1D4";
        public string IconText
        {
            get { return _iconText; }
            set
            {
                SetProperty(ref _iconText, value);
                MaskCommand_PinCommand.RaiseCanExecuteChanged();
            }
        }

        private string _keyboardNull;

        /// <summary>
        /// Reading always returns null and also clears the backing field, so a binding that reads
        /// the value back after writing it always sees null.
        /// </summary>
        public string keyboardNull
        {
            set { SetProperty(ref _keyboardNull, value); }
            get
            {
                this._keyboardNull = null;
                return null;
            }
        }

        private string _displayedName;

        public string DisplayedName
        {
            get { return _displayedName; }
            set { SetProperty(ref _displayedName, value); }
        }

        private string _releaseVersionText;

        public string ReleaseVersionText
        {
            get { return _releaseVersionText; }
            set { SetProperty(ref _releaseVersionText, value); }
        }

        #region --- Masked -> Pin ---          

        string _UserPin;

        /// <summary>
        /// All keypad, backspace and clear commands write through this setter, so validation and
        /// the automatic CheckPin call happen here. It picks one of three branches depending on
        /// whether the value changed and whether a PIN was already present.
        /// </summary>
        public string UserPin
        {
            get { return _UserPin; }

            set
            {
                try
                {

                    // First branch, used when a PIN already exists and the new value differs.
                    // Example: the PIN is "12345" and the 6 key sets "123456"; isNumber accepts
                    // it, the length is 6, and CheckPin runs.
                    if (_UserPin != value && !string.IsNullOrEmpty(_UserPin))
                    {
                        // Kept so that a value rejected by isNumber can be put back.
                        string tempPin = _UserPin;
                        SetProperty(ref _UserPin, value); //update Userpin total

                        btnNum_XCommand.RaiseCanExecuteChanged();
                        MaskCommand_PinCommand.RaiseCanExecuteChanged();
                        if (regexHelper.isNumber(_UserPin)) //use regex to check if it is number
                        {
                            if (_UserPin.Length == 6) //check if total is 6 then check username and pin
                            {
                                CheckPin();
                            }
                            else if (_UserPin.Length > 6)
                            {
                                SetProperty(ref _UserPin, _UserPin.Substring(0, 6)); //set only 6 string
                            }
                        }
                        else
                        {
                            // Rolls back to the previous PIN when the new value is rejected.
                            SetProperty(ref _UserPin, tempPin);
                        }
                    }
                    else if (_UserPin != value) // Check if input is not same
                    {
                        SetProperty(ref _UserPin, value); //update Userpin total
                        ValidatePin();
                    }
                    else if (_UserPin.Length > 6)
                    {
                        ShowErrorPin();
                        _UserPin = string.Empty;
                    }


                }
                catch (Exception ex)
                {

                    // Any exception in the setter, including one from CheckPin's synchronous
                    // start, is caught and discarded so that it never reaches the binding.
                    ex.ToString();
                }

            }
        }
        /// <summary>
        /// Being async void, it returns to its caller at the first await, so callers go on before
        /// the dialog is dismissed; after dismissal it clears UserPin through the setter.
        /// </summary>
        private async void ShowErrorPin()
        {
            
            string LoginLabel = this._messageHelper.GetMessage("MESSAGE_INFO_001");
            string LoginSubText = this._messageHelper.GetMessage("MESSAGE_INFO_002");
            string MessageErrorPin = this._messageHelper.GetMessage("MESSAGE_ERROR_004");

            await _dialogService.DisplayAlertAsync(string.Empty, MessageErrorPin, LoginLabel);
            UserPin = string.Empty;
        }

        /// <summary>
        /// Reached only from the setter's second branch. Values shorter than six do nothing, so a
        /// single digit typed into an empty field is just kept. A pasted "123456" that isNumber
        /// accepts goes straight to CheckPin.
        /// </summary>
        private void ValidatePin()
        {
            if (_UserPin.Length > 6)
            {
                ShowErrorPin();
                // Writes the backing field directly so the setter is not entered again while the
                // error is shown.
                _UserPin = string.Empty;
            }
            else if (_UserPin.Length == 6)
            {
                if (regexHelper.isNumber(_UserPin)) //use regex to check if it is number
                {
                    CheckPin();
                }
                else
                {
                    _UserPin = string.Empty;
                    ShowErrorPin();
                }
            }
        }

        /// <summary>
        /// Runs the lockout countdown. With Counter at 16, each pass waits one second, then
        /// decrements and rewrites CounterText as the two labels around the number: the first text
        /// shows 15 and the last shows 0, about sixteen seconds in all.
        /// </summary>
        private async Task<bool> PollTimer()
        {
            string time = string.Empty;
            string unlock = string.Empty;

            while (Counter > 0)
            {
                time = this._messageHelper.GetMessage("LOGIN_LABEL_007");
                unlock = this._messageHelper.GetMessage("LOGIN_LABEL_008");
                // The delay comes before the decrement, so the number shown has already had its
                // second elapse.
                await Task.Delay(TimeSpan.FromSeconds(1));

                Counter = Counter - 1;
                CounterText = string.Format("{0} {1} {2}", time, Counter, unlock);
            }

            // Restored so that the next lockout starts from 16 again, and the text is cleared so
            // nothing is shown outside a lockout.
            Counter = 16;
            CounterText = string.Empty;

            return true;
        }

        /// <summary>
        /// Signs in in this order: connection, forced update, stored PIN compare, account active
        /// check, user info, navigation. Any exception, such as a bad applicant flag or a
        /// non-numeric seafarer number, is caught and shown as an error.
        /// </summary>
        private async void CheckPin()
        {

            // LoginLabel is the button text for every alert this method shows.
            string LoginLabel = this._messageHelper.GetMessage("MESSAGE_INFO_001");
            string LoginSubText = this._messageHelper.GetMessage("MESSAGE_INFO_002");

            // Without a connection no server call is tried; the mismatch count is reset, and the
            // entered PIN stays in place.
            if (!this._networkConnectivity.CheckConnection())
            {
                Analytics.TrackEvent("PIN Login Page: There is no network connection.");
                await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_010"), LoginLabel);
                retryCount = 0;
                return;
            }

            try
            {
                // IsBusy covers only the version request here; it is set again further down once
                // the PIN matches.
                IsBusy = true;

                #region  --- Check for valid app version ---

                var utilities = await this._utilitiesManager.CheckIfForceUpdate();

                IsBusy = false;

                // A timeout on the version request ends the attempt before the PIN is compared.
                if (utilities.StatusCode == (int)ResultCode.NetworkRequestTimeout)
                {
                    Analytics.TrackEvent("PIN Login Page: Network Timeout.");
                    await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_011"), LoginLabel);
                    return;
                }
                else
                {
                    // The installed version from settings is parsed and checked against the
                    // platform's forced-update string from the server; devices that are neither
                    // Android nor iOS skip this check.
                    if (this._deviceHelper.GetDevice() == this._deviceHelper.Android)
                    {
                        AppVersion actualVersion = AppVersionHelper.TryParse(this._settings.GetVersion());
                        AppVersion forceUpdateVersion = AppVersionHelper.TryParse(utilities.android);
                        if (AppVersionHelper.NeedsUpdate(actualVersion, forceUpdateVersion))
                        {
                            // VersionHelper is async void and not awaited, so CheckPin returns
                            // while the update dialog is still on screen.
                            VersionHelper();

                            return;
                        }
                    }
                    else if (this._deviceHelper.GetDevice() == this._deviceHelper.iOS)
                    {
                        AppVersion actualVersion = AppVersionHelper.TryParse(this._settings.GetVersion());
                        AppVersion forceUpdateVersion = AppVersionHelper.TryParse(utilities.ios);
                        if (AppVersionHelper.NeedsUpdate(actualVersion, forceUpdateVersion))
                        {
                            VersionHelper();

                            return;
                        }
                    }
                }

                #endregion

                // The stored PIN is read again on every attempt rather than taken from the value
                // loaded at navigation.
                String pin = this._pinStorage.RetrievePIN();
                String applicantStatus = this._pinStorage.RetrieveApplicantStatus();
                // Defaults to false when no status is stored. bool.Parse accepts only "True" or
                // "False" (any case, surrounding spaces allowed); any other stored text throws,
                // which the catch at the end turns into the generic error.
                bool? isApplicant = new bool?(false);

                if (!string.IsNullOrWhiteSpace(applicantStatus))
                {
                    isApplicant = bool.Parse(applicantStatus);
                }

                var navigationParams = new NavigationParameters();
                var applicantModel = new ApplicantCreationModel();

                // Applicants carry their names in an ApplicantCreationModel, while other users
                // carry them as separate navigation parameters. The IsApplicant setting is written
                // here, before the PIN comparison, so even a wrong PIN updates it.
                if (isApplicant != null && isApplicant.Value)
                {
                    applicantModel.ApplicantFirstName = this.FirstName;
                    applicantModel.ApplicantLastName = this.LastName;
                    applicantModel.ApplicantUsername = this.userLocalUsername;
                    _settings.SetValue("IsApplicant", "true");
                }
                else
                {
                    _settings.SetValue("IsApplicant", string.Empty);
                    navigationParams.Add("UserName", this.userLocalUsername);
                    navigationParams.Add("FirstName", this.FirstName);
                    navigationParams.Add("LastName", this.LastName);
                }

                // An ordinal string comparison between the entered value and the stored PIN.
                if (UserPin == pin)
                {
                    IsBusy = true;

                    // Check if user is active
                    var accessToken = _settings.GetValue("AccessToken");
                    // Uses the access token saved in settings. isApplicant is never assigned null,
                    // so reading .Value is safe on this path.
                    var checkIfUserIsActive = await this._authenticationManager.CheckIfUserIsActive(this.userLocalUsername, accessToken, true, isApplicant.Value);

                    _userProfileManager = DryIoc.Resolver.Resolve<IUserProfileManager>(App.AppContainer);

                    // Only Success continues to loading user details; each other status below
                    // shows its own message and, except for the final fallback, returns.
                    if (checkIfUserIsActive.StatusCode == (int)ResultCode.Success)
                    {
                        Analytics.TrackEvent("PIN Login Page: User successful in PIN Login.");

                        UserInformationEntity userResult = new UserInformationEntity();

                        if (isApplicant.Value)
                        {
                            // Applicant path: user details are requested with the applicant flag
                            // set.
                            userResult = await this._authenticationManager.RetrieveUserLogin(userLocalUsername, true);

                            // Error handling for UserInfo 
                            if (userResult.StatusCode == (int)ResultCode.NetworkRequestTimeout)
                            {

                                Analytics.TrackEvent("PIN Login Page: Network Timeout.");
                                UserPin = string.Empty;
                                IsBusy = false;
                                await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_011"), LoginLabel);
                                return;
                            }
                            else if (userResult.StatusCode == (int)ResultCode.Unauthorized)
                            {

                                Analytics.TrackEvent("PIN Login Page: Server Error.");
                                UserPin = string.Empty;
                                await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_012"), LoginLabel);
                                IsBusy = false;
                                UserNotLock = true;
                                return;
                            }
                            else if (userResult.StatusCode == (int)ResultCode.Conflict)
                            {
                                var isAuthorized = string.Empty;

                                isAuthorized = this._settings.GetValue("IsAuthorized");
                                if (isAuthorized == "1")
                                {
                                    var renewTokenResult = await this._authenticationManager.RenewToken(accessToken);

                                    if (renewTokenResult.StatusCode == (int)ResultCode.Failed)
                                    {
                                        Analytics.TrackEvent("PIN Login Page: Unauthorized due to unsuccessful token renewal.");
                                        await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_012"), LoginLabel);
                                        IsBusy = false;
                                        UserNotLock = true;
                                        UserPin = string.Empty;
                                        return;
                                    }
                                    else
                                    {
                                        // IsAuthorized is cleared and the renewed token saved
                                        // before user details are requested again.
                                        this._settings.SetValue("IsAuthorized", string.Empty);
                                        this._settings.SetValue("AccessToken", renewTokenResult.token);
                                        // This is the only retry: if it returns Conflict again, it
                                        // is not renewed and falls through to the name check
                                        // below.
                                        userResult = await this._authenticationManager.RetrieveUserLogin(userLocalUsername, isApplicant.Value);
                                        if (userResult.StatusCode == (int)ResultCode.NetworkRequestTimeout)
                                        {

                                            Analytics.TrackEvent("PIN Login Page: Network Timeout.");
                                            UserPin = string.Empty;
                                            IsBusy = false;
                                            await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_011"), LoginLabel);
                                            return;
                                        }
                                        else if (userResult.StatusCode == (int)ResultCode.Unauthorized)
                                        {

                                            Analytics.TrackEvent("PIN Login Page: Server Error.");
                                            await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_012"), LoginLabel);
                                            IsBusy = false;
                                            UserNotLock = true;
                                            UserPin = string.Empty;
                                            return;
                                        }
                                        else if (string.IsNullOrEmpty(userResult.LastName) && string.IsNullOrEmpty(userResult.FirstName))
                                        {

                                            Analytics.TrackEvent("PIN Login Page: No Firstname and Lastname.");
                                            await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_002"), LoginLabel);
                                            IsBusy = false;
                                            UserPin = string.Empty;
                                            return;
                                        }
                                        else
                                        {
                                            // The seafarer number is saved to settings before it
                                            // is parsed below.
                                            this._settings.SetValue("SeafarerID", userResult.SeafarerNo);
                                            // int.Parse throws on an empty or non-numeric seafarer
                                            // number, and the catch at the end of this method
                                            // shows an error, so no navigation happens.
                                            applicantModel.ApplicantID = int.Parse(userResult.SeafarerNo);
                                            CountryEntity nationality = new CountryEntity()
                                            {
                                                CountryCode = userResult.CountryCode
                                            };
                                            applicantModel.ApplicantNationality = nationality;

                                            //Retrieve Profile Picture
                                            String userLocalUsername = this._pinStorage.RetrieveUserID();
                                            // The userLocalUsername declared just above is a local
                                            // that hides the field, so the picture is fetched with
                                            // the user ID read fresh from storage, passed as both
                                            // the first and second argument.
                                            Task<SeafarerProfilePicEntity> pictureTask = this._userProfileManager.GetSeafarerProfilePic(userLocalUsername, userLocalUsername, true);
                                            // Waiting on a single task with Task.WhenAll and then
                                            // reading Result amounts to awaiting it; Result does
                                            // not block because the task has already finished.
                                            await Task.WhenAll(pictureTask);

                                            SeafarerProfilePicEntity pictureResult = pictureTask.Result;
                                            navigationParams.Add("ProfilePicture", pictureResult.PictureURL);
                                            navigationParams.Add("ApplicantCreationModel", applicantModel);

                                            navigationParams.Add("IsNewApplicant", true);
                                            // The leading slash makes Prism start a new navigation
                                            // stack, so the PIN page cannot be reached by going
                                            // back.
                                            await _navigationService.NavigateAsync("/ApplicantMainMenu", navigationParams);
                                        }
                                    }
                                }
                                else
                                {
                                    Analytics.TrackEvent("PIN Login Page: Unauthorized.");
                                    await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_012"), LoginLabel);
                                    IsBusy = false;
                                    UserNotLock = true;
                                    UserPin = string.Empty;
                                    return;
                                }
                            }
                            else
                            {
                                // Any status other than those handled above is treated as usable
                                // data; only having neither first nor last name is rejected.
                                if (string.IsNullOrEmpty(userResult.LastName) && string.IsNullOrEmpty(userResult.FirstName))
                                {

                                    Analytics.TrackEvent("PIN Login Page: No Firstname and Lastname.");
                                    await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_002"), LoginLabel);
                                    IsBusy = false;
                                    UserPin = string.Empty;
                                    return;
                                }
                                else
                                {
                                    this._settings.SetValue("SeafarerID", userResult.SeafarerNo);
                                    // int.Parse throws on an empty or non-numeric seafarer number,
                                    // which sends control to the catch at the end and stops
                                    // navigation.
                                    applicantModel.ApplicantID = int.Parse(userResult.SeafarerNo);
                                    CountryEntity nationality = new CountryEntity()
                                    {
                                        CountryCode = userResult.CountryCode
                                    };
                                    applicantModel.ApplicantNationality = nationality;

                                    //Retrieve Profile Picture
                                    String userLocalUsername = this._pinStorage.RetrieveUserID();
                                    Task<SeafarerProfilePicEntity> pictureTask = this._userProfileManager.GetSeafarerProfilePic(userLocalUsername, userLocalUsername, true);
                                    await Task.WhenAll(pictureTask);

                                    SeafarerProfilePicEntity pictureResult = pictureTask.Result;
                                    navigationParams.Add("ProfilePicture", pictureResult.PictureURL);
                                    navigationParams.Add("ApplicantCreationModel", applicantModel);

                                    navigationParams.Add("IsNewApplicant", true);
                                    await _navigationService.NavigateAsync("/ApplicantMainMenu", navigationParams);

                                    pictureTask = null;
                                }
                            }
                        }
                        else
                        {
                            // Non-applicant path: the device brand and OS are reported to the
                            // server before user details are requested without the applicant flag.
                            var brand = this._deviceHelper.GetBrand();
                            var os = this._deviceHelper.GetOS(this._deviceHelper.GetDevice());
                            var logUserDeviceResult = await this._authenticationManager.LogUserDevice(this.userLocalUsername, accessToken, brand, os);

                            userResult = await this._authenticationManager.RetrieveUserLogin(this.userLocalUsername, false);

                            // Error handling for UserInfo
                            if (userResult.StatusCode == (int)ResultCode.NetworkRequestTimeout)
                            {

                                // Unlike the applicant path, a timeout here leaves the entered PIN
                                // in place.
                                Analytics.TrackEvent("PIN Login Page: Network Timeout.");
                                IsBusy = false;
                                await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_011"), LoginLabel);
                                return;
                            }
                            else if (userResult.StatusCode == (int)ResultCode.Unauthorized)
                            {

                                Analytics.TrackEvent("PIN Login Page: Server Error.");
                                await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_012"), LoginLabel);
                                IsBusy = false;
                                UserNotLock = true;
                                return;
                            }
                            else if (userResult.StatusCode == (int)ResultCode.Conflict)
                            {
                                // Same single token renewal as on the applicant path, guarded by
                                // IsAuthorized being "1".
                                var isAuthorized = string.Empty;

                                isAuthorized = this._settings.GetValue("IsAuthorized");
                                if (isAuthorized == "1")
                                {
                                    var renewTokenResult = await this._authenticationManager.RenewToken(accessToken);
                                    if (renewTokenResult.StatusCode == (int)ResultCode.Failed)
                                    {
                                        Analytics.TrackEvent("PIN Login Page: Unauthorized due to unsuccessful token renewal.");
                                        await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_012"), LoginLabel);
                                        IsBusy = false;
                                        UserNotLock = true;
                                        UserPin = string.Empty;
                                        return;
                                    }
                                    else
                                    {
                                        this._settings.SetValue("IsAuthorized", string.Empty);
                                        this._settings.SetValue("AccessToken", renewTokenResult.token);
                                        userResult = await this._authenticationManager.RetrieveUserLogin(userLocalUsername, false);

                                        if (userResult.StatusCode == (int)ResultCode.NetworkRequestTimeout)
                                        {

                                            Analytics.TrackEvent("PIN Login Page: Network Timeout.");
                                            UserPin = string.Empty;
                                            IsBusy = false;
                                            await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_011"), LoginLabel);
                                            return;
                                        }
                                        else if (userResult.StatusCode == (int)ResultCode.Unauthorized)
                                        {

                                            Analytics.TrackEvent("PIN Login Page: Server Error.");
                                            await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_012"), LoginLabel);
                                            IsBusy = false;
                                            UserNotLock = true;
                                            UserPin = string.Empty;
                                            return;
                                        }
                                        else if (string.IsNullOrEmpty(userResult.LastName) && string.IsNullOrEmpty(userResult.FirstName))
                                        {

                                            Analytics.TrackEvent("PIN Login Page: No Firstname and Lastname.");
                                            await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_002"), LoginLabel);
                                            IsBusy = false;
                                            UserPin = string.Empty;
                                            return;
                                        }
                                        else
                                        {
                                            // When a different seafarer number comes back,
                                            // InboxLastSync is cleared so that inbox syncing
                                            // starts over for the new account.
                                            if (this._settings.GetValue("SeafarerID") != userResult.SeafarerNo)
                                            {
                                                this._settings.SetValue("InboxLastSync", string.Empty);
                                            }
                                            this._settings.SetValue("SeafarerID", userResult.SeafarerNo);
                                            // The main menu receives the seafarer number as a
                                            // string, whereas the applicant path parses it to an
                                            // int.
                                            navigationParams.Add("SeafarerID", userResult.SeafarerNo);
                                            navigationParams.Add("CountryCode", userResult.CountryCode);

                                            //Retrieve Profile Picture
                                            String userLocalUsername = this._pinStorage.RetrieveUserID();
                                            Task<SeafarerProfilePicEntity> pictureTask = this._userProfileManager.GetSeafarerProfilePic(userLocalUsername, userLocalUsername, true);
                                            await Task.WhenAll(pictureTask);

                                            SeafarerProfilePicEntity pictureResult = pictureTask.Result;
                                            navigationParams.Add("ProfilePicture", pictureResult.PictureURL);

                                            // Absolute navigation with modal navigation left
                                            // unspecified and animation on; the new stack replaces
                                            // the PIN page.
                                            await _navigationService.NavigateAsync("/MainMenu", navigationParams, null, true);
                                        }
                                    }
                                }
                                else
                                {
                                    Analytics.TrackEvent("PIN Login Page: Unauthorized.");
                                    await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_012"), LoginLabel);
                                    IsBusy = false;
                                    UserNotLock = true;
                                    UserPin = string.Empty;
                                    return;
                                }
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(userResult.LastName) && string.IsNullOrEmpty(userResult.FirstName))
                                {

                                    Analytics.TrackEvent("PIN Login Page: No Firstname and Lastname.");
                                    await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_002"), LoginLabel);
                                    IsBusy = false;
                                    UserPin = string.Empty;
                                    return;
                                }
                                else
                                {
                                    if (this._settings.GetValue("SeafarerID") != userResult.SeafarerNo)
                                    {
                                        this._settings.SetValue("InboxLastSync", string.Empty);
                                    }

                                    this._settings.SetValue("SeafarerID", userResult.SeafarerNo);
                                    navigationParams.Add("SeafarerID", userResult.SeafarerNo);
                                    navigationParams.Add("CountryCode", userResult.CountryCode);

                                    //Retrieve Profile Picture
                                    String userLocalUsername = this._pinStorage.RetrieveUserID();
                                    Task<SeafarerProfilePicEntity> pictureTask = this._userProfileManager.GetSeafarerProfilePic(userLocalUsername, userLocalUsername, true);
                                    await Task.WhenAll(pictureTask);

                                    SeafarerProfilePicEntity pictureResult = pictureTask.Result;
                                    navigationParams.Add("ProfilePicture", pictureResult.PictureURL);

                                    await _navigationService.NavigateAsync("/MainMenu", navigationParams, null, true);

                                    pictureTask = null;
                                }
                            }
                        }

                    }
                    else if (checkIfUserIsActive.StatusCode == (int)ResultCode.UnknownAuthorization)
                    {
                        // The server does not recognise the remembered user, so the local user is
                        // deleted and the user is sent to the user-type choice page with FirstLoad
                        // set to false.
                        Analytics.TrackEvent("PIN Login Page: User unsuccessful in user PIN Login.");
                        this._pinStorage.DeleteLocalUser();
                        NavigationParameters parameters = new NavigationParameters();
                        parameters.Add("FirstLoad", false);
                        IsBusy = false;
                        await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_002"), LoginLabel);
                        await _navigationService.NavigateAsync("/LoginUserTypeOptions", parameters);
                        UserPin = string.Empty;
                    }
                    else if (checkIfUserIsActive.StatusCode == (int)ResultCode.NetworkError)
                    {

                        // A network error resets the mismatch count, as the no-connection check
                        // does.
                        Analytics.TrackEvent("PIN Login Page: Network Error.");
                        IsBusy = false;
                        await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_010"), LoginLabel);
                        UserPin = string.Empty;
                        retryCount = 0;
                        return;
                    }
                    else if (checkIfUserIsActive.StatusCode == (int)ResultCode.Unauthorized)
                    {

                        Analytics.TrackEvent("PIN Login Page: Unauthorized Error.");
                        IsBusy = false;
                        await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_014"), LoginLabel);
                        UserPin = string.Empty;
                        return;
                    }
                    else if (checkIfUserIsActive.StatusCode == (int)ResultCode.UnknownError)
                    {

                        Analytics.TrackEvent("PIN Login Page: Unkown Error.");
                        IsBusy = false;
                        await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_002"), LoginLabel);
                        UserPin = string.Empty;
                        return;
                    }
                    else if (checkIfUserIsActive.StatusCode == (int)ResultCode.Exception)
                    {

                        // The Exception status is logged as a JSON data error and shown with its
                        // own message.
                        Analytics.TrackEvent("PIN Login Page: Json Data Error.");
                        IsBusy = false;
                        await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_015"), LoginLabel);
                        UserPin = string.Empty;
                        return;
                    }
                    else if (checkIfUserIsActive.StatusCode == (int)ResultCode.NetworkRequestTimeout)
                    {

                        Analytics.TrackEvent("PIN Login Page: Network Timeout.");
                        IsBusy = false;
                        await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_011"), LoginLabel);
                        UserPin = string.Empty;
                        return;
                    }
                    else
                    {
                        Analytics.TrackEvent("PIN Login Page: Uknown Error.");
                        IsBusy = false;
                        await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_002"), LoginLabel);
                        UserPin = string.Empty;
                    }

                    // Reached after the success paths, which navigate away, and after the final
                    // fallback branch, which does not return.
                    IsBusy = false;
                }
                else
                {
                    // Mismatch: the error dialog is started but not awaited, so the count is
                    // updated while it is still shown.
                    Analytics.TrackEvent("PIN Login Page: PIN Login Error.");
                    ShowErrorPin();
                    retryCount++;
                    // Example: with retryCount at 2, a third mismatch makes it 3 and starts the
                    // lockout; a fourth mismatch cannot happen until the count has been reset.
                    if (retryCount == 3)
                    {
                        // Locking sets UserNotLock to false, clears the PIN and swaps the delete
                        // and clear icons to their alternate images.
                        UserNotLock = false;
                        UserPin = string.Empty;
                        DeletePinImage = "backicon1.png";
                        ClearAllImage = "trashcan1.png";
                        // Awaited, so the keypad, icons and counter are restored only after the
                        // countdown has finished.
                        await PollTimer();
                        UserNotLock = true;
                        DeletePinImage = "backicon.png";
                        ClearAllImage = "trashcan.png";
                        retryCount = 0;
                    }
                }

            }
            catch (Exception ex)
            {
                // Catches anything thrown above, including parse failures and failed service
                // calls, and leaves the page idle with an empty PIN.
                IsBusy = false;
                UserPin = string.Empty;
                await _dialogService.DisplayAlertAsync(string.Empty, this._messageHelper.GetMessage("MESSAGE_ERROR_002"), LoginLabel);
            }
        }

        public DelegateCommand MaskCommand_PinCommand => _MaskCommand_PinCommand ?? (_MaskCommand_PinCommand = new DelegateCommand(MaskCommand_Pin));
        DelegateCommand _MaskCommand_PinCommand;

        /// <summary>
        /// Switches IsMask and the icon glyph together, so the icon always matches the current mask
        /// state.
        /// </summary>
        private void MaskCommand_Pin()
        {
            if (IsMask)
            {
                IconText = "\uF1D5";
                IsMask = false;
            }
            else
            {
                IconText = "\uF1D4";
                IsMask = true;
            }
        }

        public DelegateCommand ForgotPinCommand => _ForgotPinCommand ?? (_ForgotPinCommand = new DelegateCommand(ForgotPin));
        DelegateCommand _ForgotPinCommand;

        /// <summary>
        /// Opens the OTP page for a forgotten PIN, telling it whether the stored user is an
        /// applicant. The stored status is parsed the same way as in CheckPin, with false as the
        /// default.
        /// </summary>
        private async void ForgotPin()
        {
            var applicantStatus = this._pinStorage.RetrieveApplicantStatus();
            bool? isApplicant = new bool?(false);

            if (!string.IsNullOrWhiteSpace(applicantStatus))
            {
                isApplicant = bool.Parse(applicantStatus);
            }

            var navigationParams = new NavigationParameters();
            // The nullable bool is passed as it is under "ApplicantIsRegistered".
            navigationParams.Add("ApplicantIsRegistered", isApplicant);

            // A relative name, so the OTP page is pushed onto the current stack and the PIN page
            // stays behind it.
            await _navigationService.NavigateAsync("SeafarerID_OTP", navigationParams, null, true);
        }

        /// <summary>
        /// Returns false only when the PIN has exactly six characters and true otherwise: null or
        /// "" gives true, "12345" gives true, "123456" gives false.
        /// </summary>
        private bool checkIfUserPinIsMaxLength()
        {
            if (!string.IsNullOrEmpty(_UserPin))
            {
                if (_UserPin.Length != 6)
                    return true;
                else
                    return false;
            }
            else
                return true;
        }
        #endregion

        private bool _IsMask = true;
        public bool IsMask
        {
            get { return _IsMask; }
            set { SetProperty(ref _IsMask, value); }
        }
        #endregion

        #region --- Button Number ---
        /// <summary>
        /// All digit commands share this can-execute check, so digit keys are meant to be disabled
        /// once six characters are entered. Prism re-evaluates a DelegateCommand's check only when
        /// RaiseCanExecuteChanged is called on that command.
        /// </summary>
        public DelegateCommand btnNum_1Command => _btnNum_1Command ?? (_btnNum_1Command = new DelegateCommand(btnNum_1Execute, canExecute));
        DelegateCommand _btnNum_1Command;

        bool canExecute()
        {
            return checkIfUserPinIsMaxLength(); //Disable button if pin is 6
        }

        private void btnNum_1Execute()
        {
            // Appends the button's bound label text rather than a fixed digit, and the result goes
            // through the UserPin setter, which may roll it back or start CheckPin.
            UserPin += txt_1;
        }

        public DelegateCommand btnNum_2Command => _btnNum_2Command ?? (_btnNum_2Command = new DelegateCommand(btnNum_2Execute, canExecute));
        DelegateCommand _btnNum_2Command;

        bool btnNum_2CanExecute()
        {
            return checkIfUserPinIsMaxLength(); //Disable button if pin is 6
        }

        private void btnNum_2Execute()
        {
            UserPin += txt_2;
        }

        public DelegateCommand btnNum_3Command => _btnNum_3Command ?? (_btnNum_3Command = new DelegateCommand(btnNum_3Execute, canExecute));
        DelegateCommand _btnNum_3Command;

        private void btnNum_3Execute()
        {
            UserPin += txt_3;
        }

        public DelegateCommand btnNum_4Command => _btnNum_4Command ?? (_btnNum_4Command = new DelegateCommand(btnNum_4Execute, canExecute));
        DelegateCommand _btnNum_4Command;

        private void btnNum_4Execute()
        {
            UserPin += txt_4;
        }

        public DelegateCommand btnNum_5Command => _btnNum_5Command ?? (_btnNum_5Command = new DelegateCommand(btnNum_5Execute, canExecute));
        DelegateCommand _btnNum_5Command;

        private void btnNum_5Execute()
        {
            UserPin += txt_5;
        }

        public DelegateCommand btnNum_6Command => _btnNum_6Command ?? (_btnNum_6Command = new DelegateCommand(btnNum_6Execute, canExecute));
        DelegateCommand _btnNum_6Command;

        private void btnNum_6Execute()
        {
            UserPin += txt_6;
        }

        public DelegateCommand btnNum_7Command => _btnNum_7Command ?? (_btnNum_7Command = new DelegateCommand(btnNum_7Execute, canExecute));
        DelegateCommand _btnNum_7Command;

        private void btnNum_7Execute()
        {
            UserPin += txt_7;
        }

        public DelegateCommand btnNum_8Command => _btnNum_8Command ?? (_btnNum_8Command = new DelegateCommand(btnNum_8Execute, canExecute));
        DelegateCommand _btnNum_8Command;

        private void btnNum_8Execute()
        {
            UserPin += txt_8;
        }

        public DelegateCommand btnNum_9Command => _btnNum_9Command ?? (_btnNum_9Command = new DelegateCommand(btnNum_9Execute, canExecute));
        DelegateCommand _btnNum_9Command;

        private void btnNum_9Execute()
        {
            UserPin += txt_9;
        }

        public DelegateCommand btnNum_0Command => _btnNum_0Command ?? (_btnNum_0Command = new DelegateCommand(btnNum_0Execute, canExecute));
        DelegateCommand _btnNum_0Command;

        private void btnNum_0Execute()
        {
            UserPin += txt_0;
        }

        /// <summary>
        /// The backspace command has no can-execute check, so it always stays enabled.
        /// </summary>
        public DelegateCommand btnNum_XCommand => _btnNum_XCommand ?? (_btnNum_XCommand = new DelegateCommand(btnNum_XExecute));
        DelegateCommand _btnNum_XCommand;

        private void btnNum_XExecute()
        {
            // Both tests pass for any non-empty PIN, so only the last character is dropped, e.g.
            // "123" becomes "12", and the shorter value goes through the setter again.
            if (!string.IsNullOrEmpty(UserPin) || !string.IsNullOrWhiteSpace(UserPin))
                UserPin = UserPin.Remove(UserPin.Length - 1); //remove last input                    
        }

        public DelegateCommand NotYouCommand => _NotYouCommand ?? (_NotYouCommand = new DelegateCommand(NotYouExecute));
        DelegateCommand _NotYouCommand;

        private DelegateCommand _clearPinCommand;
        /// <summary>
        /// Clearing goes through the setter like every other edit.
        /// </summary>
        public DelegateCommand ClearPinCommand => _clearPinCommand ?? (_clearPinCommand = new DelegateCommand(() =>
                                UserPin = string.Empty));

        #region --- Button Properties Check ---  
        private bool _IsEnabled = true;
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set { SetProperty(ref _IsEnabled, value); }
        }

        /// <summary>
        /// The txt_0 to txt_9 labels are also the characters that the digit commands append to the
        /// PIN.
        /// </summary>
        private string _txt_1 = "1";
        public string txt_1
        {
            get { return _txt_1; }
            set { SetProperty(ref _txt_1, value); }
        }

        private string _txt_2 = "2";
        public string txt_2
        {
            get { return _txt_2; }
            set { SetProperty(ref _txt_2, value); }
        }

        private string _txt_3 = "3";
        public string txt_3
        {
            get { return _txt_3; }
            set { SetProperty(ref _txt_3, value); }
        }

        private string _txt_4 = "4";
        public string txt_4
        {
            get { return _txt_4; }
            set { SetProperty(ref _txt_4, value); }
        }

        private string _txt_5 = "5";
        public string txt_5
        {
            get { return _txt_5; }
            set { SetProperty(ref _txt_5, value); }
        }

        private string _txt_6 = "6";
        public string txt_6
        {
            get { return _txt_6; }
            set { SetProperty(ref _txt_6, value); }
        }

        private string _txt_7 = "7";
        public string txt_7
        {
            get { return _txt_7; }
            set { SetProperty(ref _txt_7, value); }
        }

        private string _txt_8 = "8";
        public string txt_8
        {
            get { return _txt_8; }
            set { SetProperty(ref _txt_8, value); }
        }

        private string _txt_9 = "9";
        public string txt_9
        {
            get { return _txt_9; }
            set { SetProperty(ref _txt_9, value); }
        }

        private string _txt_0 = "0";
        public string txt_0
        {
            get { return _txt_0; }
            set { SetProperty(ref _txt_0, value); }
        }

        private string _txt_X = "X";
        public string txt_X
        {
            get { return _txt_X; }
            set { SetProperty(ref _txt_X, value); }
        }
        #endregion
        #endregion

        /// <summary>
        /// Stores the injected services; the profile manager is resolved later in CheckPin rather
        /// than injected here.
        /// </summary>
        public RememberedUserViewModel(INavigationService navigationService,
                                       IPinStorage pinStorage,
                                       IPageDialogService dialogService,
                                       IMessageHelper messageHelper,
                                       IUserAuthenticationManager authenticationManager,
                                       IDeviceInformation deviceInformation,
                                       ISettings settings,
                                       INetworkConnectivity networkConnectivity,
                                       IUtilitiesManager utilitiesManager,
                                       IDeviceHelper deviceHelper,
                                       IAnnouncementManager announcementManager,
                                       IConversationManager conversationManager,
                                       INotificationManager notificationManager,
                                       INotificationRegistrationService notificationRegistrationService,
                                        IBadgeService badgeService)
        {
            this._navigationService = navigationService;
            this._pinStorage = pinStorage;
            this._dialogService = dialogService;
            this._messageHelper = messageHelper;
            this._authenticationManager = authenticationManager;
            this._deviceInformation = deviceInformation;
            this._settings = settings;
            this._networkConnectivity = networkConnectivity;
            this._utilitiesManager = utilitiesManager;
            this._deviceHelper = deviceHelper;
            this._conversationManager = conversationManager;
            this._announcementManager = announcementManager;
            this._notificationManager = notificationManager;
            this._notificationRegistrationService = notificationRegistrationService;
            this._badgeService = badgeService;
            // The helper behind isNumber, used by the UserPin setter and ValidatePin.
            this.regexHelper = new RegexHelper();
            // Turns the splash animation flag off as soon as this page's view model is created.
            App.LoadSplashAnimation = false;
            IsBusy = false;

            Analytics.TrackEvent("PIN Login Page has been accessed");

        }

        /// <summary>
        /// Tells the user an update is required, clears the PIN, then opens the store or install
        /// link that matches Device.RuntimePlatform. It is async void, so CheckPin does not wait
        /// for any of this.
        /// </summary>
        private async void VersionHelper()
        {

            string messageInfo = this._messageHelper.GetMessage("MESSAGE_INFO_001");

            await _dialogService.DisplayAlertAsync(this._messageHelper.GetMessage("MESSAGE_INFO_005"), this._messageHelper.GetMessage("MESSAGE_INFO_006"), messageInfo);
            UserPin = string.Empty;

            // Device.RuntimePlatform is compared with the plain "Android" and "iOS" strings; on
            // other platforms no link is opened.
            if (Device.RuntimePlatform == "Android")
            {
                Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=com.example.seafarerapp.android"));

            }
            else if (Device.RuntimePlatform == "iOS")
            {
                Device.OpenUri(new Uri("itms-services://?action=download-manifest&url=https://downloads.example/ios/release/manifest.plist"));
            }
        }

        /// <summary>
        /// Handles "not you": after confirmation it deletes the remembered user and its local data,
        /// deregisters push notifications and returns to the user-type choice page.
        /// </summary>
        private async void NotYouExecute()
        {
            IsBusy = true;
            var userLocalUsername = this._pinStorage.RetrieveUserID();

            // Compares the ID stored now with the one loaded when the page opened; if they differ,
            // an error is shown instead of removing the user.
            if (this.userLocalUsername == userLocalUsername)
            {
                // Busy is turned off before the confirmation dialog, so no busy indicator is shown
                // during the cleanup that follows.
                IsBusy = false;

                string LABEL_001 = this._messageHelper.GetMessage("MENU_DETAIL_LABEL_001");
                string titleMessage = this._messageHelper.GetMessage("MENU_DETAIL_LABEL_003");
                string yes = this._messageHelper.GetMessage("MENU_DETAIL_LABEL_004");

                bool isExit = false;
                bool localUserDeleted = false;

                try
                {
                    // Prism returns true when the first (accept) button, given as the third
                    // argument here, is pressed.
                    isExit = await this._dialogService.DisplayAlertAsync(string.Empty, LABEL_001, titleMessage, yes);

                    if (isExit)
                    {
                        this._settings.SetValue("SeafarerID", string.Empty);
                        // When DeleteLocalUser returns false, nothing else is cleared and no
                        // navigation happens; the method just ends idle.
                        localUserDeleted = this._pinStorage.DeleteLocalUser();
                        if (localUserDeleted)
                        {
                            try
                            {
                                // The cached profile picture is removed using the user ID read
                                // from storage at the start of this method.
                                Picture.RemovePictureFromDisk(userLocalUsername);
                                this._conversationManager.DeleteAllConversation();
                                this._announcementManager.DeleteAllAnnouncements();
                                this._notificationManager.DeleteAllNotifications();
                                this._settings.SetValue("InboxLastSync", string.Empty);
                                this._settings.SetValue("SeafarerID", string.Empty);
                                this._settings.SetValue("IsContactAddressInfoUpdated", string.Empty);
                                this._settings.SetValue("alsdate", string.Empty);
                                this._settings.SetValue("HasSeenExpiredDocuments", string.Empty);
                                this._settings.SetValue("HasSeenSoonToExpireDocuments", string.Empty);
                                this._settings.SetValue("HasSeenPlannedService", string.Empty);
                                this._settings.SetValue("HasSeenCoursePlannedService", string.Empty);
                                this._settings.SetValue("HasSeenPayslip", string.Empty);
                                this._settings.SetValue("HasSeenCBT", string.Empty);
                                this._settings.SetValue("HasSeenCRS", string.Empty);
                                this._settings.SetValue("HasSeenOCS", string.Empty);
                                this._settings.SetValue("HasSeenCancelledAppointment", string.Empty);
                                this._settings.SetValue("HasSeenAcceptedAppointment", string.Empty);
                                this._settings.SetValue("HasSeenRescheduledAppointment", string.Empty);
                                this._badgeService.ClearBadge();

                                // DeRegisterPushNotification swallows its own exceptions, so
                                // awaiting it never sends control to the catch below.
                                await DeRegisterPushNotification();
                            }
                            catch
                            {
                                // Fallback when a cleanup step throws: it repeats the cleanup
                                // except the picture removal and the three appointment flags, then
                                // still navigates below.
                                this.IsBusy = false;

                                this._conversationManager.DeleteAllConversation();
                                this._announcementManager.DeleteAllAnnouncements();
                                this._notificationManager.DeleteAllNotifications();
                                this._settings.SetValue("InboxLastSync", string.Empty);
                                this._settings.SetValue("SeafarerID", string.Empty);
                                this._settings.SetValue("IsContactAddressInfoUpdated", string.Empty);
                                this._settings.SetValue("alsdate", string.Empty);
                                this._settings.SetValue("HasSeenExpiredDocuments", string.Empty);
                                this._settings.SetValue("HasSeenSoonToExpireDocuments", string.Empty);
                                this._settings.SetValue("HasSeenPlannedService", string.Empty);
                                this._settings.SetValue("HasSeenCoursePlannedService", string.Empty);
                                this._settings.SetValue("HasSeenPayslip", string.Empty);
                                this._settings.SetValue("HasSeenCBT", string.Empty);
                                this._settings.SetValue("HasSeenCRS", string.Empty);
                                this._settings.SetValue("HasSeenOCS", string.Empty);
                                this._badgeService.ClearBadge();
                                await DeRegisterPushNotification();
                            }

                            // The splash flag is turned off before the absolute, non-animated
                            // navigation replaces the whole stack.
                            App.LoadSplashAnimation = false;

                            await this._navigationService.NavigateAsync("/LoginUserTypeOptions", animated: false);
                        }
                    }

                    this.IsBusy = false;
                }
                catch
                {
                    // The || short-circuits, so DeleteLocalUser is called again only when the
                    // first deletion had not succeeded; cleanup and navigation run only if the
                    // user had confirmed.
                    if (isExit && (localUserDeleted || this._pinStorage.DeleteLocalUser()))
                    {
                        try
                        {
                            this._announcementManager.DeleteAllAnnouncements();
                            this._conversationManager.DeleteAllConversation();
                            this._notificationManager.DeleteAllNotifications();
                            this._settings.SetValue("InboxLastSync", string.Empty);
                            this._settings.SetValue("SeafarerID", string.Empty);
                            this._settings.SetValue("alsdate", string.Empty);
                            this._badgeService.ClearBadge();
                            await DeRegisterPushNotification();
                        }
                        catch
                        {
                            this.IsBusy = false;
                        }

                        App.LoadSplashAnimation = false;

                        await this._navigationService.NavigateAsync("/LoginUserTypeOptions", animated: false);
                    }
                    this.IsBusy = false;
                }

                this.IsBusy = false;
            }
            else
            {
                // The stored user changed after this page loaded, so nothing is deleted; the PIN
                // is cleared after the message.
                IsBusy = false;

                string messageInfo = this._messageHelper.GetMessage("MESSAGE_INFO_001");
                string messageInfo2 = this._messageHelper.GetMessage("MESSAGE_INFO_002");
                string NetworkMessageError = this._messageHelper.GetMessage("MESSAGE_ERROR_006");

                await _dialogService.DisplayAlertAsync(string.Empty, NetworkMessageError, messageInfo);
                UserPin = string.Empty;

                Analytics.TrackEvent("PIN Login Page: PIN Login Error.");
            }
        }

        /// <summary>
        /// Deregisters this device from push notifications and swallows any failure, so callers
        /// never see an error from it.
        /// </summary>
        private async Task DeRegisterPushNotification()
        {
            try
            {
                // Task.Run moves the work to the thread pool; the await returns only after
                // deregistration completes or fails.
                await Task.Run(async () =>
                {
                    var userLocalUsername = this._pinStorage.RetrieveUserID();
                    var seafarerNumber = this._settings.GetValue("SeafarerID");

                    var tasks = new List<Task>();

                    // Deregister Device
                    tasks.Add(this._notificationRegistrationService.DeregisterDeviceAsync());

                    // Waits for every task in the list; as it stands the list holds the single
                    // deregistration task.
                    await Task.WhenAll(tasks);
                });
            }
            catch
            {
            }
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        /// <summary>
        /// Loads the stored identity that the rest of the class depends on: the username used by
        /// CheckPin and NotYouExecute, the names copied into navigation data, and the values shown
        /// on the page.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            userLocalPin = _pinStorage.RetrievePIN();
            userLocalUsername = _pinStorage.RetrieveUserID();
            FirstName = _pinStorage.RetrieveFirstName();
            LastName = _pinStorage.RetrieveLastName();
            // The format uses only arguments 1 and 2, so the text shown is FirstName, a space and
            // LastName.
            DisplayedName = string.Format("{1} {2}", _messageHelper.GetMessage("REMEMBERED_USER_LABEL_001"), FirstName, LastName);
            // The picture service is resolved from the app container and the cached image is
            // looked up by the stored user ID.
            IPicture picture = DryIoc.Resolver.Resolve<IPicture>(App.AppContainer);
            ProfileImage = picture.GetPictureFromDisk(userLocalUsername);
            // Shows the label message followed by the installed version from settings.
            ReleaseVersionText = $"{_messageHelper.GetMessage("REMEMBERED_USER_LABEL_006")} {_settings.GetVersion()}";
        }

        /// <summary>
        /// Prism calls this before OnNavigatedTo, so every visit to the page starts with an empty
        /// PIN set through the setter.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            UserPin = string.Empty;
        }
    }
}
