/*
 * Backs a page that edits one existing next-of-kin record of a user profile. On a New navigation,
 * OnNavigatedTo reads the passed parameters and checks connectivity. It then fetches relationship
 * and sex options plus the country list, builds the dial-code picker lists, copies the record into
 * the bound properties, and splits each stored number into a dial prefix and a local part. Setters
 * cascade: picker indexes fill display strings, the chosen relationship controls health-insurance
 * visibility, and the two toggles drive Yes/No labels. SaveCommand checks the fields, sends an
 * EditNextOfKinEntity through the profile manager, and on success goes back with a NextOfKinEntity
 * and display data as navigation parameters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

using MelviRix.Helpers;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserProfile;
using MelviRix.Common.Settings;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.CommonServices;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Entities.CommonEntities;
using MelviRix.Entities.SeafarerProfile.NextOfKin;
using MelviRix.Managers.CommonService;
using MelviRix.Common.Utilities;
using MelviRix.Models.CommonModels;
using NavigationParameterKeys = MelviRix.Common.Common.AppConstants;

namespace MelviRix.ViewModels.ProfileViewModels.NextOfKinViewModels
{
    /// <summary>
    /// Prism view model for the edit page; INavigationAware supplies the OnNavigatedTo and
    /// OnNavigatedFrom callbacks through which the record to edit arrives.
    /// </summary>
    public class NextOfKinEditingViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Injected services. The profile manager loads options and saves the record, and the
        /// common service manager supplies countries. The validate service checks email and
        /// numbers, and the string helper cleans stored numbers that do not begin with the selected
        /// dial code.
        /// </summary>
        private readonly ISettings _settings;
        private readonly IUserProfileManager _userProfileManager;
        private readonly IPinStorage _pinStorage;
        private readonly INetworkConnectivity _networkConnectivity;
        private readonly ICommonServiceManager _commonServiceManager;
        private readonly RegexHelper regexHelper;
        private readonly IValidateService _validateService;
        private readonly IStringHelper _stringHelper;

        /// <summary>
        /// Raised while loading or saving. OnNavigatedTo clears it in its finally block, so every
        /// path through that method resets it.
        /// </summary>
        private bool _IsBusy;
        public bool IsBusy
        {
            get => this._IsBusy;
            set => SetProperty(ref _IsBusy, value);
        }

        /// <summary>
        /// Stores the injected services, creates a RegexHelper and records an analytics event each
        /// time an instance is constructed.
        /// </summary>
        public NextOfKinEditingViewModel(
            INavigationService navigationService, 
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            IUserProfileManager userProfileManager,
            ISettings settings,
            IPinStorage pinStorage,
            INetworkConnectivity networkConnectivity,
            ICommonServiceManager commonServiceManager,
            IValidateService validateService,
            IStringHelper stringHelper)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager)
        {
            this._settings = settings;
            this._userProfileManager = userProfileManager;
            this._pinStorage = pinStorage;
            this._networkConnectivity = networkConnectivity;
            this._commonServiceManager = commonServiceManager;
            this._validateService = validateService;
            this._stringHelper = stringHelper;
            this.regexHelper = new RegexHelper();

            // The event name is a literal string sent to App Center Analytics, so renaming it
            // starts a separate event series.
            Analytics.TrackEvent("Next Of Kin Editing Page has been accessed");
        }

        #region -- Public Properties --
        public string Icon => "\uF110";

        string _displayName;
        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }

        string _UserID;
        public string UserID
        {
            get => _UserID;
            set => SetProperty(ref _UserID, value);
        }
        string _profileImage;
        public string ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value);
        }

        string _countryCode;
        public string CountryCode
        {
            get => _countryCode;
            set => SetProperty(ref _countryCode, value);
        }

        List<CountryEntity> _listOfCountry;
        public List<CountryEntity> ListOfCountry
        {
            get => _listOfCountry;
            set => SetProperty(ref _listOfCountry, value);
        }

        /// <summary>
        /// Choosing a non-null country resets both picker displays to its dial code with a plus and
        /// both DisplayOnly fields to the bare code. It also stores its id in CountryID, which Save
        /// sends. Example: DialCode 44 gives PhoneDisplay "+44" and PhoneDisplayOnly "44". A null
        /// value is stored but changes nothing else.
        /// </summary>
        CountryEntity _selectedCountry;
        public CountryEntity SelectedCountry
        {
            get => _selectedCountry;
            set
            {
                this.SetProperty(ref _selectedCountry, value);
                if(_selectedCountry != null)
                {
                    // Overwrites any display set by the phone or mobile picker, so this setter
                    // must run before the per-number displays are restored during loading.
                    this.PhoneDisplay = string.Format("+{0}", _selectedCountry.DialCode.ToString());
                    this.MobileDisplay = string.Format("+{0}", _selectedCountry.DialCode.ToString());
                    this.PhoneDisplayOnly = _selectedCountry.DialCode.ToString();
                    this.MobileDisplayOnly = _selectedCountry.DialCode.ToString();
                    // A null CountryId becomes 0 here through GetValueOrDefault.
                    this.CountryID = _selectedCountry.CountryId.GetValueOrDefault();
                }
            }
        }

        string _selectedDisplayCountry;
        public string SelectedDisplayCountry
        {
            get => _selectedDisplayCountry;
            set => SetProperty(ref _selectedDisplayCountry, value);
        }

        string _phoneEntry;
        public string PhoneEntry
        {
            get => _phoneEntry;
            set => SetProperty(ref _phoneEntry, value);
        }

        string _mobileEntry;
        public string MobileEntry
        {
            get => _mobileEntry;
            set => SetProperty(ref _mobileEntry, value);
        }

        /// <summary>
        /// Maps a picker index to the country name. -1, meaning no selection, leaves the text
        /// unchanged. Any other value must be a valid index into ListOfCountry, so the list has to
        /// be loaded first.
        /// </summary>
        int _selectedCountryIndex;
        public int SelectedCountryIndex
        {
            get => _selectedCountryIndex;
            set
            {
                this.SetProperty(ref _selectedCountryIndex, value);
                if (_selectedCountryIndex > -1)
                {
                    this.SelectedDisplayCountry = ListOfCountry[_selectedCountryIndex].CountryName + "";
                }
            }
        }

        /// <summary>
        /// Backing field is declared further down with the default "No"; the PensionFund setter
        /// keeps it in step with the toggle.
        /// </summary>
        public string PensionFundLabel
        {
            get => _pensionFundLabel;
            set => SetProperty(ref _pensionFundLabel, value);
        }

        /// <summary>
        /// Backing field defaults to "No"; it is kept in step by both the HealthInsurance setter
        /// and the SelectedRelationship setter.
        /// </summary>
        public string HealthInsuranceLabel
        {
            get => _healthInsuranceLabel;
            set => SetProperty(ref _healthInsuranceLabel, value);
        }

        /// <summary>
        /// Filled from the next-of-kin service response and used to translate between relationship
        /// ids and their display text.
        /// </summary>
        List<FamilyRelationshipEntity> _listOfFamilyRelationships;
        public List<FamilyRelationshipEntity> ListOfFamilyRelationships
        {
            get => _listOfFamilyRelationships;
            set => SetProperty(ref _listOfFamilyRelationships, value);
        }
        /// <summary>
        /// Set once during loading by the pension rule in OnNavigatedTo.
        /// </summary>
        bool _isPensionBeneficiaryVisible;
        public bool IsPensionBeneficiaryVisibile
        {
            get => _isPensionBeneficiaryVisible;
            set => SetProperty(ref _isPensionBeneficiaryVisible, value);
        }
        /// <summary>
        /// Null assignments are ignored, so the previous selection stays when a bound picker
        /// reports no item.
        /// </summary>
        FamilyRelationshipEntity _selectedFamilyRelationship;
        public FamilyRelationshipEntity SelectedFamilyRelationship
        {
            get => _selectedFamilyRelationship;
            set
            {
                if (value != null)
                {
                    SetProperty(ref _selectedFamilyRelationship, value);
                }
            }
        }

        /// <summary>
        /// Only the exact text "Wife" shows the health-insurance option. Any other value hides it
        /// and also clears HealthInsurance and its label. During loading, HealthInsurance is copied
        /// from the record before this setter runs with the record's relationship, so a loaded true
        /// is reset to false unless the relationship is "Wife".
        /// </summary>
        string _selectedRelationship;
        public string SelectedRelationship
        {
            get => _selectedRelationship;
            set
            {
                this.SetProperty(ref _selectedRelationship, value);
                if (this.SelectedRelationship == "Wife")
                {
                    IsHealthInsuranceVisibile = true;
                }
                else
                {
                    IsHealthInsuranceVisibile = false;
                    HealthInsurance = false;
                    HealthInsuranceLabel = "No";
                }
            }
        }

        /// <summary>
        /// Updates both the relationship text, which applies the health-insurance rule, and
        /// FamilyRelationshipID, the id that Save sends. An index of -1 changes neither.
        /// </summary>
        int _selectedFamilyRelationshipIndex;
        public int SelectedFamilyRelationshipIndex
        {
            get => _selectedFamilyRelationshipIndex;
            set
            {
                this.SetProperty(ref _selectedFamilyRelationshipIndex, value);
                if (_selectedFamilyRelationshipIndex > -1)
                {
                    this.SelectedRelationship = ListOfFamilyRelationships[_selectedFamilyRelationshipIndex].FamilyRelationship+ "";
                    this.FamilyRelationshipID = ListOfFamilyRelationships[_selectedFamilyRelationshipIndex].FamilyRelationshipID;
                }
            }
        }

        /// <summary>
        /// Built in OnNavigatedTo with a placeholder at index 0 whose ListCountryId is null,
        /// followed by one entry per country in ListOfCountry order.
        /// </summary>
        ObservableCollection<EditNextOfKinCodesModel> _listOfPhone;
        public ObservableCollection<EditNextOfKinCodesModel> ListOfPhone
        {
            get => _listOfPhone;
            set => SetProperty(ref _listOfPhone, value);
        }

        /// <summary>
        /// Null is ignored, keeping the previous selection.
        /// </summary>
        EditNextOfKinCodesModel _selectedPhone;
        public EditNextOfKinCodesModel SelectedPhone
        {
            get => _selectedPhone;
            set
            {
                if (value != null)
                {
                    SetProperty(ref _selectedPhone, value);
                }
            }
        }

        string _phoneDisplay;
        public string PhoneDisplay
        {
            get => _phoneDisplay;
            set => SetProperty(ref _phoneDisplay, value);
        }

        /// <summary>
        /// Index 0 is the placeholder with an empty display. Save reads ListOfPhone at this index
        /// for the country id and rejects a typed number while the index is 0.
        /// </summary>
        int _selectedPhoneIndex;
        public int SelectedPhoneIndex
        {
            get => _selectedPhoneIndex;
            set
            {
                this.SetProperty(ref _selectedPhoneIndex, value);
                if (_selectedPhoneIndex > -1)
                {
                    this.PhoneDisplay = ListOfPhone[_selectedPhoneIndex].ListBoxDisplay+ "";
                }
            }
        }

        /// <summary>
        /// After loading, this holds the same collection instance as ListOfPhone, so both pickers
        /// share one set of entries.
        /// </summary>
        ObservableCollection<EditNextOfKinCodesModel> _listOfMobile;
        public ObservableCollection<EditNextOfKinCodesModel> ListOfMobile
        {
            get => _listOfMobile;
            set => SetProperty(ref _listOfMobile, value);
        }

        /// <summary>
        /// Null is ignored, keeping the previous selection.
        /// </summary>
        EditNextOfKinCodesModel _selectedMobile;
        public EditNextOfKinCodesModel SelectedMobile
        {
            get => _selectedMobile;
            set
            {
                if (value != null)
                {
                    SetProperty(ref _selectedMobile, value);
                }
            }
        }

        string _mobileDisplay;
        public string MobileDisplay
        {
            get => _mobileDisplay;
            set => SetProperty(ref _mobileDisplay, value);
        }

        /// <summary>
        /// Same rules as SelectedPhoneIndex, applied to the mobile number; index 0 is the shared
        /// placeholder.
        /// </summary>
        int _selectedMobileIndex;
        public int SelectedMobileIndex
        {
            get => _selectedMobileIndex;
            set
            {
                this.SetProperty(ref _selectedMobileIndex, value);
                if (_selectedMobileIndex > -1)
                {
                    this.MobileDisplay = ListOfMobile[_selectedMobileIndex].ListBoxDisplay+"";
                }
            }
        }

        /// <summary>
        /// Sex options from the service; ListOfSex holds only their names for the picker.
        /// </summary>
        List<SexEntity> _sexOptions;
        public List<SexEntity> SexOptions
        {
            get => _sexOptions;
            set => SetProperty(ref _sexOptions, value);
        }
        List<string> _listOfSex;
        public List<string> ListOfSex
        {
            get => _listOfSex;
            set => SetProperty(ref _listOfSex, value);
        }

        /// <summary>
        /// Maps a picker index to the sex name; -1 leaves SelectedSex unchanged.
        /// </summary>
        int _selectedSexIndex;
        public int SelectedSexIndex
        {
            get => _selectedSexIndex;
            set
            {
                this.SetProperty(ref _selectedSexIndex, value);
                if (_selectedSexIndex > -1)
                {
                    this.SelectedSex = ListOfSex[_selectedSexIndex] + "";
                }
            }
        }

        /// <summary>
        /// Save requires a value here and sends only its first character.
        /// </summary>
        string _selectedSex;
        public string SelectedSex
        {
            get => _selectedSex;
            set => SetProperty(ref _selectedSex, value);
        }

        bool _isLastNameError;
        public bool IsLastNameError
        {
            get => _isLastNameError;
            set => SetProperty(ref _isLastNameError, value);
        }
        /// <summary>
        /// LastName, FirstName, StreetAddress and City are required: Save returns without a message
        /// when any of them is null or empty.
        /// </summary>
        string _lastName;
        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }

        bool _isFirstNameError;
        public bool IsFirstNameError
        {
            get => _isFirstNameError;
            set => SetProperty(ref _isFirstNameError, value);
        }
        string _firstName;
        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }

        bool _isMiddleNameError;
        public bool IsMiddleNameError
        {
            get => _isMiddleNameError;
            set => SetProperty(ref _isMiddleNameError, value);
        }
        string _middleName;
        public string MiddleName
        {
            get => _middleName;
            set => SetProperty(ref _middleName, value);
        }

        bool _isMaidenNameError;
        public bool IsMaidenNameError
        {
            get => _isMaidenNameError;
            set => SetProperty(ref _isMaidenNameError, value);
        }
        string _maidenName;
        public string MaidenName
        {
            get => _maidenName;
            set => SetProperty(ref _maidenName, value);
        }

        bool _isStreetAddressError;
        public bool IsStreetAddressError
        {
            get => _isStreetAddressError;
            set => SetProperty(ref _isStreetAddressError, value);
        }
        string _streetAddress;
        public string StreetAddress
        {
            get => _streetAddress;
            set => SetProperty(ref _streetAddress, value);
        }

        bool _isCityError;
        public bool IsCityError
        {
            get => _isCityError;
            set => SetProperty(ref _isCityError, value);
        }
        string _city;
        public string City
        {
            get => _city;
            set => SetProperty(ref _city, value);
        }

        bool _isEmailError;
        public bool IsEmailError
        {
            get => _isEmailError;
            set => SetProperty(ref _isEmailError, value);
        }

        bool _isEmailErrorVisible;
        public bool IsEmailErrorVisible
        {
            get => _isEmailErrorVisible;
            set => SetProperty(ref _isEmailErrorVisible, value);
        }
        /// <summary>
        /// Optional. Save validates the format only when a value is present.
        /// </summary>
        string _email;
        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        bool _isPostalOfficeError;
        public bool IsPostalOfficeError
        {
            get => _isPostalOfficeError;
            set => SetProperty(ref _isPostalOfficeError, value);
        }
        string _postalOffice;
        public string PostalOffice
        {
            get => _postalOffice;
            set => SetProperty(ref _postalOffice, value);
        }

        bool _isZipCodeError;
        public bool IsZipCodeError
        {
            get => _isZipCodeError;
            set => SetProperty(ref _isZipCodeError, value);
        }

        string _zipCodeError;
        public string ZipCodeError
        {
            get => _zipCodeError;
            set => SetProperty(ref _zipCodeError, value);
        }

        string _zipCode;
        public string ZipCode
        {
            get => _zipCode;
            set => SetProperty(ref _zipCode, value);
        }
        /// <summary>
        /// Starts at the current time. The setter mirrors the value into UserBirthDate using the
        /// "dd.MM.yyyy" format, and Save sends a null birth date whenever that text is empty.
        /// </summary>
        DateTime? _birthDate = DateTime.Now;
        public DateTime? BirthDate
        {
            get { return _birthDate; }
            set
            {
                SetProperty(ref _birthDate, value);
                // default(DateTime), which loading uses for a missing birth date, and 1 January
                // 1900 both produce blank text. Example: 5 March 1980 gives "05.03.1980", while 1
                // January 1900 formats as "01.01.1900" and is then blanked.
                if (_birthDate == new DateTime())
                    this.UserBirthDate = string.Empty;
                else
                    this.UserBirthDate = _birthDate?.ToString("dd.MM.yyyy");

                if (this.UserBirthDate == "01.01.1900")
                    this.UserBirthDate = string.Empty;
            }
        }

        string _userBirthDate;
        public string UserBirthDate
        {
            get { return _userBirthDate; }
            set
            {
                this.SetProperty(ref _userBirthDate, value);
            }
        }

        private string _pensionFundLabel = "No";

        private string _healthInsuranceLabel = "No";

        /// <summary>
        /// Initial colour of the email underline, a grey given as hex.
        /// </summary>
        Color _lineEmail1Color = Color.FromHex("#8E8E8E");
        public Color lineEmail1Color
        {
            get => _lineEmail1Color;
            set => SetProperty(ref _lineEmail1Color, value);
        }

        bool _lblEmail1ErrorIsVisible;
        public bool lblEmail1ErrorIsVisible
        {
            get => _lblEmail1ErrorIsVisible;
            set => SetProperty(ref _lblEmail1ErrorIsVisible, value);
        }

        public string CalendarIcon => "\uF15C";

        /// <summary>
        /// User name taken from the navigation parameters. It is used to fetch options and
        /// countries, sent as Username in the update and passed back on success; it is separate
        /// from the bindable userName property.
        /// </summary>
        private string userNameLocal = string.Empty;

        string _UserName;
        public string userName
        {
            get => _UserName;
            set => SetProperty(ref _UserName, value);
        }

        /// <summary>
        /// Passed in by the caller and used only in the pension-beneficiary visibility rule.
        /// </summary>
        private bool isTherePensionBeneficiary;

        /// <summary>
        /// These defaults are replaced by the loaded record in OnNavigatedTo, and Save sends the
        /// current values.
        /// </summary>
        private int? CountryID = 1;
        private int? FamilyRelationshipID = 1;

        /// <summary>
        /// Identifies the record being edited; copied from the record's NexOfKinID and Order and
        /// sent unchanged in the update and in the result.
        /// </summary>
        private int? NextOfKinEditID = 1;

        private int? NextOfKinEditOrder = 1;

        /// <summary>
        /// Sex value from the loaded record. Only its first character, compared case-insensitively,
        /// is used to pick SelectedSex.
        /// </summary>
        private string SexEdit;

        /// <summary>
        /// Bare dial code without the plus, set only by the SelectedCountry setter. After a
        /// successful save it is prefixed to the entered numbers to build the returned values.
        /// </summary>
        private string PhoneDisplayOnly = string.Empty;
        private string MobileDisplayOnly = string.Empty;

        /// <summary>
        /// The setter keeps HealthInsuranceLabel at "Yes" or "No" to match the flag.
        /// </summary>
        bool _healthInsurance;
        public bool HealthInsurance
        {
            get => _healthInsurance;
            set
            {
                SetProperty(ref _healthInsurance, value);
                if(_healthInsurance)
                {
                    HealthInsuranceLabel = "Yes";
                }
                else
                {
                    HealthInsuranceLabel = "No";
                }
            }
        }

        /// <summary>
        /// The setter keeps PensionFundLabel at "Yes" or "No" to match the flag.
        /// </summary>
        bool _pensionFund;
        public bool PensionFund
        {
            get => _pensionFund;
            set
            {
                SetProperty(ref _pensionFund, value);
                if(_pensionFund)
                {
                    PensionFundLabel = "Yes";
                }
                else
                {
                    PensionFundLabel = "No";
                }
            }
        }



        /// <summary>
        /// Number of next-of-kin records, passed in by the caller. It stays 0 when the parameter is
        /// absent, which hides the pension option unless another branch applies.
        /// </summary>
        int CountOfNextOfKin;

        bool _isHealthInsuranceVisible;
        /// <summary>
        /// Shown only while SelectedRelationship is "Wife".
        /// </summary>
        public bool IsHealthInsuranceVisibile
        {
            get { return _isHealthInsuranceVisible; }
            set
            {
                SetProperty(ref _isHealthInsuranceVisible, value);
            }
        }

        #endregion

        #region -- Public Property Templates --
        public string TemplateTitle => "EDIT NEXT OF KIN";

        /// <summary>
        /// Back command.
        /// </summary>
        DelegateCommand _BackCommand;
        /// <summary>
        /// Commands are created lazily on first access and the same instance is returned
        /// afterwards.
        /// </summary>
        public DelegateCommand BackCommand =>
            _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Save command.
        /// </summary>
        DelegateCommand _SaveCommand;
        public DelegateCommand SaveCommand =>
            _SaveCommand ?? (_SaveCommand = new DelegateCommand(ExecuteSaveCommand));
        #endregion

        /// <summary>
        /// Saves the updated next of kin information
        /// </summary>
        async void ExecuteSaveCommand()
        {
            // Fills the update entity before checking anything. Each failed check returns without
            // a message, and IsBusy is set only after every check passes.
            string ok = this.MessageHelperService.GetMessage(MessageResourceKeys.MESSAGE_INFO_001);
            string error = this.MessageHelperService.GetMessage(MessageResourceKeys.MESSAGE_INFO_002);

            EditNextOfKinEntity nextOfKinForUpdate = new EditNextOfKinEntity();
            nextOfKinForUpdate.Username = this.userNameLocal;
            // A blank UserBirthDate, which covers default(DateTime) and 1 January 1900, sends no
            // birth date instead of the underlying value.
            nextOfKinForUpdate.BirthDate = string.IsNullOrEmpty(this.UserBirthDate) ? (DateTime?)null : this.BirthDate;
            nextOfKinForUpdate.City = this.City;
            nextOfKinForUpdate.CountryId = this.CountryID;
            nextOfKinForUpdate.Email = this.Email;
            nextOfKinForUpdate.FamilyRelationshipID = this.FamilyRelationshipID;
            nextOfKinForUpdate.Firstname = this.FirstName;
            nextOfKinForUpdate.HasHealthInsurance = this.HealthInsurance;
            nextOfKinForUpdate.IsPensionBeneficiary = this.PensionFund;
            nextOfKinForUpdate.Lastname = this.LastName;
            nextOfKinForUpdate.Middlename = this.MiddleName;
            // Relies on both picker indexes being valid positions in their lists. Index 0 is the
            // placeholder and yields a null country id.
            nextOfKinForUpdate.UserPhoneNumberCountryId = this.ListOfMobile[SelectedMobileIndex].ListCountryId;
            nextOfKinForUpdate.UserTelephoneNumberCountryId = this.ListOfPhone[SelectedPhoneIndex].ListCountryId;
            // Null numbers become empty strings, so the validator below always receives a string.
            nextOfKinForUpdate.Mobile = !string.IsNullOrEmpty(this.MobileEntry) ? this.MobileEntry : string.Empty;
            nextOfKinForUpdate.Phone = !string.IsNullOrEmpty(this.PhoneEntry) ? this.PhoneEntry : string.Empty;
            nextOfKinForUpdate.NextOfKinID = this.NextOfKinEditID;
            nextOfKinForUpdate.Order = this.NextOfKinEditOrder;
            nextOfKinForUpdate.PostOffice = this.PostalOffice;
            nextOfKinForUpdate.StreetAddress = this.StreetAddress;
            // A sex must be chosen; only its first letter is sent. For example, a name "Female"
            // would send "F".
            if (string.IsNullOrEmpty(this.SelectedSex)) return;
            nextOfKinForUpdate.Sex = this.SelectedSex.Substring(0, 1);
            nextOfKinForUpdate.ZipCode = this.ZipCode;
            nextOfKinForUpdate.MaidenName = this.MaidenName;

            if (string.IsNullOrEmpty(this.LastName)) return;
            if (string.IsNullOrEmpty(this.FirstName)) return;
            if (string.IsNullOrEmpty(this.StreetAddress)) return;
            if (string.IsNullOrEmpty(this.City)) return;

            // Email format is checked only when an email is present; both numbers are always
            // passed to the number validator.
            if (!string.IsNullOrEmpty(nextOfKinForUpdate.Email) && !this._validateService.ValidateEmail(nextOfKinForUpdate.Email)) return;
            if (!this._validateService.ValidateMobileNumberOrUserID(nextOfKinForUpdate.Mobile)) return;
            if (!this._validateService.ValidateMobileNumberOrUserID(nextOfKinForUpdate.Phone)) return;

            // A typed number with the placeholder still selected has no country id and is
            // rejected, while a blank number with the placeholder is allowed.
            if (this.SelectedMobileIndex == 0 && !string.IsNullOrWhiteSpace(this.MobileEntry)) return;
            if (this.SelectedPhoneIndex == 0 && !string.IsNullOrWhiteSpace(this.PhoneEntry)) return;
            this.IsBusy = true;

            var nextOfKinEditResult = await this._userProfileManager.EditNextOfKin(nextOfKinForUpdate);

            // When the response status code equals 100, the error message is shown and the page
            // goes back without parameters, so the previous page receives no updated record.
            if(nextOfKinEditResult.StatusCode == 100)
            {
                await this.PageDialogService.DisplayAlertAsync(string.Empty, this.MessageHelperService.GetMessage(MessageResourceKeys.MESSAGE_ERROR_011), ok);
                await this.NavigationService.GoBackAsync();
                this.IsBusy = false;
            }
            else
            {
                // Builds the record handed back to the previous page from the same values that
                // were just sent.
                NextOfKinEntity nextOfKin = new NextOfKinEntity();

                nextOfKin.BirthDate = nextOfKinForUpdate.BirthDate;
                nextOfKin.City = this.City;
                nextOfKin.CountryId = this.CountryID.GetValueOrDefault();
                nextOfKin.Email = this.Email;
                nextOfKin.FamilyRelationshipID = this.FamilyRelationshipID.GetValueOrDefault();
                nextOfKin.FirstName = this.FirstName;
                nextOfKin.IsHealthInsured = this.HealthInsurance;
                nextOfKin.isPensionBenificiary = this.PensionFund;
                nextOfKin.LastName = this.LastName;
                nextOfKin.MiddleName = this.MiddleName;
                // Joins the bare dial code of SelectedCountry with the entered digits, without a
                // plus. Example: PhoneDisplayOnly "44" and MobileEntry "7700123" give "447700123";
                // an empty entry gives an empty string.
                nextOfKin.PhoneNumber = !string.IsNullOrEmpty(this.MobileEntry) ? string.Format("{0}{1}" ,this.MobileDisplayOnly, this.MobileEntry) : string.Empty;
                nextOfKin.TelephoneNumber = !string.IsNullOrEmpty(this.PhoneEntry) ? string.Format("{0}{1}", this.PhoneDisplayOnly, this.PhoneEntry) : string.Empty;
                nextOfKin.NextOfKinID = this.NextOfKinEditID;
                nextOfKin.Order = this.NextOfKinEditOrder.GetValueOrDefault();
                nextOfKin.PostalOffice = this.PostalOffice;
                nextOfKin.StreetAddress = this.StreetAddress;
                // Stores the full sex name as it appears in SexOptions, unlike the one-letter code
                // sent in the update, or null when no name matches.
                nextOfKin.Sex = this.SexOptions.Where(s => s.SexName == SelectedSex).Select(s => s.SexName).FirstOrDefault();
                nextOfKin.ZipCode = this.ZipCode;
                nextOfKin.MaidenName = this.MaidenName;

                // Looks up the relationship text for the id that was sent; it is null when the id
                // is not in the list.
                string familyRelationship = this.ListOfFamilyRelationships.Where(fr => fr.FamilyRelationshipID == nextOfKinForUpdate.FamilyRelationshipID).Select(fr => fr.FamilyRelationship).FirstOrDefault();

                // Keys come from AppConstants; the page being returned to reads these same keys.
                NavigationParameters param = new NavigationParameters();

                param.Add(NavigationParameterKeys.UserName, this.userNameLocal);
                param.Add(NavigationParameterKeys.NextOfKinDetail, nextOfKin);
                param.Add(NavigationParameterKeys.NextOfKinFamilyRelationship, familyRelationship);

                param.Add(NavigationParameterKeys.DisplayedName, this.DisplayName);
                param.Add(NavigationParameterKeys.ProfilePicture, this.ProfileImage);
                param.Add(NavigationParameterKeys.SeafarerID, this.UserID);
                param.Add(NavigationParameterKeys.CountryCode, this.CountryCode);
                param.Add(NavigationParameterKeys.NextOfKinCountry, this.SelectedDisplayCountry);

                // Busy is cleared before the success alert here, but in the error branch only
                // after navigating back.
                this.IsBusy = false;
                await this.PageDialogService.DisplayAlertAsync("Successful", "Information saved.", "OK");
                await this.NavigationService.GoBackAsync(param);
            }
        }

        /// <summary>
        /// Back even handler.
        /// </summary>
        async void ExecuteBackCommand()
        {
            // DisplayAlertAsync with accept and cancel labels returns true only when the accept
            // button is pressed. Only then does the page go back, discarding unsaved edits.
            var result = await this.PageDialogService.DisplayAlertAsync(string.Empty, this.MessageHelperService.GetMessage(MessageResourceKeys.PERSONAL_INFO_LABEL_002), this.MessageHelperService.GetMessage(MessageResourceKeys.VALUE_HELPER_LABEL_001), this.MessageHelperService.GetMessage(MessageResourceKeys.VALUE_HELPER_LABEL_002));

            if (result)
            {
                await this.NavigationService.GoBackAsync();
            }
        }

        #region -- Overrides --

        /// <summary>
        /// Defers entirely to the base class.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Loads data only on a New navigation. Returning to this page with Back exits early, so
        /// edits made before opening another page are kept. Being async void, any exception has to
        /// be handled by the catch block below.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (this.NavigationMode == NavigationMode.Back)
            {
                return;
            }

            try
            {
                string ok = this.MessageHelperService.GetMessage(MessageResourceKeys.MESSAGE_INFO_001);
                string error = this.MessageHelperService.GetMessage(MessageResourceKeys.MESSAGE_INFO_002);

                if (this.NavigationMode == NavigationMode.New)
                {
                    this.IsBusy = true;
                    await Task.Delay(200);

                    // Each parameter is optional and leaves its default when absent. A value of
                    // the wrong type makes the cast throw, which ends in the catch block.
                    if(parameters.ContainsKey(NavigationParameterKeys.SeafarerID))
                    {
                        this.UserID = (string)parameters[NavigationParameterKeys.SeafarerID];
                    }

                    if(parameters.ContainsKey(NavigationParameterKeys.DisplayedName))
                    {
                        this.DisplayName = (string)parameters[NavigationParameterKeys.DisplayedName];
                    }

                    if(parameters.ContainsKey(NavigationParameterKeys.ProfilePicture))
                    {
                        this.ProfileImage = (string)parameters[NavigationParameterKeys.ProfilePicture];
                    }

                    if(parameters.ContainsKey(NavigationParameterKeys.CountryCode))
                    {
                        this.CountryCode = (string)parameters[NavigationParameterKeys.CountryCode];
                    }

                    if(parameters.ContainsKey(NavigationParameterKeys.CountOfNextOfKin))
                    {
                        this.CountOfNextOfKin = (int)parameters[NavigationParameterKeys.CountOfNextOfKin];
                    }

                    if(parameters.ContainsKey(NavigationParameterKeys.PensionBeneficiary))
                    {
                        this.isTherePensionBeneficiary = (bool)parameters[NavigationParameterKeys.PensionBeneficiary];
                    }

                    // Without the NextOfKinEditing parameter an empty entity is used. Its null Sex
                    // then makes the sex lookup further down throw, and the catch shows the
                    // generic error.
                    AddNextOfKinEntity nextOfKinDetailInput = new AddNextOfKinEntity();

                    if (parameters.ContainsKey(NavigationParameterKeys.NextOfKinEditing))
                    {
                        nextOfKinDetailInput = (AddNextOfKinEntity)parameters[NavigationParameterKeys.NextOfKinEditing];
                    }

                    if (parameters.ContainsKey(NavigationParameterKeys.UserName))
                    {
                        this.userNameLocal = (string)parameters[NavigationParameterKeys.UserName];
                    }

                    // With no connection, an error alert is shown and the page goes back; the
                    // finally block clears busy.
                    if (!this._networkConnectivity.CheckConnection())
                    {
                        this.IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(error, MessageHelperService.GetMessage(MessageResourceKeys.MESSAGE_ERROR_010), ok);
                        await this.NavigationService.GoBackAsync();

                        return;
                    }

                    // This response supplies the relationship list and sex options. When its
                    // status code equals 100, the generic error is shown and the page goes back.
                    var seafarerProfileViewResult = await this._userProfileManager.GetSeafarerNextOfKins(this.userNameLocal);

                    if(seafarerProfileViewResult.StatusCode == 100)
                    {
                        await this.PageDialogService.DisplayAlertAsync(string.Empty, this.MessageHelperService.GetMessage(MessageResourceKeys.MESSAGE_ERROR_011), ok);
                        await this.NavigationService.GoBackAsync();
                        this.IsBusy = false;
                    }
                    else
                    {
                        // Only the first country's status code is checked against 100; a null list
                        // skips that check.
                        var seafarerCountriesResult = await this._commonServiceManager.GetCountries(this.userNameLocal);

                        if(seafarerCountriesResult != null && seafarerCountriesResult.FirstOrDefault().StatusCode == 100)
                        {
                            await this.PageDialogService.DisplayAlertAsync(string.Empty, this.MessageHelperService.GetMessage(MessageResourceKeys.MESSAGE_ERROR_011), ok);
                            await this.NavigationService.GoBackAsync();
                            this.IsBusy = false;
                        }
                        else
                        {
                            // The lists must be filled before the record is copied in, because
                            // later setters and lookups index into them.
                            this.ListOfFamilyRelationships = seafarerProfileViewResult.FamilyRelationships;
                            // The first relationship is selected provisionally, which applies the
                            // health-insurance rule; the record's own relationship replaces it
                            // below.
                            this.SelectedRelationship = this.ListOfFamilyRelationships[0].FamilyRelationship+"";

                            // Sorted by name. ListOfPhone is built in this same order after its
                            // placeholder, so country index i corresponds to phone index i + 1;
                            // for example, ListOfCountry[2] matches ListOfPhone[3].
                            this.ListOfCountry = seafarerCountriesResult.OrderBy(x => x.CountryName).ToList();
                            this.SelectedDisplayCountry = this.ListOfCountry[0].CountryName+"";

                            this.SexOptions = seafarerProfileViewResult.SexOptions;
                            this.ListOfSex = this.SexOptions.Select(s => s.SexName).ToList();
                            this.ListOfPhone = new ObservableCollection<EditNextOfKinCodesModel>();
                            this.ListOfMobile = new ObservableCollection<EditNextOfKinCodesModel>();
                            // The placeholder has no country id, so a number typed while it is
                            // selected cannot be saved.
                            this.ListOfPhone.Insert(0, new EditNextOfKinCodesModel
                            { 
                                ListBoxDialCode = "Select Country Code",
                                ListBoxDisplay = string.Empty,
                                ListCountry = string.Empty,
                                ListCountryId = null
                            });
                            foreach (var country in this.ListOfCountry)
                            {
                                // A country with DialCode 44 produces ListBoxDialCode "+(44) "
                                // followed by its name, and ListBoxDisplay "+44", the prefix
                                // matched against stored numbers below.
                                this.ListOfPhone.Add(new EditNextOfKinCodesModel
                                {
                                    ListBoxDialCode = string.Format("+({0}) {1}", country.DialCode, country.CountryName),
                                    ListBoxDisplay = string.Format("+{0}", country.DialCode),
                                    ListCountry = country.CountryName,
                                    ListCountryId = country.CountryId
                                });
                            }

                            this.PhoneDisplay = this.ListOfPhone[0].ListBoxDisplay.ToString();

                            // Assigns the same collection instance, so the mobile picker shows
                            // exactly the phone entries.
                            this.ListOfMobile = this.ListOfPhone;
                            this.MobileDisplay = this.ListOfMobile[0].ListBoxDisplay.ToString();

                            // A missing birth date maps to default(DateTime), which the BirthDate
                            // setter turns into blank text.
                            this.BirthDate = nextOfKinDetailInput.BirthDate.HasValue == false ? new DateTime() : nextOfKinDetailInput.BirthDate;
                            this.City = nextOfKinDetailInput.City;
                            this.CountryID = nextOfKinDetailInput.CountryId;
                            this.Email = nextOfKinDetailInput.Email;
                            this.FamilyRelationshipID = nextOfKinDetailInput.FamilyRelationshipID;
                            this.FirstName = nextOfKinDetailInput.Firstname;
                            // This value is reset to false by the SelectedRelationship setter
                            // below unless the record's relationship is "Wife".
                            this.HealthInsurance = nextOfKinDetailInput.HasHealthInsurance;
                            this.PensionFund = nextOfKinDetailInput.IsPensionBeneficiary;
                            this.LastName = nextOfKinDetailInput.Lastname;
                            this.MiddleName = nextOfKinDetailInput.Middlename;

                            this.MaidenName = nextOfKinDetailInput.MaidenName;

                            this.NextOfKinEditID = nextOfKinDetailInput.NexOfKinID;
                            this.NextOfKinEditOrder = nextOfKinDetailInput.Order;
                            this.PostalOffice = nextOfKinDetailInput.PostOffice;
                            this.StreetAddress = nextOfKinDetailInput.StreetAddress;
                            this.SexEdit = nextOfKinDetailInput.Sex;
                            this.ZipCode = nextOfKinDetailInput.ZipCode;
                            this.PhoneEntry = nextOfKinDetailInput.Phone;
                            this.MobileEntry = nextOfKinDetailInput.Mobile;                        

                            // The pension option is shown when this is the only next of kin, when
                            // this record is already the beneficiary, or when no beneficiary
                            // exists yet. Example: with 3 records, PensionFund false and
                            // isTherePensionBeneficiary true, it is hidden; with a count of 0 it
                            // is also hidden.
                            if (this.CountOfNextOfKin == 1)
                            {
                                IsPensionBeneficiaryVisibile = true;
                            }
                            else if(this.CountOfNextOfKin > 1 && this.PensionFund)
                            {
                                IsPensionBeneficiaryVisibile = true;
                            }
                            else if (this.CountOfNextOfKin > 1 && !this.isTherePensionBeneficiary)
                            {
                                IsPensionBeneficiaryVisibile = true;
                            }
                            else
                            {
                                IsPensionBeneficiaryVisibile = false;
                            }

                            // Matches by id. When the record's id is not in the list,
                            // FirstOrDefault returns null, the property access throws, and the
                            // catch block shows the error.
                            this.SelectedRelationship = this.ListOfFamilyRelationships.Where(x => x.FamilyRelationshipID == this.FamilyRelationshipID).FirstOrDefault().FamilyRelationship;
                            this.SelectedFamilyRelationship = this.ListOfFamilyRelationships.Where(x => x.FamilyRelationshipID == this.FamilyRelationshipID).FirstOrDefault();
                            this.SelectedDisplayCountry = this.ListOfCountry.Where(x => x.CountryId == this.CountryID).FirstOrDefault().CountryName;
                            // The SelectedCountry setter overwrites both picker displays and the
                            // DisplayOnly dial codes, so the phone and mobile displays are
                            // restored after it.
                            this.SelectedCountry = this.ListOfCountry.Where(x => x.CountryId == this.CountryID).FirstOrDefault();
                            // Compares first letters case-insensitively; for example, a stored "m"
                            // selects a name beginning with "M".
                            this.SelectedSex = this.ListOfSex.Where(x => x.Substring(0, 1).ToUpper() == this.SexEdit.Substring(0, 1).ToUpper()).FirstOrDefault();
                            // The phone entry is found by the record's country name, not by a
                            // separate phone country.
                            this.SelectedPhone = this.ListOfPhone.Where(d => d.ListCountry == this.SelectedCountry.CountryName).FirstOrDefault();
                            this.PhoneDisplay = this.SelectedPhone.ListBoxDisplay;
                            // The stored number is prefixed with '+' and compared with that
                            // country's "+dialcode" display; a null stored number becomes "+" and
                            // takes the else branch.
                            string wholePhoneNum = '+' + nextOfKinDetailInput.Phone;
                            if (wholePhoneNum.StartsWith(this.SelectedPhone.ListBoxDisplay))
                            {
                                // Removes the prefix and then any leading zeros. Example: stored
                                // "44012345" with display "+44" becomes "+44012345", then
                                // "012345", then "12345".
                                this.PhoneEntry = wholePhoneNum.Substring(this.SelectedPhone.ListBoxDisplay.Length);
                                this.PhoneEntry = this.PhoneEntry.TrimStart('0');
                            }
                            else
                            {
                                // When the stored number does not start with the country's code,
                                // the placeholder is selected and the whole number is cleaned into
                                // the entry field.
                                this.SelectedPhoneIndex = 0;
                                this.PhoneDisplay = "";
                                this.PhoneEntry = this._stringHelper.RemoveSpecialCharacters(wholePhoneNum);
                            }

                            // Same splitting as the phone number, matched again by the record's
                            // country name.
                            this.SelectedMobile = this.ListOfMobile.Where(d => d.ListCountry == this.SelectedCountry.CountryName).FirstOrDefault();
                            this.MobileDisplay = this.SelectedMobile.ListBoxDisplay;
                            string wholeMobileNum = '+' + nextOfKinDetailInput.Mobile;
                            if (wholeMobileNum.StartsWith(this.SelectedMobile.ListBoxDisplay))
                            {
                                this.MobileEntry = wholeMobileNum.Substring(this.SelectedMobile.ListBoxDisplay.Length);
                                this.MobileEntry = this.MobileEntry.TrimStart('0');
                            }
                            else
                            {
                                this.SelectedMobileIndex = 0;
                                this.MobileDisplay = "";
                                this.MobileEntry = this._stringHelper.RemoveSpecialCharacters(wholeMobileNum);
                            }

                            nextOfKinDetailInput = null;
                            seafarerProfileViewResult = null;
                        }                   
                    }
                }

                ok = null;
                error = null;
            }
            catch
            {
                // Any exception from parameter casts, service calls or lookups ends here. The
                // generic error is shown, but the page stays open with whatever was loaded so far.
                this.IsBusy = false;
                await this.PageDialogService.DisplayAlertAsync(string.Empty, this.MessageHelperService.GetMessage(MessageResourceKeys.MESSAGE_ERROR_011), this.MessageHelperService.GetMessage(MessageResourceKeys.MESSAGE_INFO_001));
            }
            finally
            {
                // Busy is cleared on every path, including when an exception is caught above.
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Defers entirely to the base class.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }
        #endregion
    }
}
