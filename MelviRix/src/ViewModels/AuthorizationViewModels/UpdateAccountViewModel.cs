/*
 * Drives a page where the user enters a mobile number and e-mail address, either to go on creating
 * a new applicant or to activate an existing seafarer or registered-applicant account.
 * OnNavigatingTo must run first. It resets the inputs, gives both applicant flags a value, copies
 * identity details from the navigation parameters into private fields, loads the country list and
 * preselects a dial code. Submit joins dial code and number, validates both inputs and passes
 * control to ProcessApplicantMessage for new applicants or to ProcessMessage for the others. Those
 * methods call the back end, save the user to PIN storage and settings, and navigate on, while
 * BackToPreviousPage returns the identity fields to the previous page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.CommonServices;
using MelviRix.Common.CommonServices.Finder.Country;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Entities.Applicant;
using MelviRix.Entities.Applicant.ApplicantCreation;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Helpers;
using MelviRix.Managers.Applicant.ApplicantCreation;
using MelviRix.Managers.CommonService;
using MelviRix.Managers.UserActivation;
using MelviRix.Models.Applicant.ApplicantCreation;
using MelviRix.Models.CommonModels;
using Prism.AppModel;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels.AuthorizationViewModels
{
    /// <summary>
    /// Holds the page state shared by the navigation callbacks and the commands. The private name,
    /// PIN, ID and birth-date fields are written only in OnNavigatingTo and are read later when
    /// submitting or going back.
    /// </summary>
    public class UpdateAccountViewModel : BaseViewModel, INavigationAware
    {
        INavigationService _navigationService;

        IValidateService _validateService;

        IMessageHelper _messageHelper;

        IPageDialogService _dialogService;

        IUserActivationManager _activationManager;

        IPinStorage _pinStorage;

        IStringHelper _stringHelper;

        ICommonServiceManager _commonServiceManager;

        ISettings _settings;

        ICountryFinder _countryFinder;

        IApplicantCreationManager _applicantCreationManager;

        /// <summary>
        /// Copied from the incoming ApplicantHighestCertificateId parameter and passed on unchanged
        /// to ApplicantPasswordCreation; nothing in this class computes it.
        /// </summary>
        public int ApplicantHighestCertificateId { get; set; }
        private string firstName;
        private string lastName;
        private string middleName;
        private string userName;
        /// <summary>
        /// Used only when PIN storage holds no user ID yet. Otherwise ProcessMessage reuses the PIN
        /// that is already stored.
        /// </summary>
        private string userPin;
        /// <summary>
        /// Kept as a string. ProcessMessage converts it with int.TryParse and
        /// ProcessApplicantNavigationToAccountInfo converts it with int.Parse to fill ApplicantID.
        /// </summary>
        private string seafarerID;
        private DateTime? birthDate;
        /// <summary>
        /// Set to true when the incoming EmailAddress equals the user ID in PIN storage.
        /// ProcessMessage then re-saves the stored user under a changed e-mail and clears this flag
        /// once that save succeeds.
        /// </summary>
        private bool isUsernameEmail = false;
        private string _Sex;
        public string Sex
        {
            get { return _Sex; }
            set
            { SetProperty(ref _Sex, value); }
        }

        private int? _MaritalStatusId;
        public int? MaritalStatusId
        {
            get { return _MaritalStatusId; }
            set { SetProperty(ref _MaritalStatusId, value); }
        }

        private string _Disclaimer;
        public string Disclaimer
        {
            get { return _Disclaimer; }
            set { SetProperty(ref _Disclaimer, value); }
        }

        private CountryEntity _ApplicantNationality;
        public CountryEntity ApplicantNationality
        {
            get { return _ApplicantNationality; }
            set { SetProperty(ref _ApplicantNationality, value); }
        }

        /// <summary>
        /// Nullable, but OnNavigatingTo sets it to false before anything reads it. Submit,
        /// ProcessMessage and BackToPreviousPage read .Value, so they depend on that call having
        /// run.
        /// </summary>
        private bool? _IsRegisteredApplicant;
        public bool? IsRegisteredApplicant
        {
            get { return _IsRegisteredApplicant; }
            set { SetProperty(ref _IsRegisteredApplicant, value); }
        }

        /// <summary>
        /// Read through .Value by Submit and BackToPreviousPage, which relies on the false default
        /// set in OnNavigatingTo; true only when the IsNewApplicant parameter says so.
        /// </summary>
        private bool? _IsApplicant;
        public bool? IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
        }

        /// <summary>
        /// Country from the UserCountryId parameter. It drives the first dial-code lookup on the
        /// existing-user path and is sent back by BackToPreviousPage only when not null.
        /// </summary>
        private int? _CountryId;
        public int? CountryId
        {
            get { return _CountryId; }
            set { SetProperty(ref _CountryId, value); }
        }

        private string _iconInformation = "\uF24B";
        public string IconInformation
        {
            get { return _iconInformation; }
            set { SetProperty(ref _iconInformation, value); }
        }

        private string _WelcomeText;
        public string WelcomeText
        {
            get { return _WelcomeText; }
            set { SetProperty(ref _WelcomeText, value); }
        }

        /// <summary>
        /// Holds the full number: the MobileNumber parameter on load, then the dial-code digits
        /// plus MobileNumberLabel once Submit runs. Raising CanExecuteChanged here makes the submit
        /// command re-check CanSubmit.
        /// </summary>
        private string _MobileNumber;
        public string MobileNumber
        {
            get { return _MobileNumber; }
            set
            {
                SetProperty(ref _MobileNumber, value);
                SubmitCommand.RaiseCanExecuteChanged();
            }
        }

        private string _mobileNumberValue;
        public string MobileNumberValue
        {
            get { return _mobileNumberValue; }
            set
            {
                SetProperty(ref _mobileNumberValue, value);
                SubmitCommand.RaiseCanExecuteChanged();
            }
        }

        private string _EmailAddress;
        public string EmailAddress
        {
            get { return _EmailAddress; }
            set
            {
                SetProperty(ref _EmailAddress, value);
                SubmitCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Starts at 15. OnNavigatingTo lowers it to 10 when the country code is PH.
        /// </summary>
        private int _mobileNumberMaxLength = 15;
        public int MobileNumberMaxLength
        {
            get { return _mobileNumberMaxLength; }
            set
            {
                SetProperty(ref _mobileNumberMaxLength, value);
            }
        }

        public string Username { get; set; }

        private bool? _IsFromRecoverAccount;
        public bool? IsFromRecoverAccount
        {
            get { return _IsFromRecoverAccount; }
            set { SetProperty(ref _IsFromRecoverAccount, value); }
        }

        public string Icon
        {
            get { return "\uF110"; }
        }

        private List<DialCodesModel> _DialCodes;
        public List<DialCodesModel> DialCodes
        {
            get { return _DialCodes; }
            set { SetProperty(ref _DialCodes, value); }
        }

        private DialCodesModel _selecteDialCode;
        public DialCodesModel SelectedDialCode
        {
            get { return _selecteDialCode; }
            set { SetProperty(ref _selecteDialCode, value); }
        }

        /// <summary>
        /// Display form with a leading '+'. Submit strips the '+' to build MobileNumber, and
        /// ProcessMessage removes special characters before using it in navigation parameters.
        /// </summary>
        private string _dialCode;
        public string Dialcode
        {
            get { return _dialCode; }
            set
            {
                SetProperty(ref _dialCode, value);
                SubmitCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The number as typed, without dial code. This value, not the combined MobileNumber, is
        /// what ProcessApplicantMessage and ActivateUser receive.
        /// </summary>
        private string _mobileNumberLabel;
        public string MobileNumberLabel
        {
            get { return _mobileNumberLabel; }
            set
            {
                SetProperty(ref _mobileNumberLabel, value);
                SubmitCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Index into DialCodes. Setting it also updates the displayed dial code and the selected
        /// country.
        /// </summary>
        private int _selectedDialCodeIndex;
        public int SelectedDialCodeIndex
        {
            get { return _selectedDialCodeIndex; }
            set
            {
                SetProperty(ref _selectedDialCodeIndex, value);

                // A negative index leaves Dialcode and SelectedCountryId as they were. A
                // non-negative one must lie inside DialCodes: for example, index 2 whose DialCode
                // is 44 gives Dialcode "+44" and that entry's CountryId.
                if (_selectedDialCodeIndex >= 0)
                {
                    Dialcode = "+" + DialCodes[_selectedDialCodeIndex].DialCode.ToString();
                    SelectedCountryId = DialCodes[_selectedDialCodeIndex].CountryId;
                }
            }
        }

        private int? _SelectedCountryId;
        /// <summary>
        /// Assigned only by the SelectedDialCodeIndex setter, so it stays null until the user picks
        /// an entry. It is sent to ActivateUser and as ApplicantMobileNumberCountryId.
        /// </summary>
        public int? SelectedCountryId
        {
            get { return _SelectedCountryId; }
            set { SetProperty(ref _SelectedCountryId, value); }
        }

        private SmartObservableCollection<CountryEntity> _Countries;
        /// <summary>
        /// Filled in OnNavigatingTo, sorted by CountryName. Both dial-code lookups search this
        /// collection.
        /// </summary>
        public SmartObservableCollection<CountryEntity> Countries
        {
            get { return _Countries; }
            set { SetProperty(ref _Countries, value); }
        }

        /// <summary>
        /// Only stores the injected services and logs a page-access event. All page data is loaded
        /// later in OnNavigatingTo.
        /// </summary>
        public UpdateAccountViewModel(INavigationService navigationService, IValidateService validateService,
                                      IMessageHelper messageHelper, IPageDialogService dialogService,
                                      IUserActivationManager activationManager, IPinStorage pinStorage,
                                      ICommonServiceManager commonServiceManager, IStringHelper stringHelper,
                                      ISettings settings, ICountryFinder countryFinder, IApplicantCreationManager applicantCreationManager)
        {
            _applicantCreationManager = applicantCreationManager;
            _navigationService = navigationService;
            _validateService = validateService;
            _dialogService = dialogService;
            _activationManager = activationManager;
            _pinStorage = pinStorage;
            _messageHelper = messageHelper;
            _commonServiceManager = commonServiceManager;
            _stringHelper = stringHelper;
            _settings = settings;
            _countryFinder = countryFinder;

            Analytics.TrackEvent("Update Account Info Page has been accessed");
        }

        private DelegateCommand _showInformationCommand;
        /// <summary>
        /// Created on first access and kept in the backing field, so every binding gets the same
        /// command instance.
        /// </summary>
        public DelegateCommand ShowInformationCommand => _showInformationCommand ?? (_showInformationCommand = new DelegateCommand(ShowInformation));


        async void ShowInformation()
        {
            // DisplayAlertAsync takes title, message and dismiss-button text: MESSAGE_INFO_003 is
            // the title, MESSAGE_INFO_004 the message and MESSAGE_INFO_001 the button.
            await _dialogService.DisplayAlertAsync(_messageHelper.GetMessage("MESSAGE_INFO_003"), _messageHelper.GetMessage("MESSAGE_INFO_004"), _messageHelper.GetMessage("MESSAGE_INFO_001"));
        }

        private DelegateCommand _backCommand;
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(BackToPreviousPage));

        /// <summary>
        /// Goes back with parameters that fit the kind of user. A registered applicant gets the
        /// identity fields plus ApplicantIsRegistered, a new applicant gets only IsApplicant, and
        /// anyone else gets the identity fields alone. OnNavigatingTo's catch block also calls this
        /// when loading fails.
        /// </summary>
        void BackToPreviousPage()
        {
            Analytics.TrackEvent("Update Account Info Page: User has clicked the back button.");

            // Both .Value reads assume OnNavigatingTo has already given the flags a value.
            if (IsApplicant.Value || IsRegisteredApplicant.Value)
            {
                if (IsRegisteredApplicant.Value)
                {
                    var navigationApplicantParams = new NavigationParameters
                {
                    { "UserName", userName },
                    { "SeafarerID", seafarerID },
                    { "FirstName", firstName },
                    { "LastName", lastName },
                    { "IsActivated", false }
                };

                    // RecoverAccount is added only when the flag is true. Null and false both
                    // leave the key out.
                    if (IsFromRecoverAccount != null)
                    {
                        if (IsFromRecoverAccount == true)
                        {
                            navigationApplicantParams.Add("RecoverAccount", IsFromRecoverAccount);
                        }
                    }

                    // UserCountryId is forwarded only when one arrived on the way in.
                    if (CountryId != null)
                    {
                        navigationApplicantParams.Add("UserCountryId", CountryId);
                    }

                    navigationApplicantParams.Add("ApplicantIsRegistered", IsRegisteredApplicant);
                    _navigationService.GoBackAsync(navigationApplicantParams);
                }
                else
                {
                    // A new applicant goes back with only IsApplicant. userName and seafarerID are
                    // never set on the new-applicant path of OnNavigatingTo.
                    var navigationParams = new NavigationParameters
                {
                    { "IsApplicant", IsApplicant },
                };
                    _navigationService.GoBackAsync(navigationParams);
                }
            }
            else
            {
                // Same keys and conditional additions as the registered-applicant branch, except
                // that ApplicantIsRegistered is not sent.
                var navigationParams = new NavigationParameters
                {
                    { "UserName", userName },
                    { "SeafarerID", seafarerID },
                    { "FirstName", firstName },
                    { "LastName", lastName },
                    { "IsActivated", false }
                };

                if (IsFromRecoverAccount != null)
                {
                    if (IsFromRecoverAccount == true)
                    {
                        navigationParams.Add("RecoverAccount", IsFromRecoverAccount);
                    }
                }

                if (CountryId != null)
                {
                    navigationParams.Add("UserCountryId", CountryId);
                }

                _navigationService.GoBackAsync(navigationParams);
            }
        }

        private DelegateCommand _SubmitCommand;
        /// <summary>
        /// CanSubmit is the guard. The property setters call RaiseCanExecuteChanged on this cached
        /// instance so the button state follows the inputs.
        /// </summary>
        public DelegateCommand SubmitCommand =>
            _SubmitCommand ?? (_SubmitCommand = new DelegateCommand(Submit, CanSubmit));

        async void Submit()
        {
            Analytics.TrackEvent("Update Account Info Page: User has clicked the submit button.");

            // MESSAGE_INFO_001 is passed in the dismiss-button position of DisplayAlertAsync, with
            // an empty title.
            string errorTitle = _messageHelper.GetMessage("MESSAGE_INFO_001");

            string okString = _messageHelper.GetMessage("MESSAGE_INFO_002");

            // Rebuilds the full number before validating: Dialcode "+44" and MobileNumberLabel
            // "7700900123" give "447700900123". This setter also raises CanExecuteChanged.
            MobileNumber = Dialcode.Replace("+", string.Empty) + MobileNumberLabel;

            // The e-mail is checked first. Either failure shows the same MESSAGE_ERROR_006 alert
            // and nothing else happens.
            if (!_validateService.ValidateEmail(EmailAddress))
            {
                Analytics.TrackEvent("Update Account Info Page: User has entered incorrect Email Address format.");
                await _dialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_006"), errorTitle);
            }
            else
            {
                if (!_validateService.ValidateMobileNumberOrUserID(MobileNumber))
                {
                    Analytics.TrackEvent("Update Account Info Page: User has entered incorrrect Mobile Number format.");
                    await _dialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_006"), errorTitle);
                }
                else
                {
                    // Both processing methods receive MobileNumberLabel, the number without dial
                    // code, not the combined MobileNumber validated above.
                    if (IsApplicant.Value == true)
                    {
                        // A new applicant only has the e-mail checked here. No account is
                        // activated on this path.
                        ProcessApplicantMessage(MobileNumberLabel, EmailAddress);
                    }
                    else
                    {
                        // userName is the field filled from the UserName parameter in
                        // OnNavigatingTo, not the Username property.
                        ProcessMessage(userName, MobileNumberLabel, EmailAddress);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the back end whether the e-mail may be used for a new applicant. On status 0 it
        /// forwards every collected applicant detail to ApplicantPasswordCreation; otherwise it
        /// shows an alert. IsBusy is set for the duration of the call.
        /// </summary>
        async void ProcessApplicantMessage(string mobileNumberLabel, string emailAddress)
        {
            string errorTitle = _messageHelper.GetMessage("MESSAGE_INFO_001");

            string okString = _messageHelper.GetMessage("MESSAGE_INFO_002");

            IsBusy = true;

            // Only Email is filled in. The other applicant fields are not sent with this check.
            var resultNotNexus = await _applicantCreationManager.ValidateApplicantUsernameInformation(new ApplicantCreationEntity
            {
                Email = emailAddress
            });

            if (resultNotNexus.StatusCode == 0)
            {
                // These keys mirror the ones OnNavigatingTo reads on the new-applicant path,
                // including the ApplicanBirthDate spelling. ApplicantMobileNumber is the number
                // without dial code and ApplicantMobileNumberCountryId is SelectedCountryId.
                var navigationParams = new NavigationParameters
                {
                    { "ApplicantFirstName", firstName },
                    { "ApplicantLastName", lastName },
                    { "ApplicantMiddleName", middleName },
                    { "ApplicantNationality", ApplicantNationality },
                    { "ApplicanBirthDate", birthDate },
                    { "ApplicantMobileNumber", mobileNumberLabel},
                    { "ApplicantUsernameEmail", emailAddress },
                    { "ApplicantMobileNumberCountryId", SelectedCountryId },
                    { "ApplicantMaritalStatusId", MaritalStatusId },
                    { "ApplicantSex", Sex },
                    { "ApplicantHighestCertificateId", ApplicantHighestCertificateId },
                    { "IsApplicant", IsApplicant },
                };

                // A relative URI, so this page stays on the Prism navigation stack, unlike the
                // absolute /AccountActivationInfo navigations in ProcessMessage.
                await _navigationService.NavigateAsync("ApplicantPasswordCreation", navigationParams);
            }
            else
            {
                // Non-zero codes: 13 shows a fixed "already taken" text, 100 shows
                // MESSAGE_ERROR_011, 2 shows MESSAGE_ERROR_010, and any other code shows
                // MESSAGE_ERROR_001.
                if (resultNotNexus.StatusCode == 13)
                {
                    await _dialogService.DisplayAlertAsync(string.Empty, "E-mail has already taken by another user.", "OK");
                }
                else
                {
                    if (resultNotNexus.StatusCode == 100)
                    {
                        await _dialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), "OK");
                    }
                    else
                    {
                        if (resultNotNexus.StatusCode == 2)
                        {
                            await _dialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), "OK");
                        }
                        else
                        {
                            await _dialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_001"), "OK");
                        }
                    }
                }
            }

            // Runs after every status, including after the awaited navigation on success.
            IsBusy = false;
        }

        /// <summary>
        /// Activates an existing seafarer or registered-applicant account with the entered number
        /// and e-mail. It then brings PIN storage and settings in line with the activated user and
        /// resets navigation to AccountActivationInfo. Which save path runs depends on whether PIN
        /// storage already holds a user ID.
        /// </summary>
        async void ProcessMessage(string userName, string mobile, string email)
        {
            string errorTitle = _messageHelper.GetMessage("MESSAGE_INFO_001");

            string okString = _messageHelper.GetMessage("MESSAGE_INFO_002");

            string retValue = string.Empty;

            IsBusy = true;

            // userName must have come in as the UserName parameter. TrimStart strips every leading
            // '+', so "++123" becomes "123".
            retValue = userName.TrimStart('+');

            string mode = string.Empty;

            // mode is "applicant" for a registered applicant and "seafarer" otherwise, and is
            // passed straight to ActivateUser.
            if (IsRegisteredApplicant.Value == true)
            {
                mode = "applicant";
            }
            else
            {
                mode = "seafarer";
            }

            // SelectedCountryId is null unless the user picked a dial code from the list; mobile
            // is the number without dial code.
            var result = await _activationManager.ActivateUser(retValue, SelectedCountryId, mobile, email, mode);

            if (result.StatusCode == 0)
            {
                Analytics.TrackEvent("Update Account Info Page: User has successfully activated his/her account.");

                // A non-empty stored ID means a user is already saved locally, and the stored PIN
                // is reused. When it is empty, the branch further down saves the userPin received
                // on navigation.
                var storedUsername = _pinStorage.RetrieveUserID();

                if (!string.IsNullOrEmpty(storedUsername))
                {

                    // Re-saves the user only when the stored login name was the incoming e-mail
                    // and a different e-mail has now been submitted. An unchanged e-mail skips
                    // this block.
                    if (isUsernameEmail && storedUsername != EmailAddress)
                    {
                        if (IsRegisteredApplicant.Value == true)
                        {
                            // IsRegisteredApplicant.Value.ToString() is always "True" here,
                            // because this branch runs only when the flag is true.
                            if (_pinStorage.SaveUserApplicant(IsRegisteredApplicant.Value.ToString(), email, firstName, lastName, _pinStorage.RetrievePIN()))
                            {
                                isUsernameEmail = false;
                                var seafarerToBeSaved = seafarerID;
                                // The IsApplicant setting is "true" for applicants and empty for
                                // seafarers. The SeafarerID setting holds the ID in both cases.
                                _settings.SetValue("IsApplicant", "true");
                                _settings.SetValue("SeafarerID", seafarerToBeSaved);
                            }
                        }
                        else
                        {
                            if (_pinStorage.SaveUser(email, firstName, lastName, _pinStorage.RetrievePIN()))
                            {
                                isUsernameEmail = false;
                                _settings.SetValue("IsApplicant", string.Empty);
                                _settings.SetValue("SeafarerID", seafarerID);
                            }
                        }

                    }

                    // The dial code with special characters removed is prefixed to the number in
                    // the MobileNumber navigation parameter.
                    string noDialCodeSpecial = _stringHelper.RemoveSpecialCharacters(Dialcode);

                    if (IsRegisteredApplicant.Value)
                    {
                        // The stored ID is read again. The save-then-navigate branch runs only
                        // when it is blank; otherwise navigation goes ahead with the existing
                        // record.
                        if (string.IsNullOrWhiteSpace(_pinStorage.RetrieveUserID()))
                        {
                            if (_pinStorage.SaveUserApplicant(IsRegisteredApplicant.Value.ToString(), email, firstName, lastName, _pinStorage.RetrievePIN()))
                            {
                                await ProcessApplicantNavigationToAccountInfo(email, noDialCodeSpecial, mobile);
                            }
                        }
                        else
                        {
                            await ProcessApplicantNavigationToAccountInfo(email, noDialCodeSpecial, mobile);
                        }
                    }
                    else
                    {
                        // The new e-mail is sent as both UserName and EmailAddress, and
                        // countryCode is the value received on navigation.
                        var navigationParams = new NavigationParameters
                    {
                        { "UserName", email },
                        { "FirstName", firstName },
                        { "LastName", lastName },
                        { "EmailAddress", email },
                        { "MobileNumber", noDialCodeSpecial + mobile },
                        { "SeafarerID", seafarerID },
                        { "CountryCode", countryCode },
                    };

                        _settings.SetValue("IsApplicant", string.Empty);

                        // The leading '/' makes this an absolute Prism navigation, which replaces
                        // the navigation stack, so this page cannot be returned to.
                        await _navigationService.NavigateAsync("/AccountActivationInfo", navigationParams);
                    }
                }
                else
                {
                    // No user is stored yet. The PIN passed in on navigation is saved with the
                    // e-mail as username, and navigation follows only if that save succeeds.
                    string noDialCodeSpecial = _stringHelper.RemoveSpecialCharacters(Dialcode);

                    if (IsRegisteredApplicant.Value)
                    {
                        if (_pinStorage.SaveUserApplicant(IsRegisteredApplicant.Value.ToString(), email, firstName, lastName, userPin))
                        {
                            NavigationParameters applicantNavigationParams = new NavigationParameters();
                            var useridApplicant = seafarerID;
                            // Replaces ApplicantNationality with an entity that carries only the
                            // incoming countryCode.
                            ApplicantNationality = new CountryEntity
                            {
                                CountryCode = countryCode
                            };
                            // TryParse leaves ApplicantIDToBeSaved at 0 when seafarerID is null or
                            // not numeric, so this branch does not throw on a bad ID.
                            int.TryParse(useridApplicant, out int ApplicantIDToBeSaved);
                            var ApplicantToBeSaved = new MelviRix.Models.Applicant.ApplicantCreation.ApplicantCreationModel
                            {
                                ApplicantFirstName = firstName,
                                ApplicantLastName = lastName,
                                ApplicantNationality = ApplicantNationality,
                                ApplicantUsername = email,
                                ApplicantID = ApplicantIDToBeSaved
                            };
                            applicantNavigationParams.Add("EmailAddress", email);
                            applicantNavigationParams.Add("ApplicantIsRegistered", IsRegisteredApplicant);
                            applicantNavigationParams.Add("MobileNumber", noDialCodeSpecial + mobile);
                            applicantNavigationParams.Add("ApplicantCreationModel", ApplicantToBeSaved);
                            applicantNavigationParams.Add("ApplicantIsRegistered", IsRegisteredApplicant);

                            // Settings are written only after the save succeeded, and before
                            // navigating.
                            _settings.SetValue("SeafarerID", useridApplicant);
                            _settings.SetValue("IsApplicant", "true");

                            await _navigationService.NavigateAsync("/AccountActivationInfo", applicantNavigationParams);
                        }
                    }
                    else
                    {
                        if (_pinStorage.SaveUser(email, firstName, lastName, userPin))
                        {
                            var navigationParams = new NavigationParameters
                        {
                            { "UserName", email },
                            { "FirstName", firstName },
                            { "LastName", lastName },
                            { "EmailAddress", email },
                            { "MobileNumber", noDialCodeSpecial + mobile },
                            { "SeafarerID", seafarerID },
                            { "CountryCode", countryCode },
                        };

                            _settings.SetValue("SeafarerID", seafarerID);
                            _settings.SetValue("IsApplicant", string.Empty);

                            await _navigationService.NavigateAsync("/AccountActivationInfo", navigationParams);
                        }
                    }
                }
            }
            else
            {
                // Non-zero codes: 1 means activation failed (MESSAGE_ERROR_007), 10 a duplicate
                // e-mail (CONTACT_INFORMATION_ERROR_001), 100 shows MESSAGE_ERROR_011, and 2, -1,
                // -2 or any other code shows MESSAGE_ERROR_001. Each code logs its own analytics
                // event.
                if (result.StatusCode == 1)
                {
                    Analytics.TrackEvent("Update Account Info Page: User was unsuccessful in Account Activation.");
                    await _dialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_007"), errorTitle);
                }
                else
                {
                    if (result.StatusCode == 10)
                    {
                        Analytics.TrackEvent("Update Account Info Page: There was a duplicate email.");
                        await _dialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("CONTACT_INFORMATION_ERROR_001"), errorTitle);
                    }
                    else
                    {
                        if (result.StatusCode == 2)
                        {
                            Analytics.TrackEvent("Update Account Info Page: Network Error.");
                            await _dialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_001"), errorTitle);
                        }
                        else
                        {
                            if (result.StatusCode == -1)
                            {
                                Analytics.TrackEvent("Update Account Info Page: Unkown Error.");
                                await _dialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_001"), errorTitle);
                            }
                            else
                            {
                                if (result.StatusCode == -2)
                                {
                                    Analytics.TrackEvent("Update Account Info Page: Json Data Error.");
                                    await _dialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_001"), errorTitle);
                                }
                                else
                                {
                                    if (result.StatusCode == 100)
                                    {
                                        Analytics.TrackEvent("Login Page: Network Timeout.");
                                        await _dialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_011"), errorTitle);
                                    }
                                    else
                                    {
                                        Analytics.TrackEvent("Update Account Info Page: Uknown Error.");
                                        await _dialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_001"), errorTitle);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Runs after every outcome. On success the awaited navigation has already finished.
            IsBusy = false;
        }

        /// <summary>
        /// Navigates a registered applicant to AccountActivationInfo after writing "true" to the
        /// IsApplicant setting; it writes no other setting. int.Parse throws FormatException when
        /// seafarerID is not numeric and ArgumentNullException when it is null.
        /// </summary>
        private async Task ProcessApplicantNavigationToAccountInfo(string email, string noDialCodeSpecial, string mobile)
        {
            _settings.SetValue("IsApplicant", "true");

            NavigationParameters applicantNavigationParams = new NavigationParameters();
            var useridApplicant = seafarerID;
            ApplicantNationality = new CountryEntity
            {
                CountryCode = countryCode
            };
            var ApplicantToBeSaved = new MelviRix.Models.Applicant.ApplicantCreation.ApplicantCreationModel
            {
                ApplicantFirstName = firstName,
                ApplicantLastName = lastName,
                ApplicantNationality = ApplicantNationality,
                ApplicantUsername = email,
                ApplicantID = int.Parse(useridApplicant)
            };
            applicantNavigationParams.Add("EmailAddress", email);
            applicantNavigationParams.Add("MobileNumber", noDialCodeSpecial + mobile);
            applicantNavigationParams.Add("ApplicantCreationModel", ApplicantToBeSaved);
            applicantNavigationParams.Add("ApplicantIsRegistered", IsRegisteredApplicant);

            await _navigationService.NavigateAsync("/AccountActivationInfo", applicantNavigationParams);
        }

        /// <summary>
        /// Enables Submit only when number, dial code and e-mail are all non-empty; whitespace
        /// counts as non-empty. Format checks happen later in Submit.
        /// </summary>
        bool CanSubmit()
        {
            if (!string.IsNullOrEmpty(MobileNumberLabel)
                && !string.IsNullOrEmpty(Dialcode)
                && !string.IsNullOrEmpty(EmailAddress))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Filled from the CountryCode parameter and empty otherwise. It feeds the fallback
        /// dial-code lookup, the PH length rule and the nationality sent to AccountActivationInfo.
        /// </summary>
        private string countryCode = string.Empty;
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            
        }

        /// <summary>
        /// Sets only Username, which is the value GetCountries receives in OnNavigatingTo.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("UserName"))
            {
                Username = (string)parameters["UserName"];
            }
        }

        /// <summary>
        /// Loads everything the page needs from the navigation parameters and the country service.
        /// It is async void, so callers cannot await it; IsBusy stays true until countries and dial
        /// codes are ready.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            IsBusy = true;

            string errorTitle = _messageHelper.GetMessage("MESSAGE_INFO_001");

            Disclaimer = _messageHelper.GetMessage("UPDATE_ACCOUNT_LABEL_004");

            // Clearing both inputs raises CanExecuteChanged, which disables Submit until the user
            // fills them in again.
            MobileNumberLabel = string.Empty;
            EmailAddress = string.Empty;

            // Both flags get a definite value before any .Value read later in this method or in
            // the commands.
            IsRegisteredApplicant = false;
            IsApplicant = false;

            if (parameters.ContainsKey("IsNewApplicant"))
            {
                IsApplicant = (bool)parameters["IsNewApplicant"];
            }

            if (parameters.ContainsKey("ApplicantIsRegistered"))
            {
                IsRegisteredApplicant = (bool)parameters["ApplicantIsRegistered"];
            }

            // New-applicant path: identity details arrive under Applicant-prefixed keys. Each cast
            // throws if a present key holds a value of another type.
            if (IsApplicant.Value)
            {
                WelcomeText = "Welcome Applicant!";
                Disclaimer = "Please enter a valid mobile number and e-mail address.";

                if (parameters.ContainsKey("ApplicantFirstName"))
                {
                    firstName = (string)parameters["ApplicantFirstName"];
                }

                if (parameters.ContainsKey("ApplicantLastName"))
                {
                    lastName = (string)parameters["ApplicantLastName"];
                }

                if (parameters.ContainsKey("ApplicantMiddleName"))
                {
                    middleName = (string)parameters["ApplicantMiddleName"];
                }

                if (parameters.ContainsKey("ApplicantNationality"))
                {
                    ApplicantNationality = (CountryEntity)parameters["ApplicantNationality"];
                }

                if (parameters.ContainsKey("ApplicanBirthDate"))
                {
                    birthDate = (DateTime)parameters["ApplicanBirthDate"];
                }


                if (parameters.ContainsKey("ApplicantMaritalStatusId"))
                {
                    MaritalStatusId = (int)parameters["ApplicantMaritalStatusId"];
                }

                if (parameters.ContainsKey("ApplicantSex"))
                {
                    Sex = (string)parameters["ApplicantSex"];
                }

                if (parameters.ContainsKey("ApplicantHighestCertificateId"))
                {
                    ApplicantHighestCertificateId = (int)parameters["ApplicantHighestCertificateId"];
                }

                // A null country list becomes an empty one, so the page still loads, just with no
                // dial codes.
                List<CountryEntity> smartCountry = await _commonServiceManager.GetCountries(Username);

                if (smartCountry == null)
                {
                    smartCountry = new List<CountryEntity>();
                }

                var sortedCountries = smartCountry.OrderBy(c => c.CountryName);

                Countries = new SmartObservableCollection<CountryEntity>(sortedCountries);

                DialCodes = new List<DialCodesModel>();

                OrganizeDialCode dialCode = new OrganizeDialCode();

                // Replaces the empty list assigned just above with the dial codes built from the
                // sorted Countries.
                DialCodes = dialCode.OrganizeDialCodes(Countries);

                // Looks the dial code up first by nationality CountryId and then by CountryCode.
                // Both lookups dereference ApplicantNationality, so this path needs that
                // parameter.
                string dialCode2 = _countryFinder.FindDialCodeFromSmartListCountry(Countries, ApplicantNationality.CountryId);

                SelectedDialCode = DialCodes.Where(d => d.DialCode == dialCode2).FirstOrDefault();

                if (SelectedDialCode == null)
                {
                    string defaultDialCode = _countryFinder.FindDialCodeFromSmartListCountryWithCountryCode(Countries, ApplicantNationality.CountryCode);

                    SelectedDialCode = DialCodes.Where(d => d.DialCode == defaultDialCode).FirstOrDefault();
                }

                // With no match, Dialcode is left unset on this path, and CanSubmit keeps Submit
                // disabled.
                if (SelectedDialCode != null)
                {
                    Dialcode = "+" + SelectedDialCode.DialCode;
                }

                string country = string.Empty;

                // For PH the field length drops to 10. The label was cleared at the start of this
                // method, so the ternary leaves it empty here.
                if (ApplicantNationality.CountryCode == "PH")
                {
                    MobileNumberMaxLength = 10;

                    MobileNumberLabel = MobileNumberLabel.Length != 10 ? string.Empty : MobileNumberLabel;
                }
            }
            else
            {
                // Existing-user path: plain keys fill the fields that ProcessMessage and
                // BackToPreviousPage later send on.
                if (parameters.ContainsKey("UserName"))
                {
                    userName = (string)parameters["UserName"];
                }

                if (parameters.ContainsKey("FirstName"))
                {
                    firstName = (string)parameters["FirstName"];
                }

                if (parameters.ContainsKey("LastName"))
                {
                    lastName = (string)parameters["LastName"];
                }

                if (parameters.ContainsKey("UserPin"))
                {
                    userPin = (string)parameters["UserPin"];
                }

                if (parameters.ContainsKey("EmailAddress"))
                {
                    EmailAddress = (string)parameters["EmailAddress"];

                    // Records that the stored login name is this e-mail, so ProcessMessage
                    // re-saves the user if the e-mail is changed.
                    if (EmailAddress == _pinStorage.RetrieveUserID())
                    {
                        isUsernameEmail = true;
                    }
                }

                if (parameters.ContainsKey("MobileNumber"))
                {
                    MobileNumber = (string)parameters["MobileNumber"];
                }

                if (parameters.ContainsKey("SeafarerID"))
                {
                    seafarerID = (string)parameters["SeafarerID"];
                }

                if (parameters.ContainsKey("CountryCode"))
                {
                    countryCode = (string)parameters["CountryCode"];
                }

                if (parameters.ContainsKey("UserCountryId"))
                {
                    CountryId = (int)parameters["UserCountryId"];
                }

                // Everything that can fail while loading countries and the dial code sits inside
                // this try, so a failure sends the user back instead of leaving the page
                // half-filled.
                try
                {
                    if (parameters.ContainsKey("RecoverAccount"))
                    {
                        IsFromRecoverAccount = (bool)parameters["RecoverAccount"];
                    }

                    if (IsRegisteredApplicant.Value)
                    {
                        WelcomeText = "Welcome Applicant";
                    }
                    else
                    {
                        WelcomeText = _messageHelper.GetMessage("ACTIVATION_INFO_LABEL_001");
                    }

                    List<CountryEntity> smartCountry = await _commonServiceManager.GetCountries(Username);


                    if (smartCountry == null) {
                        smartCountry = new List<CountryEntity>();
                    }
                    var sortedCountries = smartCountry.OrderBy(c => c.CountryName);

                    Countries = new SmartObservableCollection<CountryEntity>(sortedCountries);

                    DialCodes = new List<DialCodesModel>();

                    OrganizeDialCode dialCode = new OrganizeDialCode();

                    DialCodes = dialCode.OrganizeDialCodes(Countries);

                    // Same two-step lookup as the applicant path, using CountryId and then
                    // countryCode.
                    string dialCode2 = _countryFinder.FindDialCodeFromSmartListCountry(Countries, CountryId);

                    SelectedDialCode = DialCodes.Where(d => d.DialCode == dialCode2).FirstOrDefault();

                    if (SelectedDialCode == null)
                    {
                        string defaultDialCode = _countryFinder.FindDialCodeFromSmartListCountryWithCountryCode(Countries, countryCode);

                        SelectedDialCode = DialCodes.Where(d => d.DialCode == defaultDialCode).FirstOrDefault();
                    }

                    // Throws NullReferenceException when neither lookup matched. The catch below
                    // then shows MESSAGE_ERROR_013 and goes back.
                    Dialcode = "+" + SelectedDialCode.DialCode;

                    string country = string.Empty;

                    // The label is the incoming number with special characters removed, or empty
                    // when none was passed.
                    if (!string.IsNullOrEmpty(MobileNumber))
                    {
                        MobileNumberLabel = _stringHelper.RemoveSpecialCharacters(MobileNumber);
                    }
                    else
                    {
                        MobileNumberLabel = string.Empty;
                    }

                    // For PH the field length is 10 and a number of any other length is cleared: a
                    // 10-character value is kept and a 12-character one becomes empty.
                    if (countryCode == "PH")
                    {
                        MobileNumberMaxLength = 10;

                        MobileNumberLabel = MobileNumberLabel.Length != 10 ? string.Empty : MobileNumberLabel;
                    }
                }
                catch
                {
                    // IsBusy is cleared first. Then the alert is awaited and BackToPreviousPage
                    // runs with whatever identity fields were read before the failure.
                    IsBusy = false;
                    await _dialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_013"), errorTitle);
                    BackToPreviousPage();
                }
            }
            // Also reached after the catch, so IsBusy always ends false once loading stops.
            IsBusy = false;
        }
    }
}
