/*
 * Backs a page where a user enters a new next-of-kin record and sends it to the profile manager.
 * OnNavigatedTo reads the caller's parameters and checks connectivity. It then loads relationship
 * options, countries and sex options through two calls to GetSeafarerNextOfKins and one to
 * GetCountries, and fills the picker lists with their default selections. The picker index setters
 * copy the chosen entry into display strings and IDs that ExecuteSaveCommand later reads, so the
 * lists must be loaded before any index is set. ExecuteSaveCommand builds an AddNextOfKinEntity
 * from the bound fields, checks it, posts it and navigates back with the user's identity
 * parameters.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

using Realms;

using Xamarin.Forms;

using MelviRix.Common.CommonServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Helpers;
using MelviRix.Managers.CommonService;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserProfile;
using MelviRix.Models.CommonModels;
using MelviRix.Entities.SeafarerProfile.NextOfKin;
using ReactiveUI;

#endregion

namespace MelviRix.ViewModels.ProfileViewModels.NextOfKinViewModels
{
    /// <summary>
    /// Prism calls the INavigationAware overrides at the bottom of the class, and those overrides
    /// load every list the pickers and the save step index into.
    /// </summary>
    public class NextOfKinAddingViewModel : BaseViewModel, INavigationAware
    {
        #region -- Private Fields --

        #region -- Mamager Properties

        /// <summary>
        /// Services are injected through the constructor and kept for the life of the view model.
        /// </summary>
        private ISettings _settings;
        private IUserProfileManager _userProfileManager;
        private IPinStorage _pinStorage;
        private INetworkConnectivity _networkConnectivity;
        private ICommonServiceManager _commonServiceManager;
        private IValidateService _validateService;
        /// <summary>
        /// Set from the PensionBeneficiary parameter. When it is true, the pension option is
        /// hidden.
        /// </summary>
        private bool isTherePensionBeneficiary;

        #endregion

        #region -- IsBusy --

        private bool _IsBusy;

        #endregion

        #region -- Public Properties --

        private string _displayName;
        private string _UserID;
        private string _profileImage;
        private string _countryCode;

        /// <summary>
        /// Filled in OnNavigatedTo, sorted by country name. Its order is the order of the phone and
        /// mobile picker items, so a picker index is also a valid index here.
        /// </summary>
        private List<CountryEntity> _listOfCountry;
        private CountryEntity _selectedCountry;
        /// <summary>
        /// Name of the displayed country. The country index setter updates only this name, not
        /// CountryID.
        /// </summary>
        private string _selectedDisplayCountry;

        //PHONE MOBILE
        private string _phoneEntry;
        private string _mobileEntry;

        //for common codes
        private int _selectedCountryIndex;

        //FamilyRelationship 
        private List<FamilyRelationshipEntity> _listOfFamilyRelationships;
        private FamilyRelationshipEntity _selectedFamilyRelationship;
        private string _selectedRelationship;
        private int _selectedFamilyRelationshipIndex;

        //PHONE MOBILE 
        private ObservableCollection<EditNextOfKinCodesModel> _listOfPhone;
        private string _selectedPhone;
        private string _phoneDisplay;
        private int _selectedPhoneIndex;
        private ObservableCollection<EditNextOfKinCodesModel> _listOfMobile;
        private string _selectedMobile;
        private string _mobileDisplay;
        private int _selectedMobileIndex;

        //for sex
        private List<string> _listOfSex;
        private int _selectedSexIndex;
        private string _selectedSex;

        //LastName
        private bool _isLastNameError;
        private string _lastName;

        //FirstName
        private bool _isFirstNameError;
        private string _firstName;

        //MiddleName
        private bool _isMiddleNameError;
        private string _middleName;

        //MaidenName
        private bool _isMaidenNameError;
        private string _maidenName;

        //StreetAddress
        private bool _isStreetAddressError;
        private string _streetAddress;

        //City

        private bool _isCityError;
        private string _city;

        //Email
        private bool _isEmailError;
        private string _email;

        //PostalOffice
        private bool _isPostalOfficeError;
        private string _postalOffice;

        //ZipCode
        private bool _isZipCodeError;
        private string _zipCodeError;
        private string _zipCode;

        // Birthdate
        private DateTime _birthDate;
        private string _userBirthDate;

        //Username
        private string _UserName;
        /// <summary>
        /// Taken from the UserName parameter, and only on the online path of OnNavigatedTo. It is
        /// used for every service call, sent as the record's Username and passed back on success.
        /// </summary>
        private string userNameLocal = string.Empty;

        private Color _lineEmail1Color = Color.FromHex("#8E8E8E");
        private bool _lblEmail1ErrorIsVisible  = true;

        //Insurances
        private bool _healthInsurance;
        private bool _pensionFund;

        //InsuranceVisibility//
        private bool _isHealthInsuranceVisible;
        private bool _isPensionBeneficiaryVisible;


        //country ID
        private int CountryID = 1;

        //FamilyID 
        private int FamilyRelationshipID = 1;

        //phone display
        string PhoneDisplayOnly = string.Empty;
        string MobileDisplayOnly = string.Empty;

        //string
        string _pensionFundLabel = "No";
        string _healthInsuranceLabel = "No";

        //Maiden Visibility
        private bool _IsMaidenNameVisible = true;


        #endregion

        #endregion

        #region -- Constructor --

        /// <summary>
        /// Only stores the services. All page data is loaded later in OnNavigatedTo.
        /// </summary>
        public NextOfKinAddingViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            ISettings settings,
            IUserProfileManager userProfileManager,
            IPinStorage pinStorage,
            INetworkConnectivity networkConnectivity,
            ICommonServiceManager commonServiceManager,
            IValidateService validateService
            ) : base(navigationService, pageDialogService, messageHelperService, notificationManager)
        {
            _settings = settings;
            _userProfileManager = userProfileManager;
            _pinStorage = pinStorage;
            _networkConnectivity = networkConnectivity;
            _commonServiceManager = commonServiceManager;
            _validateService = validateService;

            // The analytics event is sent once per view model instance, each time the page's view
            // model is constructed.
            Analytics.TrackEvent("Next Of Kin Adding Page has been accessed");
        }
        #endregion

        #region -- Public Properties --

        /// <summary>
        /// Set true around the load in OnNavigatedTo and around the save request. Each exit path
        /// after that point clears it again.
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty(ref _IsBusy, value); }
        }

        public Color lineEmail1Color
        {
            get { return _lineEmail1Color; }
            set
            {
                SetProperty(ref _lineEmail1Color, value);
            }
        }

        public bool lblEmail1ErrorIsVisible
        {
            get { return _lblEmail1ErrorIsVisible; }
            set
            {
                SetProperty(ref _lblEmail1ErrorIsVisible, value);
            }
        }
        public string Icon => "\uF110";
        public string DisplayName { get => _displayName; set => SetProperty(ref _displayName, value); }
        public string UserID { get => _UserID; set => SetProperty(ref _UserID, value); }
        public string PensionFundLabel { get => _pensionFundLabel; set => SetProperty(ref _pensionFundLabel, value); }
        public string HealthInsuranceLabel { get => _healthInsuranceLabel; set => SetProperty(ref _healthInsuranceLabel, value); }
        public string ProfileImage { get => _profileImage; set => SetProperty(ref _profileImage, value); }
        public string CountryCode { get => _countryCode; set => SetProperty(ref _countryCode, value); }

        public List<CountryEntity> ListOfCountry { get => _listOfCountry; set => SetProperty(ref _listOfCountry, value); }
        /// <summary>
        /// The value must not be null, because its DialCode is read right after storing it. Both
        /// displays get the same code; a dial code of 47 gives "+47" for display and "47" for the
        /// display-only fields. A null CountryId becomes 0.
        /// </summary>
        public CountryEntity SelectedCountry
        {
            get => _selectedCountry;
            set
            {
                SetProperty(ref _selectedCountry, value);
                PhoneDisplay = $"+{_selectedCountry.DialCode.ToString()}";
                MobileDisplay = $"+{_selectedCountry.DialCode.ToString()}";

                PhoneDisplayOnly = _selectedCountry.DialCode.ToString();
                MobileDisplayOnly = _selectedCountry.DialCode.ToString();

                CountryID = (_selectedCountry.CountryId != null) ? _selectedCountry.CountryId.Value : default(int);
            }
        }

        public string SelectedDisplayCountry
        {
            get => _selectedDisplayCountry;
            set => SetProperty(ref _selectedDisplayCountry, value);
        }

        public string PhoneEntry { get => _phoneEntry; set => SetProperty(ref _phoneEntry, value); }
        public string MobileEntry { get => _mobileEntry; set => SetProperty(ref _mobileEntry, value); }

        /// <summary>
        /// Must be within the bounds of ListOfCountry, which therefore has to be loaded first. A
        /// null country name becomes an empty string.
        /// </summary>
        public int SelectedCountryIndex
        {
            get => _selectedCountryIndex;
            set
            {
                SetProperty(ref _selectedCountryIndex, value);
                SelectedDisplayCountry = _listOfCountry[_selectedCountryIndex].CountryName + "";
            }
        }

        public List<FamilyRelationshipEntity> ListOfFamilyRelationships
        {
            get => _listOfFamilyRelationships;
            set => SetProperty(ref _listOfFamilyRelationships, value);
        }
        public FamilyRelationshipEntity SelectedFamilyRelationship { get => _selectedFamilyRelationship; set => SetProperty(ref _selectedFamilyRelationship, value); }
        /// <summary>
        /// The exact, case-sensitive name "Wife" is the only value that shows the health insurance
        /// option. Any other relationship hides it and resets the flag and its label to false and
        /// "No", so a hidden choice is never sent.
        /// </summary>
        public string SelectedRelationship
        {
            get => _selectedRelationship;
            set
            {
                SetProperty(ref _selectedRelationship, value);

                if (SelectedRelationship == "Wife")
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
        /// Order matters here. SelectedRelationship is assigned first because both the ID lookup
        /// and SetMaidenNameVisibility read it. The ID comes from the first relationship with that
        /// name, so duplicate names all map to the first one's ID. The index must be within the
        /// bounds of the loaded list.
        /// </summary>
        public int SelectedFamilyRelationshipIndex
        {
            get => _selectedFamilyRelationshipIndex;
            set
            {
                SetProperty(ref _selectedFamilyRelationshipIndex, value);

                SelectedRelationship = _listOfFamilyRelationships[_selectedFamilyRelationshipIndex].FamilyRelationship + "";

                FamilyRelationshipID =
                ListOfFamilyRelationships.Where(x => x.FamilyRelationship == SelectedRelationship).FirstOrDefault().FamilyRelationshipID;


                SetMaidenNameVisibility();
            }
        }

        public ObservableCollection<EditNextOfKinCodesModel> ListOfPhone { get => _listOfPhone; set => SetProperty(ref _listOfPhone, value); }

        public string SelectedPhone { get => _selectedPhone; set => SetProperty(ref _selectedPhone, value); }
        public string PhoneDisplay { get => _phoneDisplay; set => SetProperty(ref _phoneDisplay, value); }

        /// <summary>
        /// Shows the chosen item's dial text, for example "+47". ListOfPhone and ListOfMobile are
        /// one collection after loading, so this index and the mobile index address the same items.
        /// </summary>
        public int SelectedPhoneIndex
        {
            get => _selectedPhoneIndex;
            set
            {
                SetProperty(ref _selectedPhoneIndex, value);
                PhoneDisplay = _listOfPhone[_selectedPhoneIndex].ListBoxDisplay + "";
            }
        }

        public ObservableCollection<EditNextOfKinCodesModel> ListOfMobile { get => _listOfMobile; set => SetProperty(ref _listOfMobile, value); }

        public string SelectedMobile { get => _selectedMobile; set => SetProperty(ref _selectedMobile, value); }
        public string MobileDisplay { get => _mobileDisplay; set => SetProperty(ref _mobileDisplay, value); }

        public int SelectedMobileIndex
        {
            get => _selectedMobileIndex;
            set
            {
                SetProperty(ref _selectedMobileIndex, value);
                MobileDisplay = _listOfMobile[_selectedMobileIndex].ListBoxDisplay + "";
            }
        }

        public List<string> ListOfSex { get => _listOfSex; set => SetProperty(ref _listOfSex, value); }
        /// <summary>
        /// Copies the chosen option text. The save step sends only its first character, so "Female"
        /// would be sent as "F".
        /// </summary>
        public int SelectedSexIndex
        {
            get => _selectedSexIndex;
            set
            {
                SetProperty(ref _selectedSexIndex, value);
                SelectedSex = _listOfSex[_selectedSexIndex] + "";
            }
        }

        public string SelectedSex { get => _selectedSex; set => SetProperty(ref _selectedSex, value); }

        public bool IsLastNameError { get => _isLastNameError; set => SetProperty(ref _isLastNameError, value); }
        public string LastName { get => _lastName; set => SetProperty(ref _lastName, value); }
        public bool IsFirstNameError { get => _isFirstNameError; set => SetProperty(ref _isFirstNameError, value); }
        public string FirstName { get => _firstName; set => SetProperty(ref _firstName, value); }

        public bool IsMiddleNameError { get => _isMiddleNameError; set => SetProperty(ref _isMiddleNameError, value); }
        public string MiddleName { get => _middleName; set => SetProperty(ref _middleName, value); }

        public bool IsMaidenNameError { get => _isMaidenNameError; set => SetProperty(ref _isMaidenNameError, value); }
        public string MaidenName { get => _maidenName; set => SetProperty(ref _maidenName, value); }
        public bool IsMaidenNameVisible { get => _IsMaidenNameVisible; set => SetProperty(ref _IsMaidenNameVisible, value); }

        public bool IsStreetAddressError { get => _isStreetAddressError; set => SetProperty(ref _isStreetAddressError, value); }
        public string StreetAddress { get => _streetAddress; set => SetProperty(ref _streetAddress, value); }

        public bool IsCityError { get => _isCityError; set => SetProperty(ref _isCityError, value); }
        public string City { get => _city; set => SetProperty(ref _city, value); }

        public bool IsEmailError { get => _isEmailError; set => SetProperty(ref _isEmailError, value); }
        public string Email { get => _email; set => SetProperty(ref _email, value); }

        public bool IsPostalOfficeError { get => _isPostalOfficeError; set => SetProperty(ref _isPostalOfficeError, value); }
        public string PostalOffice { get => _postalOffice; set => SetProperty(ref _postalOffice, value); }

        public bool IsZipCodeError { get => _isZipCodeError; set => SetProperty(ref _isZipCodeError, value); }
        public string ZipCodeError { get => _zipCodeError; set => SetProperty(ref _zipCodeError, value); }
        public string ZipCode { get => _zipCode; set => SetProperty(ref _zipCode, value); }


        /// <summary>
        /// Formats the picked date for display, so 5 March 1990 becomes "05.03.1990". The default
        /// DateTime value is what the save step treats as no date given.
        /// </summary>
        public DateTime BirthDate { get => _birthDate; set
            {
                SetProperty(ref _birthDate, value);
                UserBirthDate = _birthDate.ToString("dd.MM.yyyy");
            }
        }

        public string UserBirthDate { get => _userBirthDate; set => SetProperty(ref _userBirthDate, value); }
        public string CalendarIcon => "\uF15C";
        public string userName { get => _UserName; set => SetProperty(ref _UserName, value); }




        /// <summary>
        /// Keeps the Yes/No label in step with the switch on every assignment.
        /// </summary>
        public bool HealthInsurance
        {
            get => _healthInsurance;
            set
            {
                SetProperty(ref _healthInsurance, value);

                if (_healthInsurance)
                {
                    HealthInsuranceLabel = "Yes";
                }
                else
                {
                    HealthInsuranceLabel = "No";
                }
            }
        }

        public bool PensionFund
        {
            get => _pensionFund;
            set
            {
                SetProperty(ref _pensionFund, value);

                if (_pensionFund)
                {
                    PensionFundLabel = "Yes";
                }
                else
                {
                    PensionFundLabel = "No";
                }
            }
        }


        public bool IsHealthInsuranceVisibile { get => _isHealthInsuranceVisible; set => SetProperty(ref _isHealthInsuranceVisible, value); }
        public bool IsPensionBeneficiaryVisibile { get => _isPensionBeneficiaryVisible; set => SetProperty(ref _isPensionBeneficiaryVisible, value); }


        /// <summary>
        /// Looked up from the message helper on every read.
        /// </summary>
        public string TemplateTitle => MessageHelperService.GetMessage("NEXTOFKINSORTING_TITLE_002");

        #endregion

        #region -- Command --

        DelegateCommand _BackCommand;
        /// <summary>
        /// Both commands are created lazily on first access and then reused.
        /// </summary>
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));

        DelegateCommand _SaveCommand;
        public DelegateCommand SaveCommand => _SaveCommand ?? (_SaveCommand = new DelegateCommand(ExecuteSaveCommand));

        /// <summary>
        /// The record is built before any input check. Each failed check returns silently, without
        /// a message and before IsBusy is raised.
        /// </summary>
        async void ExecuteSaveCommand()
        {
            // The title is used as the button text of the error alert below.
            var title = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var message = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            AddNextOfKinEntity entity = new AddNextOfKinEntity();

            // A default BirthDate means no date was picked. In that case BirthDate is sent as null
            // and the numbers are sent exactly as typed, with no dial code prepended.
            if (BirthDate == default(DateTime)) {
                entity.Username = userNameLocal;
                entity.BirthDate = null;
                entity.City = City;
                entity.CountryId = CountryID;
                entity.Email = Email;
                entity.FamilyRelationshipID = FamilyRelationshipID;
                entity.Firstname = FirstName;
                entity.HasHealthInsurance = HealthInsurance;
                entity.IsPensionBeneficiary = PensionFund;
                entity.Lastname = LastName;
                entity.Middlename = MiddleName;
                // The phone picker's country ID goes into UserPhoneNumberCountryId and the mobile
                // picker's into UserTelephoneNumberCountryId. Both indices must be within the
                // shared picker list.
                entity.UserPhoneNumberCountryId = _listOfPhone[_selectedPhoneIndex].ListCountryId;
                entity.UserTelephoneNumberCountryId = _listOfMobile[_selectedMobileIndex].ListCountryId;
                // Null or empty entries become an empty string, so the validate service below
                // always receives a non-null value.
                entity.Mobile = !string.IsNullOrEmpty(MobileEntry) ? MobileEntry :string.Empty;
                entity.Phone = !string.IsNullOrEmpty(PhoneEntry) ? PhoneEntry : string.Empty;
                entity.NexOfKinID = null;
                entity.Order = null;
                entity.PostOffice = PostalOffice;
                entity.StreetAddress = StreetAddress;
                // A null SelectedSex sends null. A non-empty value sends its first character, and
                // an empty string would make Substring throw.
                entity.Sex = (SelectedSex)?.Substring(0, 1);
                entity.ZipCode = ZipCode;
                entity.MaidenName = MaidenName;
            }
            else
            {
                entity.Username = userNameLocal;
                // The picked date is sent as is, and the numbers get the dial code prepended as
                // described below.
                entity.BirthDate = BirthDate;
                entity.City = City;
                entity.CountryId = CountryID;
                entity.Email = Email;
                entity.FamilyRelationshipID = FamilyRelationshipID;
                entity.Firstname = FirstName;
                entity.HasHealthInsurance = HealthInsurance;
                entity.IsPensionBeneficiary = PensionFund;
                entity.Lastname = LastName;
                entity.Middlename = MiddleName;
                entity.UserPhoneNumberCountryId = _listOfMobile[_selectedMobileIndex].ListCountryId;
                entity.UserTelephoneNumberCountryId = _listOfPhone[_selectedPhoneIndex].ListCountryId;
                
                // With a birth date, each number is sent as the dial code digits chosen in its own
                // picker followed by the typed digits, without a plus sign; dial code 44 and entry
                // 7700900123 give "447700900123". An empty entry is sent as an empty string, not
                // as the bare dial code.
                entity.Mobile = !string.IsNullOrEmpty(MobileEntry) ? $"{_listOfCountry[_selectedMobileIndex].DialCode}{MobileEntry}" : string.Empty;
                entity.Phone = !string.IsNullOrEmpty(PhoneEntry) ? $"{_listOfCountry[_selectedPhoneIndex].DialCode}{PhoneEntry}" : string.Empty;
                entity.NexOfKinID = null;
                entity.Order = null;
                entity.PostOffice = PostalOffice;
                entity.StreetAddress = StreetAddress;
                entity.Sex = (SelectedSex)?.Substring(0, 1);
                entity.ZipCode = ZipCode;
                entity.MaidenName = MaidenName;
            }

            // The four required fields are checked with IsNullOrEmpty, so whitespace-only text
            // passes.
            if (string.IsNullOrEmpty(LastName)
                || string.IsNullOrEmpty(FirstName)
                || string.IsNullOrEmpty(StreetAddress)
                || string.IsNullOrEmpty(City))
            {
                return;
            }

            // Email is optional. An empty address skips validation, while a non-empty one must
            // pass the validate service.
            if (!string.IsNullOrEmpty(entity.Email) && !_validateService.ValidateEmail(entity.Email))
            {
                return;
            }


            // Both numbers go to the validate service even when empty, so that service alone
            // decides whether a missing number is accepted.
            if (!_validateService.ValidateMobileNumberOrUserID(entity.Mobile))
            {
                return;
            }

            if (!_validateService.ValidateMobileNumberOrUserID(entity.Phone))
            {
                return;
            }

            // The busy indicator is raised only after every local check has passed.
            IsBusy = true;

            var responseAddNextOfKin = await _userProfileManager.AddNextOfKin(entity);

            // A status code of 100 takes the error path. An alert shows MESSAGE_ERROR_011 and the
            // page goes back without parameters, and IsBusy is cleared only after that navigation
            // finishes.
            if (responseAddNextOfKin.StatusCode == 100)
            {
                await PageDialogService.DisplayAlertAsync(
                       string.Empty,
                        MessageHelperService.GetMessage("MESSAGE_ERROR_011"),
                        title);

                await NavigationService.GoBackAsync();

                IsBusy = false;
                return;
            }

            // These are the keys OnNavigatedTo reads, carried back to the previous page on success
            // together with the current identity values.
            NavigationParameters param = new NavigationParameters();
            param.Add("UserName", userNameLocal);
            param.Add("DisplayedName", DisplayName);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("SeafarerID", UserID);
            param.Add("CountryCode", CountryCode);


            // Cleared before the success alert so the page is not shown as busy behind the dialog.
            IsBusy = false;

            await PageDialogService.DisplayAlertAsync("Successful", "Information saved.", "OK");

            await NavigationService.GoBackAsync(param);
        }

        #endregion

        #region -- CloseCommand

        /// <summary>
        /// Asks before leaving. Answering "NO" returns false and keeps the page open with its
        /// entries intact.
        /// </summary>
        async void ExecuteBackCommand()
        {
            var result =
                await
                    PageDialogService.DisplayAlertAsync(
                        "SAVE CHANGES",
                        "Are you sure you want to discard unsaved changes?",
                        "YES",
                        "NO");

            if (!result)
            {
                return;
            }

            await
                NavigationService
                    .GoBackAsync();
        }

        #endregion
        /// <summary>
        /// Shows the maiden name field only for the exact names "Wife" and "Mother".
        /// SelectedRelationship must be set first, since calling Equals on null throws. Hiding the
        /// field does not clear MaidenName, which the save step still sends.
        /// </summary>
        private void SetMaidenNameVisibility()
        {
            if (SelectedRelationship.Equals("Wife") || SelectedRelationship.Equals("Mother"))
            {
                IsMaidenNameVisible = true;
            }
            else
            {
                IsMaidenNameVisible = false;
            }

        }

        #region -- Overrides --
        // Overrides the base behavior of OnNavigatedFrom.
        // You should override OnNavigatedFrom when you want to perform an operation after the instance is
        // navigated away from.
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }


        // Overrides the base behavior of OnNavigatedTo.
        // You should override OnNavigatedTo when you want to perform an operation right before arriving to  
        // the desired destination
        public async override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // All loading is skipped when the page is reached by back navigation, so entries typed
            // earlier stay in place.
            if (NavigationMode != NavigationMode.Back)
            {
                // The title is the button text of the alerts below, and the message is the title
                // of the offline alert.
                var title = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                var message = MessageHelperService.GetMessage("MESSAGE_INFO_002");

                IsBusy = true;

                //param pass for Edit Next of Kin
                if (parameters.ContainsKey("SeafarerID"))
                {
                    UserID = (string)parameters["SeafarerID"];
                }

                if (parameters.ContainsKey("DisplayedName"))
                {
                    DisplayName = (string)parameters["DisplayedName"];
                }

                if (parameters.ContainsKey("ProfilePicture"))
                {
                    ProfileImage = (string)parameters["ProfilePicture"];
                }

                if (parameters.ContainsKey("CountryCode"))
                {
                    CountryCode = (string)parameters["CountryCode"];
                }

                // The parameter is cast to bool. If it is absent, IsPensionBeneficiaryVisibile
                // keeps its default of false and the pension option stays hidden.
                if (parameters.ContainsKey("PensionBeneficiary"))
                {
                    isTherePensionBeneficiary = (bool)parameters["PensionBeneficiary"];
                    IsPensionBeneficiaryVisibile = isTherePensionBeneficiary ? false : true;
                }

                if (NavigationMode != NavigationMode.Back)
                {
                    // Without a connection nothing is loaded. The page shows MESSAGE_ERROR_010 and
                    // goes back.
                    if (_networkConnectivity.CheckConnection())
                    {
                        if (parameters.ContainsKey("UserName"))
                        {
                            userNameLocal = (string)parameters["UserName"];
                        }

                        // This call with true supplies the relationship list. The later call with
                        // false supplies the sex options, and each response is checked for status
                        // 100 before use.
                        var response = await _userProfileManager.GetSeafarerNextOfKins(userNameLocal, true);

                        if (response.StatusCode == 100)
                        {

                            await PageDialogService.DisplayAlertAsync(
                            string.Empty,
                            MessageHelperService.GetMessage("MESSAGE_ERROR_011"),
                            title);


                            await NavigationService.GoBackAsync();

                            IsBusy = false;
                            return;
                        }

                        var countries = await _commonServiceManager.GetCountries(userNameLocal, null);

                        // Only the first country entry's StatusCode is checked for the error
                        // value.
                        if (countries?.FirstOrDefault().StatusCode == 100)
                        {
                            await PageDialogService.DisplayAlertAsync(
                            string.Empty,
                            MessageHelperService.GetMessage("MESSAGE_ERROR_011"),
                            title);

                            await NavigationService.GoBackAsync();

                            IsBusy = false;
                            return;
                        }

                        var nextOfKinOptions = await _userProfileManager.GetSeafarerNextOfKins(userNameLocal, false);

                        if (nextOfKinOptions.StatusCode == 100)
                        {
                            await PageDialogService.DisplayAlertAsync(
                            string.Empty,
                            MessageHelperService.GetMessage("MESSAGE_ERROR_011"),
                            title);

                            await NavigationService.GoBackAsync();

                            IsBusy = false;
                            return;
                        }

                        //FamilyRelationships
                        ListOfFamilyRelationships = response.FamilyRelationships;
                        // The first relationship becomes the default. It is set by name, not by
                        // index, so the health insurance visibility updates but
                        // FamilyRelationshipID stays at its initial value.
                        SelectedRelationship = ListOfFamilyRelationships[0].FamilyRelationship + "";
                        SetMaidenNameVisibility();

                        //ADDRESS
                        ListOfCountry = countries.OrderBy(x => x.CountryName).ToList();
                        ListOfSex = nextOfKinOptions.SexOptions.Select(s => s.SexName).ToList();

                        SelectedDisplayCountry = ListOfCountry[0].CountryName + "";

                        CountryID = countries.Where(x => x.CountryName == SelectedDisplayCountry).FirstOrDefault().CountryId.GetValueOrDefault();

                        // The first sex option becomes the default, so SelectedSex is non-empty
                        // whenever that option's text is.
                        SelectedSex = ListOfSex[0] + "";

                        ListOfPhone = new ObservableCollection<EditNextOfKinCodesModel>();
                        ListOfMobile = new ObservableCollection<EditNextOfKinCodesModel>();
                        // One picker item is built per sorted country. Dial code 47 with name
                        // "Norway" gives "+(47) Norway" as the list text and "+47" as the display.
                        foreach (var item in ListOfCountry)
                        {
                            ListOfPhone.Add(new EditNextOfKinCodesModel
                            {
                                ListBoxDialCode = $"+({item.DialCode}) {item.CountryName}",
                                ListBoxDisplay = $"+{item.DialCode}",
                                ListCountry = item.CountryName,
                                ListCountryId = item.CountryId
                            });
                        }

                        PhoneDisplay = _listOfPhone[0].ListBoxDisplay + "";
                        // The mobile picker is given the very same collection as the phone picker,
                        // replacing the empty one created above. That is why a mobile index and a
                        // phone index both line up with ListOfCountry in the save step.
                        ListOfMobile = ListOfPhone;


                        MobileDisplay = _listOfMobile[0].ListBoxDisplay + "";


                        IsBusy = false;

                        // Email starts as an empty string rather than null, so the save step skips
                        // email validation unless the user types something.
                        Email = string.Empty;
                    }
                    else
                    {
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(
                            message,
                            MessageHelperService.GetMessage("MESSAGE_ERROR_010"),
                            title);

                        await NavigationService.GoBackAsync();
                    }
                }
            }
        }

        // Overrides the base behavior of OnNavigatingTo.
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }



        #endregion

    }
}
