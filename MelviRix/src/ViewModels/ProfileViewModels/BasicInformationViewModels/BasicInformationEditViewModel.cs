/*
 * Loads a user's personal details, lets them be edited and posts them back, for both ordinary
 * users and applicants. OnNavigatedTo copies the incoming navigation parameters into properties,
 * fetches the details through the profile manager, keeps a mapped snapshot in PreviousValue, and
 * then fills the nationality, marital status and sex pickers from the loaded GeneralInfo. Picker
 * index setters copy the chosen item's names into plain string properties, and the SSID
 * text-changed command shows inline errors once the first load has passed. SaveCommand builds an
 * update request from GeneralInfo, those strings and the selected entities, and the save and back
 * commands return through ExecuteBackNavigation, which hands the identity values back as
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using MelviRix.Common.CommonServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.Settings;
using MelviRix.Entities.CommonEntities;
using MelviRix.Entities.Models.Logging.Applicant;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Helpers;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserProfile;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace MelviRix.ViewModels.ProfileViewModels.BasicInformationViewModels
{
    /// <summary>
    /// View model for the edit page. GeneralInfo and the selected picker entities are only filled
    /// once OnNavigatedTo has completed a successful load, and SaveCommand relies on that state.
    /// </summary>
    public class BasicInformationEditViewModel : BaseViewModel, INavigationAware
    {
        IUserProfileManager _userProfileManager;
        IPinStorage _pinStorage;
        INetworkConnectivity _networkConnectivity;
        ISettings _settings;
        IValidateService _validateService;

        /// <summary>
        /// Snapshot of the details as loaded, mapped from GeneralInfo in OnNavigatedTo. For
        /// applicants, SaveCommand sends it unchanged next to the current values, so the request
        /// carries both states.
        /// </summary>
        public ApplicantBasicInformationValue PreviousValue { get; set; }

        private string _DisplayID;
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        int _ApplicantMainMenuTabIndex;
        public int ApplicantMainMenuTabIndex
        {
            get { return _ApplicantMainMenuTabIndex; }
            set { SetProperty(ref _ApplicantMainMenuTabIndex, value); }
        }

        bool _IsApplicant;
        public bool IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
        }

        bool _IsBusy;
        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty(ref _IsBusy, value); }
        }

        private string _Username;
        public string Username
        {
            get { return _Username; }
            set { SetProperty(ref _Username, value); }
        }

        private string _DisplayName;
        public string DisplayName
        {
            get { return _DisplayName; }
            set { SetProperty(ref _DisplayName, value); }
        }

        private string _firstName;
        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }

        private string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }

        /// <summary>
        /// Second copy of the SeafarerID parameter, kept apart from UserID. It is only written to
        /// settings under "SeafarerID" after PIN storage saves a new user during a successful save.
        /// </summary>
        string seafarerID = string.Empty;
        private string _UserID;
        public string UserID
        {
            get { return _UserID; }
            set { SetProperty(ref _UserID, value); }
        }

        private string _ProfileImage;
        public string ProfileImage
        {
            get { return _ProfileImage; }
            set { SetProperty(ref _ProfileImage, value); }
        }

        private string _CountryCode;
        public string CountryCode
        {
            get { return _CountryCode; }
            set { SetProperty(ref _CountryCode, value); }
        }

        private GeneralInfoEntity _GeneralInfo;
        public GeneralInfoEntity GeneralInfo
        {
            get { return _GeneralInfo; }
            set { SetProperty(ref _GeneralInfo, value); }
        }

        private List<CountryEntity> _Nationalities;
        public List<CountryEntity> Nationalities
        {
            get { return _Nationalities; }
            set { SetProperty(ref _Nationalities, value); }
        }

        private int _SelectedNationalityIndex;
        public int SelectedNationalityIndex
        {
            get { return _SelectedNationalityIndex; }
            set
            {
                SetProperty(ref _SelectedNationalityIndex, value);

                // A value of -1 (no selection) leaves Nationality and CountryCode unchanged. Any
                // other value needs Nationalities to be set already and the index to be in range.
                // Example: with Nationalities sorted as Norway, Philippines, index 1 sets
                // Nationality to "Philippines" and CountryCode to that entry's code.
                if (_SelectedNationalityIndex > -1)
                {
                    Nationality = Nationalities[_SelectedNationalityIndex].CountryName;
                    CountryCode = Nationalities[_SelectedNationalityIndex].CountryCode;
                }
            }
        }

        private CountryEntity _SelectedNationality;
        public CountryEntity SelectedNationality
        {
            get { return _SelectedNationality; }
            set
            {
                // Null assignments are ignored, so a picker clearing its selection, or a lookup in
                // InitiateNationalities that finds no matching name, keeps the previous entity.
                // SaveCommand reads CountryId from it.
                if (value != null)
                    SetProperty(ref _SelectedNationality, value);
            }
        }

        private string _Nationality;
        public string Nationality
        {
            get { return _Nationality; }
            set { SetProperty(ref _Nationality, value); }
        }

        private List<MaritalStatusEntity> _MaritalStatuses;
        public List<MaritalStatusEntity> MaritalStatuses
        {
            get { return _MaritalStatuses; }
            set { SetProperty(ref _MaritalStatuses, value); }
        }

        private int _SelectedMaritalStatusIndex;
        public int SelectedMaritalStatusIndex
        {
            get { return _SelectedMaritalStatusIndex; }
            set
            {
                SetProperty(ref _SelectedMaritalStatusIndex, value);
                // Same rule as the nationality index: -1 keeps MaritalStatus, and other values
                // index into MaritalStatuses, which InitiateMaritalStatus assigns from GeneralInfo
                // without sorting.
                if (_SelectedMaritalStatusIndex > -1)
                {
                    MaritalStatus = MaritalStatuses[_SelectedMaritalStatusIndex].MaritalStatusName;
                }
            }
        }

        private string _MaritalStatus;
        public string MaritalStatus
        {
            get { return _MaritalStatus; }
            set { SetProperty(ref _MaritalStatus, value); }
        }

        private MaritalStatusEntity _SelectedMaritalStatus;
        public MaritalStatusEntity SelectedMaritalStatus
        {
            get { return _SelectedMaritalStatus; }
            set
            {
                // Ignores null for the same reason as SelectedNationality; SaveCommand reads
                // MaritalStatusId from the kept entity.
                if (value != null)
                    SetProperty(ref _SelectedMaritalStatus, value);
            }
        }

        private List<SexEntity> _Sexes;
        public List<SexEntity> Sexes
        {
            get { return _Sexes; }
            set { SetProperty(ref _Sexes, value); }
        }

        private int _SelectedSexIndex;
        public int SelectedSexIndex
        {
            get { return _SelectedSexIndex; }
            set
            {
                SetProperty(ref _SelectedSexIndex, value);
                // -1 keeps Sex unchanged; other values copy SexName from Sexes, which must already
                // hold the list from GeneralInfo.SexOptions.
                if (_SelectedSexIndex > -1)
                {
                    Sex = Sexes[_SelectedSexIndex].SexName;
                }
            }
        }

        private SexEntity _SelectedSex;
        public SexEntity SelectedSex
        {
            get { return _SelectedSex; }
            set
            {
                // Ignores null. SaveCommand takes the request's Sex field from this entity's Sex
                // member and the logged value from its SexName.
                if (value != null)
                    SetProperty(ref _SelectedSex, value);
            }
        }

        private string _Sex;
        public string Sex
        {
            get { return _Sex; }
            set { SetProperty(ref _Sex, value); }
        }

        public string Icon
        {
            get
            {
                string val = "\uF110";
                return val;
            }
        }

        public string CalendarIcon
        {
            get
            {
                string val = "\uF15C";
                return val;
            }
        }

        private DateTime _BirthDate;
        public DateTime BirthDate
        {
            get { return _BirthDate; }
            set
            {
                SetProperty(ref _BirthDate, value);
                // Keeps the display string in step with the date: a BirthDate of 5 March 1990
                // gives UserBirthDate "05.03.1990". Setting UserBirthDate directly does not change
                // BirthDate, and BirthDate is the value sent on save.
                UserBirthDate = _BirthDate.ToString("dd.MM.yyyy");
            }
        }

        string _UserBirthDate;
        public string UserBirthDate
        {
            get { return _UserBirthDate; }
            set { SetProperty(ref _UserBirthDate, value); }
        }

        /// <summary>
        /// Starts true, so the first SSID text-changed call only clears this flag without
        /// validating. OnNavigatedTo also clears it after a successful load.
        /// </summary>
        bool _IsFirstLoad = true;
        public bool IsFirstLoad
        {
            get { return _IsFirstLoad; }
            set { SetProperty(ref _IsFirstLoad, value); }
        }

        bool _noRecordIsVisible;
        public bool NoRecordIsVisible
        {
            get { return _noRecordIsVisible; }
            set { SetProperty(ref _noRecordIsVisible, value); }
        }

        bool _lblLastNameErrorIsVisible;
        public bool lblLastNameErrorIsVisible
        {
            get { return _lblLastNameErrorIsVisible; }
            set { SetProperty(ref _lblLastNameErrorIsVisible, value); }
        }

        /// <summary>
        /// The first four services go to BaseViewModel; the rest are stored for the load, save, PIN
        /// storage and settings steps.
        /// </summary>
        public BasicInformationEditViewModel(INavigationService navigationService,
                                IPageDialogService pageDialogService,
                                IMessageHelper messageHelperService,
                                INotificationManager notificationManager,
                                IUserProfileManager userProfileManager,
                                INetworkConnectivity networkConnectivity,
                                IPinStorage pinStorage,
                                ISettings settings,
                                IValidateService validateService)
                                : base(navigationService, pageDialogService, messageHelperService, notificationManager)
        {
            _userProfileManager = userProfileManager;
            _pinStorage = pinStorage;
            _networkConnectivity = networkConnectivity;
            _settings = settings;
            _validateService = validateService;

            // Records an App Center Analytics event whenever this view model is constructed.
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Basic Information Edit Page has been accessed");
        }

        #region PROPERTIES
        public string TemplateTitle
        {
            get
            {
                // Looked up through MessageHelperService on every read rather than cached.
                string val = MessageHelperService.GetMessage("BASIC_INFORMATION_TITLE_002");
                return val;
            }
        }


        public string TemplateBackButton
        {
            get
            {
                string val = "\uF111";
                return val;
            }
        }
        #endregion

        #region VALIDATIONS
        /// <summary>
        /// Returns true only when both service checks pass: the SSID must be numeric, then valid
        /// for the current Nationality name. SaveCommand calls this for applicants after its own
        /// blank check, so a blank SSID does not reach here from that path.
        /// </summary>
        private bool ValidateSSID()
        {
            if (!_validateService.ValidateIsNumeric(GeneralInfo.SSID)) //Validate if SSID is Numeric
            {
                 return false;
            }

            if (!_validateService.ValidateSSID(Nationality, GeneralInfo.SSID)) //Validate Norway/Filipino SSID
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Default colour of the SSID entry. The text-changed command switches it to red on an
        /// error and back to this same hex value when a check passes.
        /// </summary>
        Xamarin.Forms.Color _SSIDColor = Xamarin.Forms.Color.FromHex("#8E8E8E");
        public Xamarin.Forms.Color SSIDColor
        {
            get { return _SSIDColor; }
            set { SetProperty(ref _SSIDColor, value); }
        }

        bool _IsSSIDError = false;
        public bool IsSSIDError
        {
            get { return _IsSSIDError; }
            set { SetProperty(ref _IsSSIDError, value); }
        }

        string _lblSSIDError;
        public string lblSSIDError
        {
            get { return _lblSSIDError; }
            set { SetProperty(ref _lblSSIDError, value); }
        }

        DelegateCommand _entrySSIDTextChangedCommand;
        public DelegateCommand entrySSIDTextChangedCommand
        {
            get { return _entrySSIDTextChangedCommand ?? (_entrySSIDTextChangedCommand = new DelegateCommand(ExecuteentrySSIDTextChangedCommand)); }
        }

        /// <summary>
        /// Runs on each SSID edit. Checks go in order (blank, numeric, nationality-specific), and
        /// each failure sets the error flag, colour and message and then stops. Example: with
        /// Nationality "Norway", typing "12345" passes the numeric check; if the service then
        /// rejects it for Norway, the message asks for 11 characters.
        /// </summary>
        void ExecuteentrySSIDTextChangedCommand()
        {
            if (!IsFirstLoad)
            {
                // The blank check runs first, so the later service calls do not receive an empty
                // or whitespace SSID from this command.
                if (string.IsNullOrWhiteSpace(GeneralInfo.SSID))
                {
                    IsSSIDError = true;
                    SSIDColor = Xamarin.Forms.Color.Red;
                    lblSSIDError = "Please enter a Social Security Number";
                    return;
                }
                else
                {
                    SSIDColor = Xamarin.Forms.Color.FromHex("#8E8E8E");
                    IsSSIDError = false;
                }

                if (!_validateService.ValidateIsNumeric(GeneralInfo.SSID))
                {
                    IsSSIDError = true;
                    SSIDColor = Xamarin.Forms.Color.Red;
                    lblSSIDError = "Please enter a valid Social Security No.";
                    return;
                }

                // Only Norway and Philippines get a specific message when the service rejects the
                // SSID. For other nationalities neither branch runs, and the state set after the
                // blank check stays.
                if (!_validateService.ValidateSSID(Nationality, GeneralInfo.SSID))
                {
                    if (Nationality.Equals("Norway"))
                    {
                        IsSSIDError = true;
                        SSIDColor = Xamarin.Forms.Color.Red;
                        lblSSIDError = "Social Security No. should be 11 characters";
                        return;
                    }
                    else if (Nationality.Equals("Philippines"))
                    {
                        IsSSIDError = true;
                        SSIDColor = Xamarin.Forms.Color.Red;
                        lblSSIDError = "Social Security No. should be 10 characters";
                        return;
                    }
                }
                else
                {
                    SSIDColor = Xamarin.Forms.Color.FromHex("#8E8E8E");
                    IsSSIDError = false;
                }
            }

            // The first call after construction skips validation and only clears the flag, so the
            // first text change produces no error state.
            if (IsFirstLoad)
            {
                IsFirstLoad = false;
            }
        }
        #endregion

        #region COMMANDS
        DelegateCommand _SaveCommand;
        public DelegateCommand SaveCommand
        {
            get { return _SaveCommand ?? (_SaveCommand = new DelegateCommand(ExecuteSaveCommand)); }
        }
        /// <summary>
        /// Async void command handler. For applicants, a blank or invalid SSID ends the save
        /// without an alert. Next, at least one of first or last name must be non-blank; if both
        /// are blank, nothing happens either. The finally block clears IsBusy on every exit,
        /// including early returns and exceptions.
        /// </summary>
        async void ExecuteSaveCommand()
        {
            string MSG001 = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            string MSG002 = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            try
            {
                // Applicant checks run before the name check and before IsBusy is set, so a
                // rejected SSID costs no network call.
                if (IsApplicant)
                {
                    if (string.IsNullOrWhiteSpace(GeneralInfo.SSID))
                    {
                        IsBusy = false;
                        return; 
                    }

                    if (!ValidateSSID())
                    {
                        IsBusy = false;
                        return;
                    }
                }

                //Validate that a first or last name is given
                if (!string.IsNullOrWhiteSpace(GeneralInfo.FirstName) || !string.IsNullOrWhiteSpace(GeneralInfo.LastName))
                {
                    IsBusy = true;
                    //Check for internet connection
                    if (!_networkConnectivity.CheckConnection())
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(MSG002, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), MSG001);
                    }
                    else
                    {
                        //Perform POST Request - Update User Profile
                        UpdateGeneralInfoEntity request = new UpdateGeneralInfoEntity();

                        // Both branches fill the same fields from GeneralInfo, the picker-derived
                        // strings and the selected entities, so those entities must be non-null.
                        // If the pickers were never initialised, the dereference throws and the
                        // catch shows the generic failure alert.
                        if (IsApplicant)
                        {
                            //Dynamic Logging
                            request = new UpdateGeneralInfoEntity()
                            {
                                Username = Username,
                                FirstName = GeneralInfo.FirstName,
                                LastName = GeneralInfo.LastName,
                                MiddleName = GeneralInfo.MiddleName,
                                Nationality = Nationality,
                                MaritalStatus = MaritalStatus,
                                BirthPlace = GeneralInfo.BirthPlace,
                                BirthDate = BirthDate,
                                Sex = SelectedSex.Sex,
                                CountryId = SelectedNationality.CountryId,
                                MaritalStatusId = SelectedMaritalStatus.MaritalStatusId,
                                SocialSecurity = GeneralInfo.SSID,
                            };

                            // The logged current value is mapped with AutoMapper from the request,
                            // then CountryName, SocialSecurity and Sex are overwritten. Sex takes
                            // the display SexName here, while the request itself carries
                            // SelectedSex.Sex.
                            var mapCurrentValue = new ApplicantBasicInformationValue();
                            mapCurrentValue = Mapper.Map<ApplicantBasicInformationValue>(request);
                            mapCurrentValue.CountryName = SelectedNationality.CountryName;
                            mapCurrentValue.SocialSecurity = GeneralInfo.SSID;
                            mapCurrentValue.Sex = SelectedSex.SexName;

                            request.CurrentValue = mapCurrentValue;
                            // PreviousValue is the snapshot taken at load, so the request carries
                            // both the state at load time and the state being saved.
                            request.PreviousValue = PreviousValue;
                        }
                        else
                        {
                            request = new UpdateGeneralInfoEntity()
                            {
                                Username = Username,
                                FirstName = GeneralInfo.FirstName,
                                LastName = GeneralInfo.LastName,
                                MiddleName = GeneralInfo.MiddleName,
                                Nationality = Nationality,
                                MaritalStatus = MaritalStatus,
                                BirthPlace = GeneralInfo.BirthPlace,
                                BirthDate = BirthDate,
                                Sex = SelectedSex.Sex,
                                CountryId = SelectedNationality.CountryId,
                                MaritalStatusId = SelectedMaritalStatus.MaritalStatusId,
                            };
                        }

                        // IsApplicant is forwarded with the request; the response's StatusCode
                        // selects one of the branches below.
                        var response = await _userProfileManager.UpdateUserProfile(Username, request, IsApplicant);

                        //Handle response
                        if (response.StatusCode == 0)
                        {
                            // Status 0 is success. The alert is awaited before any navigation, so
                            // the page stays until the user dismisses it.
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_001"), MSG001);

                            if (!string.IsNullOrWhiteSpace(_pinStorage.RetrieveUserID())) // Means, the User can get access to PIN Functionality
                            {
                                // With a stored user ID, the names come straight from the edited
                                // GeneralInfo: first name "A" and last name "B" give DisplayName
                                // "A B".
                                FirstName = GeneralInfo.FirstName;
                                LastName = GeneralInfo.LastName;
                                DisplayName = FirstName + " " + LastName;
                                ExecuteBackNavigation();
                            }
                            else
                            {
                                // Without a stored user ID, the current PIN is saved again
                                // together with the new names. Only when SaveUser returns true are
                                // the names, display name and SeafarerID setting updated and the
                                // page closed; on false the page stays open with no message.
                                var PIN = _pinStorage.RetrievePIN();

                                if (_pinStorage.SaveUser(Username, GeneralInfo.FirstName, GeneralInfo.LastName, PIN))
                                {
                                    FirstName = GeneralInfo.FirstName;
                                    LastName = GeneralInfo.LastName;
                                    // DisplayName is read back from PIN storage rather than built
                                    // from the fields, so it reflects what SaveUser stored.
                                    DisplayName = _pinStorage.RetrieveFirstName() + " " + _pinStorage.RetrieveLastName();
                                    _settings.SetValue("SeafarerID", seafarerID);
                                    ExecuteBackNavigation();
                                }
                            }                            
                        }
                        else if (response.StatusCode == 100)
                        {
                            // Status 100 shows the MESSAGE_ERROR_011 alert and still navigates
                            // back, passing the current identity values.
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MSG001);
                            ExecuteBackNavigation();
                        }
                        else if (response.StatusCode == 401) //User Unauthorized
                        {
                            // After the alert, ExecuteLogOut is awaited before SetNotAuthorized,
                            // so logout finishes first.
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), MSG001);

                            await ExecuteLogOut();
                            SetNotAuthorized();
                        }
                        else
                        {
                            // Any other status shows the generic alert and leaves the page open;
                            // IsBusy is cleared by the finally block.
                            await PageDialogService.DisplayAlertAsync(MSG002, "Unable to save user information. Try again later", MSG001);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(MSG002, "Unable to save user information. Try again later", MSG001);
            }
            finally
            {
                IsBusy = false;
            }
        }


        /// <summary>
        /// Builds return parameters under the same keys OnNavigatedTo reads. The previous page gets
        /// UserID back as "SeafarerID" plus the possibly updated DisplayName, FirstName and
        /// LastName. IsApplicant and ApplicantMainMenuTabIndex are added only for applicants, so a
        /// non-applicant return carries neither key. Being async void, callers do not wait for the
        /// navigation to finish.
        /// </summary>
        async void ExecuteBackNavigation()
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("SeafarerID", UserID);
            param.Add("DisplayedName", DisplayName);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            param.Add("UserName", Username);
            param.Add("FirstName", FirstName);
            param.Add("LastName", LastName);
            param.Add("DisplayID", DisplayID);
            if (IsApplicant)
            {
                param.Add("IsApplicant", IsApplicant);
                param.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            }

            await NavigationService.GoBackAsync(param);
        }

        DelegateCommand _backCommand;
        public DelegateCommand BackCommand
        {
            get { return _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand)); }
        }
        /// <summary>
        /// Asks for confirmation with two labelled buttons. DisplayAlertAsync returns true only for
        /// the accept button (the first label), and only then does the page navigate back.
        /// OnNavigatedTo also calls this after load failures, so leaving then still needs
        /// confirmation.
        /// </summary>
        async void ExecuteBackCommand()
        {
            bool isBack = await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_002"), MessageHelperService.GetMessage("VALUE_HELPER_LABEL_001"), MessageHelperService.GetMessage("VALUE_HELPER_LABEL_002"));
            
            if (isBack)
            {
                ExecuteBackNavigation();
            }
        }
        #endregion

        #region METHODS
        /// <summary>
        /// Requires GeneralInfo from a successful load. Each called method assigns its item list
        /// before choosing a selection from it.
        /// </summary>
        private void InitiatePickerItemSources()
        {
            InitiateNationalities();
            InitiateMaritalStatus();
            InitiateSexes();
        }

        /// <summary>
        /// Nationalities is a sorted copy of GeneralInfo.Countries, but the selection is searched
        /// in Countries itself. With a blank Nationality, the first country in the original order
        /// is chosen and its name written back. Otherwise the entry whose CountryName equals
        /// Nationality exactly is chosen, and no match leaves SelectedNationality as it was,
        /// because the setter ignores null.
        /// </summary>
        private void InitiateNationalities()
        {
            //Get All Countries Records to Picker Items Source
            Nationalities = GeneralInfo.Countries.OrderBy(n => n.CountryName).ToList();

            // Set selected Nationality from available Nationalities
            if (string.IsNullOrWhiteSpace(Nationality))
            {
                // An empty country list gives null, which the setter ignores, so the next line
                // then depends on SelectedNationality already holding a value.
                SelectedNationality = GeneralInfo.Countries.FirstOrDefault();
                Nationality = SelectedNationality.CountryName;
            }
            else
            {
                SelectedNationality = GeneralInfo.Countries.Where(n => n.CountryName == Nationality).FirstOrDefault();
            }
        }

        /// <summary>
        /// Same pattern without sorting: MaritalStatuses is GeneralInfo.MaritalStatuses itself, so
        /// the picker order is the loaded order.
        /// </summary>
        private void InitiateMaritalStatus()
        {
            //Get All Marital Status Records to Picker Items Source
            MaritalStatuses = GeneralInfo.MaritalStatuses;

            // Set selected Marital Status from available Marital Status
            if (string.IsNullOrWhiteSpace(MaritalStatus))
            {
                SelectedMaritalStatus = MaritalStatuses.FirstOrDefault();
                MaritalStatus = SelectedMaritalStatus.MaritalStatusName;
            }
            else
            {
                SelectedMaritalStatus = MaritalStatuses.Where(m => m.MaritalStatusName == MaritalStatus).FirstOrDefault();
            }
        }

        /// <summary>
        /// Same pattern for sexes: an exact SexName match chooses the current entry, and a blank
        /// Sex falls back to the first option.
        /// </summary>
        private void InitiateSexes()
        {
            //Get All Sexes Records to Picker Items Source
            Sexes = GeneralInfo.SexOptions;

            // Set selected Sex from available Sexes
            if (string.IsNullOrWhiteSpace(Sex))
            {
                SelectedSex = Sexes.FirstOrDefault();
                Sex = SelectedSex.SexName;
            }
            else
            {
                SelectedSex = Sexes.Where(s => s.SexName == Sex).FirstOrDefault();
            }
        }
        #endregion

        /// <summary>
        /// Adds nothing to the base handling.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Async void override. Everything below runs only on forward navigation; on a return from
        /// another page, the current edits and loaded lists are kept as they are.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {

            base.OnNavigatedTo(parameters);

            if (NavigationMode != NavigationMode.Back)
            {
                // IsApplicant is reset before the parameters are read, so it is true only when the
                // caller passes "IsApplicant" as true.
                NoRecordIsVisible = false;
                IsBusy = true;

                //Applicant flow
                IsApplicant = false;


                //Get Parameters
                if (parameters.ContainsKey("UserName"))
                    Username = (string)parameters["UserName"];

                if (parameters.ContainsKey("DisplayedName"))
                    DisplayName = (string)parameters["DisplayedName"];

                if (parameters.ContainsKey("CountryCode"))
                    CountryCode = (string)parameters["CountryCode"];

                if (parameters.ContainsKey("SeafarerID"))
                    UserID = (string)parameters["SeafarerID"];

                if (parameters.ContainsKey("ProfilePicture"))
                    ProfileImage = (string)parameters["ProfilePicture"];

                // "SeafarerID" is read a second time into the seafarerID field, which SaveCommand
                // may later write to settings.
                if (parameters.ContainsKey("SeafarerID"))
                    seafarerID = (string)parameters["SeafarerID"];

                if (parameters.ContainsKey("FirstName"))
                    FirstName = (string)parameters["FirstName"];

                if (parameters.ContainsKey("LastName"))
                    LastName = (string)parameters["LastName"];

                if (parameters.ContainsKey("IsApplicant"))
                    IsApplicant = (bool)parameters["IsApplicant"];

                // The tab index is only read for applicants, matching ExecuteBackNavigation, which
                // only returns it for applicants.
                if(IsApplicant)
                { 
                    if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
                        ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
                }
                   

                if (parameters.ContainsKey("DisplayID"))
                    DisplayID = (string)parameters["DisplayID"];

                // Username must be set by now, since it is sent with the details request.
                try
                {
                    //Messages
                    string MSG001 = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                    string MSG002 = MessageHelperService.GetMessage("MESSAGE_INFO_002");
                    IsBusy = true;

                    //Check for internet connection
                    if (!_networkConnectivity.CheckConnection())
                    {
                        // With no connection, the alert shows and then the back confirmation
                        // appears; the page stays if the user declines.
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), MSG001);

                        ExecuteBackCommand();
                    }
                    else
                    {
                        //Perform GET request - Seafarer's Personal Details
                        var response = await _userProfileManager.GetSeafarerPesonalDetails(Username, IsApplicant);

                        //Handle response
                        if (response.StatusCode == 0) //Success
                        {
                            // On success GeneralInfo becomes the response itself, so edits bind
                            // straight into the object that came back.
                            PreviousValue = new ApplicantBasicInformationValue();

                            //Set general info list
                            GeneralInfo = response;
                            // OrganizeItems runs before any list is read, so the pickers see its
                            // result.
                            GeneralInfo.OrganizeItems();

                            //Set Nationality from response
                            Nationality = GeneralInfo.Nationality;

                            //Set Marital status from response
                            MaritalStatus = GeneralInfo.MaritalStatus;

                            //Set sex from response
                            Sex = GeneralInfo.Sex;

                            //Set Birthday from response
                            UserBirthDate = GeneralInfo.BirthDate.Value.ToString("dd.MM.yyyy");
                            // UserBirthDate was just set and is set again by the BirthDate setter
                            // to the same "dd.MM.yyyy" text. BirthDate.Value needs a date in the
                            // response; a missing one throws into the catch block before the
                            // pickers are filled.
                            BirthDate = GeneralInfo.BirthDate.Value;

                            // The snapshot is taken before the pickers run, so a nationality,
                            // marital status or sex fallback chosen in the Initiate methods is not
                            // part of PreviousValue. CountryName and SocialSecurity are set by
                            // hand after mapping.
                            PreviousValue = Mapper.Map<ApplicantBasicInformationValue>(GeneralInfo);
                            PreviousValue.CountryName = Nationality;
                            PreviousValue.SocialSecurity = GeneralInfo.SSID;

                            //Initiate picker item sources
                            InitiatePickerItemSources();

                            // From here, SSID edits are validated immediately.
                            IsFirstLoad = false;
                        }
                        else if (response.StatusCode == 100) //No record found
                        {
                            // Status 100 (no record) shows its alert and goes back without
                            // parameters and without the confirmation prompt.
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MSG001);
                            await NavigationService.GoBackAsync();
                        }
                        else 
                        {
                            // Other statuses reuse the connection error message and then ask for
                            // confirmation before leaving.
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), MSG001);
                            ExecuteBackCommand();
                        }
                    }
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    // Acts only when no branch above has already cleared IsBusy; it then shows the
                    // no-record state and clears the flag.
                    if (IsBusy)
                    {
                        NoRecordIsVisible = true;
                        IsBusy = false;
                    }
                }
            }
        }

        /// <summary>
        /// Adds nothing to the base handling; loading happens in OnNavigatedTo.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }
    }
}
