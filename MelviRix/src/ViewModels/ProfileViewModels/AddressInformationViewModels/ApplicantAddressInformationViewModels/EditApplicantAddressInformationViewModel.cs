/*
 * Backs a Prism page where an applicant edits their street, city, zip code, home country, closest
 * airport and alternate airport. When the page is being navigated to, it copies the caller's
 * display parameters, checks connectivity and loads the address record through the user profile
 * manager. It then narrows the airport lists to the home country, puts a "None" entry at the front
 * of each, and takes a snapshot of the loaded values. Country and airport picks happen in pop-up
 * pages, and OnNavigatedTo reads the choices back when a pop-up closes. Saving sends IDs plus a
 * previous/current snapshot pair, then shows a message and navigates back with the same display
 * parameters, or logs out on 401.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantAddressInformation;
using MelviRix.Entities.CommonEntities;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserProfile;
using MelviRix.PushNotification.Services;
using MelviRix.ViewModels;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.FileServices;
using MelviRix.Entities.Models.Logging.Applicant;

namespace MelviRix.ViewModels.ProfileViewModels.AddressInformationViewModels.ApplicantAddressInformationViewModels
{
    public class EditApplicantAddressInformationViewModel : BaseViewModel
    {

        /// <summary>
        /// Used once to load the address record and once to save it; both calls are made only after
        /// the connectivity check passes.
        /// </summary>
        private IUserProfileManager _userProfileManager;
        private INetworkConnectivity _networkConnectivity;
        /// <summary>
        /// Backing field that is only carried through the page: it is read from the incoming
        /// parameters and handed back unchanged in ExecuteBackNavigation, as is the tab index
        /// below.
        /// </summary>
        private string _DisplayID;
        private int _ApplicantMainMenuTabIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:MelviRix.ViewModels.ProfileViewModels.AddressInformationViewModels.ApplicantAddressInformationViewModels.EditApplicantAddressInformationViewModel"/> class.
        /// </summary>
        public EditApplicantAddressInformationViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            ISettings settings,
            IUserProfileManager userProfileManager,
            IPinStorage pinStorage,
            INetworkConnectivity networkConnectivity,
            IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            INotificationRegistrationService notificationRegistrationService,
            IPageTimeoutService pageTimeoutService,
            IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _userProfileManager = userProfileManager;
            _networkConnectivity = networkConnectivity;
            // Records an App Center event each time an instance is constructed, before any
            // navigation parameters or data arrive.
            Analytics.TrackEvent("Applicant Address Information Edit Page has been accessed");
        }

        private bool _IsFirstLoad = true;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:MelviRix.ViewModels.ProfileViewModels.AddressInformationViewModels.ApplicantAddressInformationViewModels.EditApplicantAddressInformationViewModel"/> is first load.
        /// </summary>
        /// <value><c>true</c> if is first load; otherwise, <c>false</c>.</value>
        public bool IsFirstLoad
        {
            get { return _IsFirstLoad; }
            set { SetProperty(ref _IsFirstLoad, value); }
        }

        /// <summary>
        /// Gets or sets the previous value used in logging for address
        /// </summary>
        /// <value>The previous value.</value>
        public ApplicantAddressInformationValue PreviousValue { get; set; }

        /// <summary>
        /// Gets or sets the display I.
        /// </summary>
        /// <value>The display I.</value>
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        /// <summary>
        /// Gets or sets the index of the applicant main menu tab.
        /// </summary>
        /// <value>The index of the applicant main menu tab.</value>
        public int ApplicantMainMenuTabIndex
        {
            get { return _ApplicantMainMenuTabIndex;}
            set { SetProperty(ref _ApplicantMainMenuTabIndex, value); }
        }

        /// <summary>
        /// Label text for the closest-airport picker. It is written only by the
        /// SelectedClosestAirport setter, so it always follows the current selection.
        /// </summary>
        private string _ClosestAirportName;
        /// <summary>
        /// Gets or sets the name of the closest airport.
        /// </summary>
        /// <value>The name of the closest airport.</value>
        public string ClosestAirportName
        {
            get { return _ClosestAirportName; }
            set { SetProperty(ref _ClosestAirportName, value); }
        }

        private string _AlternateAirportName;
        /// <summary>
        /// Gets or sets the name of the alternate airport.
        /// </summary>
        /// <value>The name of the alternate airport.</value>
        public string AlternateAirportName
        {
            get { return _AlternateAirportName; }
            set { SetProperty(ref _AlternateAirportName, value); }
        }


        /// <summary>
        /// Airports for every country, as loaded. When the user picks a new country, both
        /// per-country lists are rebuilt from this list.
        /// </summary>
        private List<ApplicantAirportEntity> _Airports;
        /// <summary>
        /// Gets or sets the airports.
        /// </summary>
        /// <value>The airports.</value>
        public List<ApplicantAirportEntity> Airports
        {
            get { return _Airports; }
            set { SetProperty(ref _Airports, value); }
        }

        /// <summary>
        /// The loaded record is kept after its fields are copied into the editable properties
        /// below. Edits change only those properties, never this entity.
        /// </summary>
        private ApplicantAddressInformationEntity _AddressInformation;
        /// <summary>
        /// Gets or sets the address information.
        /// </summary>
        /// <value>The address information.</value>
        public ApplicantAddressInformationEntity AddressInformation
        {
            get { return _AddressInformation; }
            set { SetProperty(ref _AddressInformation, value); }
        }

        private string _StreetAddress;
        /// <summary>
        /// Gets or sets the street address.
        /// </summary>
        /// <value>The street address.</value>
        public string StreetAddress
        {
            get { return _StreetAddress; }
            set { SetProperty(ref _StreetAddress, value); }
        }

        /// <summary>
        /// Starts as true, like the city and zip code flags. SaveAddressCommand does nothing while
        /// any of the three is true, so something must clear all of them before a save can happen.
        /// </summary>
        private bool _IsStreetAddressError = true;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:MelviRix.ViewModels.ProfileViewModels.AddressInformationViewModels.ApplicantAddressInformationViewModels.EditApplicantAddressInformationViewModel"/> is street address error.
        /// </summary>
        /// <value><c>true</c> if is street address error; otherwise, <c>false</c>.</value>
        public bool IsStreetAddressError
        {
            get { return _IsStreetAddressError; }
            set { SetProperty(ref _IsStreetAddressError , value); }
        }


        private string _City;
        /// <summary>
        /// Gets or sets the city.
        /// </summary>
        /// <value>The city.</value>
        public string City
        {
            get { return _City; }
            set { SetProperty(ref _City , value); }
        }

        private bool _IsCityError = true;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:MelviRix.ViewModels.ProfileViewModels.AddressInformationViewModels.ApplicantAddressInformationViewModels.EditApplicantAddressInformationViewModel"/> is city error.
        /// </summary>
        /// <value><c>true</c> if is city error; otherwise, <c>false</c>.</value>
        public bool IsCityError
        {
            get { return _IsCityError; }
            set { SetProperty(ref _IsCityError , value); }
        }

        private string _ZipCode;
        /// <summary>
        /// Gets or sets the zip code.
        /// </summary>
        /// <value>The zip code.</value>
        public string ZipCode
        {
            get { return _ZipCode; }
            set { SetProperty(ref _ZipCode , value); }
        }


        private bool _IsZipCodeError = true;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:MelviRix.ViewModels.ProfileViewModels.AddressInformationViewModels.ApplicantAddressInformationViewModels.EditApplicantAddressInformationViewModel"/> is zip code error.
        /// </summary>
        /// <value><c>true</c> if is zip code error; otherwise, <c>false</c>.</value>
        public bool IsZipCodeError
        {
            get { return _IsZipCodeError; }
            set { SetProperty(ref _IsZipCodeError , value); }
        }

        /// <summary>
        /// The full country list, handed to the countries pop-up by GetAirportsCommand with the
        /// "HomeCountry" parameter.
        /// </summary>
        private List<CountryEntity> _Countries;
        /// <summary>
        /// Gets or sets the countries.
        /// </summary>
        /// <value>The countries.</value>
        public List<CountryEntity> Countries
        {
            get { return _Countries; }
            set { SetProperty(ref _Countries, value); }
        }

        private CountryEntity _SelectedCountry;
        /// <summary>
        /// Gets or sets the selected country.
        /// </summary>
        /// <value>The selected country.</value>
        public CountryEntity SelectedCountry
        {
            get { return _SelectedCountry; }
            set { SetProperty(ref _SelectedCountry, value); }
        }

        /// <summary>
        /// The closest-airport choices for the selected country. Index 0 is always a "None" entry
        /// with a null AirportId, inserted after filtering.
        /// </summary>
        private List<ApplicantAirportEntity> _ClosestAirports;
        /// <summary>
        /// Gets or sets the closest airports.
        /// </summary>
        /// <value>The closest airports.</value>
        public List<ApplicantAirportEntity> ClosestAirports
        {
            get { return _ClosestAirports; }
            set { SetProperty(ref _ClosestAirports, value); }
        }

        private ApplicantAirportEntity _SelectedClosestAirport;
        /// <summary>
        /// Gets or sets the selected closest airport.
        /// </summary>
        /// <value>The selected closest airport.</value>
        public ApplicantAirportEntity SelectedClosestAirport
        {
            get { return _SelectedClosestAirport; }
            set 
            { 
                // A null value is ignored, so the previous selection and its label stay in place.
                // Assigning null never clears the picker.
                if(value != null)
                {
                    SetProperty(ref _SelectedClosestAirport, value); 
                    // An entry without an ID shows the placeholder text instead of its own name.
                    // For example, picking the inserted "None" entry sets ClosestAirportName to
                    // "Select Airport", not "None".
                    if (!_SelectedClosestAirport.AirportId.HasValue)
                    {
                        ClosestAirportName = "Select Airport";
                    }
                    else
                    {
                        ClosestAirportName = _SelectedClosestAirport.AirportName;
                    }
                }
            }
        }

        private List<ApplicantAirportEntity> _AlternateAirports;
        /// <summary>
        /// Gets or sets the alternate airports.
        /// </summary>
        /// <value>The alternate airports.</value>
        public List<ApplicantAirportEntity> AlternateAirports
        {
            get { return _AlternateAirports; }
            set { SetProperty(ref _AlternateAirports, value); }
        }

        private ApplicantAirportEntity _SelectedAlternateAirport;
        /// <summary>
        /// Gets or sets the selected alternate airport.
        /// </summary>
        /// <value>The selected alternate airport.</value>
        public ApplicantAirportEntity SelectedAlternateAirport
        {
            get { return _SelectedAlternateAirport; }
            set 
            { 
                // Same rule as the closest airport: null is ignored, and an ID-less entry shows
                // the "Select Airport" placeholder instead of its name.
                if(value != null)
                {
                    SetProperty(ref _SelectedAlternateAirport, value);
                    if (!_SelectedAlternateAirport.AirportId.HasValue)
                    {
                        AlternateAirportName = "Select Airport";
                    }
                    else
                    {
                        AlternateAirportName = _SelectedAlternateAirport.AirportName;
                    }
                }
            }
        }


        /// <summary>
        /// Only copied from the incoming parameters and passed back on return. Nothing here changes
        /// its value.
        /// </summary>
        private bool _IsApplicant;

        /// <summary>
        /// Determine if logged user is an Applicant(True) or a Seafarer(False)
        /// </summary>
        /// <value><c>true</c> if this instance is applicant; otherwise, <c>false</c>.</value>
        public bool IsApplicant
        {
            get
            {
                return _IsApplicant;
            }

            set
            {
                SetProperty(ref _IsApplicant, value);
            }
        }

        /// <summary>
        /// Like the name, picture, country code and user ID fields below, this is a pass-through
        /// value. OnNavigatingTo reads it under a parameter key, and ExecuteBackNavigation returns
        /// it under the same key.
        /// </summary>
        private string _UserNameLocal;
        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserNameLocal
        {
            get { return _UserNameLocal; }
            set { SetProperty(ref _UserNameLocal, value);; }
        }


        private string _firstName;
        /// <summary>
        /// Gets or sets the first name of the user.
        /// </summary>
        /// <value>The first name.</value>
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

        private string _lastName;
        /// <summary>
        /// Gets or sets the last name of the user.
        /// </summary>
        /// <value>The last name.</value>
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

        private string _displayName;
        /// <summary>
        /// Gets or sets the name of the display.
        /// </summary>
        /// <value>The name of the display.</value>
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



        private string _userID;
        /// <summary>
        /// Gets or sets the user ID.
        /// </summary>
        /// <value>The user ID.</value>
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

        private string _profileImage;
        /// <summary>
        /// Gets or sets the profile image.
        /// </summary>
        /// <value>The profile image.</value>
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

        private string _countryCode;
        /// <summary>
        /// Gets or sets the country code.
        /// </summary>
        /// <value>The country code.</value>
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

        /// <summary>
        /// Gets the template title.
        /// </summary>
        /// <value>The template title.</value>
        public string TemplateTitle
        {
            get
            {
                return MessageHelperService.GetMessage("TEMPLATE_TITLE_002");
            }
        }

        /// <summary>
        /// Gets the template back button.
        /// </summary>
        /// <value>The template back button.</value>
        public string TemplateBackButton
        {
            get
            {
                // Builds a one-character string from that code point on every get; nothing is
                // cached.
                return Convert.ToChar(0xf111).ToString();
            }
        }


        private DelegateCommand<string> _GetAirportsCommand;
        /// <summary>
        /// Gets the get airports command.
        /// </summary>
        /// <value>The get airports command.</value>
        public DelegateCommand<string> GetAirportsCommand
        {
            get
            {
                // Created lazily on first access, after which every get returns the same command
                // instance. The back and save commands follow the same pattern.
                return _GetAirportsCommand ?? (_GetAirportsCommand = new DelegateCommand<string>(ExecuteGetAirportsCommand));
            }
        }

        /// <summary>
        /// Executes the get airports command.
        /// </summary>
        /// <param name="CommandParameter">Command parameter.</param>
        private void ExecuteGetAirportsCommand(string CommandParameter)
        {
            // CommandParameter must be one of "HomeCountry", "ClosestAirport" or
            // "AlternateAirport". Any other string opens nothing, and a null parameter throws on
            // the Equals call.
            NavigationParameters _NavigationParameters = new NavigationParameters();

            //to countries pop up
            CountriesEntity _CountriesEntity = new CountriesEntity();

            //to airport pop up
            ApplicantAirportsEntity _ApplicantAirportsEntity = new ApplicantAirportsEntity();

            if (CommandParameter.Equals("HomeCountry"))
            {
                _CountriesEntity.Countries = Countries;
                _NavigationParameters.Add("ContainerCountries", _CountriesEntity);

                // The push is not awaited. The user's choice comes back through OnNavigatedTo when
                // the pop-up closes, in back-navigation mode.
                NavigationService.PushPopupPageAsync("CountriesPopUp", _NavigationParameters, false);
            }

            if (CommandParameter.Equals("ClosestAirport"))
            {
                // The pop-up gets the current per-country list, including its "None" head. The
                // flag added next travels with it, so that on return OnNavigatedTo knows which
                // selection the shared "SelectedAirport" value belongs to.
                _ApplicantAirportsEntity.ApplicantAirports = ClosestAirports;
                _NavigationParameters.Add("ContainerAirports", _ApplicantAirportsEntity);
                _NavigationParameters.Add("IsFromClosestAirport", true);

                NavigationService.PushPopupPageAsync("AirportsPopUp", _NavigationParameters, false);
            }

            if (CommandParameter.Equals("AlternateAirport"))
            {
                // This branch uses the same pop-up and container key as the closest airport. Only
                // the IsFromAlternateAirport flag tells the two apart on return.
                _ApplicantAirportsEntity.ApplicantAirports = AlternateAirports;
                _NavigationParameters.Add("ContainerAirports", _ApplicantAirportsEntity);
                _NavigationParameters.Add("IsFromAlternateAirport", true);

                NavigationService.PushPopupPageAsync("AirportsPopUp", _NavigationParameters, false);
            }
        }

        private DelegateCommand _BackCommand;
        /// <summary>
        /// Gets the back command.
        /// </summary>
        /// <value>The back command.</value>
        public DelegateCommand BackCommand
        {
            get
            {
                return _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));
            }
        }

        /// <summary>
        /// Executes the back command.
        /// </summary>
        private async void ExecuteBackCommand()
        {
            // The dialog returns true only when the accept button is pressed. Cancel leaves the
            // user on the page with their edits intact.
            bool _IsCanBack = false;
            _IsCanBack = await PageDialogService.DisplayAlertAsync(
                string.Empty,
                MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_002"),
                MessageHelperService.GetMessage("VALUE_HELPER_LABEL_001"),
                MessageHelperService.GetMessage("VALUE_HELPER_LABEL_002"));

            if (_IsCanBack)
            {
                ExecuteBackNavigation();
            }
        }


        private DelegateCommand _SaveAddressCommand;
        /// <summary>
        /// Gets the save address command.
        /// </summary>
        /// <value>The save address command.</value>
        public DelegateCommand SaveAddressCommand
        {
            get
            {
                return _SaveAddressCommand ?? (_SaveAddressCommand = new DelegateCommand(ExecuteSaveAddressCommand));
            }
        }

        /// <summary>
        /// Executes the save address command.
        /// </summary>
        private async void ExecuteSaveAddressCommand()
        {
            string title = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            string message = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            // Validation gate: if any field flag still reports an error, the command only clears
            // IsBusy and returns without sending anything.
            if (IsCityError || IsStreetAddressError || IsZipCodeError)
            {
                IsBusy = false;
            }
            else
            {
                IsBusy = true;

                // Names, not IDs, for the change log. If the user kept the "None" entry, "None" is
                // logged as the airport name.
                ApplicantAddressInformationValue _CurrValue =
                    new ApplicantAddressInformationValue()
                    {
                        StreetAddress = StreetAddress,
                        ZipCode = ZipCode,
                        City = City,
                        CountryName = SelectedCountry.CountryName,
                        AirportName = SelectedClosestAirport.AirportName,
                        AlternateAirportName = SelectedAlternateAirport.AirportName
                    };

                // The update carries IDs together with the snapshot pair. A "None" airport entry
                // sends a null AirportId or AlternateAirportId. PreviousValue is the snapshot
                // taken at load time, not the state before the last edit.
                UpdateApplicantAddressInformationEntity _SeafarerAddressInformation =
                    new UpdateApplicantAddressInformationEntity()
                    {
                        StreetAddress = StreetAddress,
                        City = City,
                        ZipCode = ZipCode,
                        CountryId = SelectedCountry.CountryId,
                        AirportId = SelectedClosestAirport.AirportId,
                        AlternateAirportId = SelectedAlternateAirport.AirportId,
                        CurrentAddressInfoValue = _CurrValue,
                        PreviousAddressInfoValue = PreviousValue
                    };
                // Offline: nothing is sent, and the user stays on the page so the edits can be
                // saved again later.
                if (_networkConnectivity.CheckConnection() == false)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(message, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), title);
                }
                else
                {
                    UpdateApplicantAddressInformationResultEntity _UpdateProfileResultEntity = await _userProfileManager.UpdateApplicantAddressInformation(_SeafarerAddressInformation);
                    // StatusCode 0 means success. After the confirmation message, the user returns
                    // to the previous page with the display parameters.
                    if (_UpdateProfileResultEntity.StatusCode == 0) //no error
                    {
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_001"), title);

                        ExecuteBackNavigation();
                    }
                    else if (_UpdateProfileResultEntity.StatusCode == 100)
                    {
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), title);

                        ExecuteBackNavigation();
                    }
                    else if (_UpdateProfileResultEntity.StatusCode == 401) // 401 not authorize
                    {
                        // An unauthorized result logs the user out and marks the session as not
                        // authorized instead of navigating back. The logout is awaited before
                        // SetNotAuthorized runs.
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), title);

                        await ExecuteLogOut();

                        SetNotAuthorized();
                    }
                    else
                    {
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), title);

                        ExecuteBackNavigation();
                    }
                    // Clears the busy flag again after whichever status branch ran; each branch
                    // has already cleared it before its dialog.
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Runs the tasks for back navigation.
        /// </summary>
        private async void ExecuteBackNavigation()
        {
            #region SetValueParameter
            // These keys match the ones OnNavigatingTo reads, so the previous page gets back the
            // same identity and tab values this page was opened with.
            NavigationParameters _NavigationParameters = new NavigationParameters();
            _NavigationParameters.Add("DisplayedName", DisplayName);
            _NavigationParameters.Add("ProfilePicture", ProfileImage);
            _NavigationParameters.Add("CountryCode", CountryCode);
            _NavigationParameters.Add("SeafarerID", UserID);
            _NavigationParameters.Add("UserName", UserNameLocal);
            _NavigationParameters.Add("FirstName", FirstName);
            _NavigationParameters.Add("LastName", LastName);
            _NavigationParameters.Add("IsApplicant", IsApplicant);
            _NavigationParameters.Add("DisplayID", DisplayID);
            _NavigationParameters.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            #endregion

            await NavigationService.GoBackAsync(_NavigationParameters);
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Only back navigation counts here, which is how this page regains focus when a
            // country or airport pop-up closes. A forward arrival is handled entirely in
            // OnNavigatingTo.
            if (NavigationMode == NavigationMode.Back)
            {
                bool _IsFromClosestAirport = false;
                bool _IsFromAlternateAirport = false;

                // A new country rebuilds both airport lists from the full Airports list, which
                // must already have been loaded by OnNavigatingTo. Both selections are then reset
                // to "None". For example, a country with airports A and B gives [None, A, B] for
                // each list, selects None, and both labels read "Select Airport".
                if (parameters.ContainsKey("SelectedCountry"))
                {
                    SelectedCountry = (CountryEntity)parameters["SelectedCountry"];
                    ClosestAirports = Airports.Where(x => x.CountryId == SelectedCountry.CountryId).ToList();
                    AlternateAirports = Airports.Where(x => x.CountryId == SelectedCountry.CountryId).ToList();
                    // Each list gets its own "None" instance at index 0, so the selection after
                    // the reset is an item that the pop-up list actually contains.
                    ClosestAirports.Insert(0, new ApplicantAirportEntity() { AirportId = null, CountryId = null, AirportName = "None" });
                    AlternateAirports.Insert(0, new ApplicantAirportEntity() {AirportId = null, CountryId = null, AirportName = "None" });
                    SelectedClosestAirport = ClosestAirports.FirstOrDefault();
                    SelectedAlternateAirport = AlternateAirports.FirstOrDefault();
                }

                // Both flags default to false when absent, so a returned "SelectedAirport" without
                // a flag changes neither selection.
                if (parameters.ContainsKey("IsFromClosestAirport"))
                {
                    _IsFromClosestAirport = (bool)parameters["IsFromClosestAirport"];
                }

                if (parameters.ContainsKey("IsFromAlternateAirport"))
                {
                    _IsFromAlternateAirport = (bool)parameters["IsFromAlternateAirport"];
                }

                // The same "SelectedAirport" key serves both pop-ups. The flag decides which
                // selection receives it, and a null value is ignored by the setter.
                if (_IsFromClosestAirport && parameters.ContainsKey("SelectedAirport"))
                {
                    SelectedClosestAirport = (ApplicantAirportEntity)parameters["SelectedAirport"];
                }
                if (_IsFromAlternateAirport && parameters.ContainsKey("SelectedAirport"))
                {
                    SelectedAlternateAirport = (ApplicantAirportEntity)parameters["SelectedAirport"];
                }
            }
        }

        /// <summary>
        /// Called when navigating to.
        /// </summary>
        /// <returns>The to.</returns>
        /// <param name="parameters">Parameters.</param>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Busy is raised before the parameters are copied, and the finally block below lowers
            // it however the load ends.
            IsBusy = true;

            #region Parameters
            // Each value is copied only when its key is present; a missing key keeps whatever the
            // property already held.
            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (string)parameters["SeafarerID"];
            }
            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (string)parameters["DisplayedName"];
            }
            if (parameters.ContainsKey("UserName"))
            {
                UserNameLocal = (string)parameters["UserName"];
            }
            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
            }
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }
            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"];
            }
            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
            }
            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
            }
            if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
            {
                ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
            }
            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }
            #endregion

            try
            {
                IsBusy = true;
                string _MessageTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                string _PopUpMessage = MessageHelperService.GetMessage("MESSAGE_INFO_002");

                // Offline at load time: after the error message, ExecuteBackCommand runs, which
                // asks the user to confirm before leaving. Declining leaves an empty form on
                // screen.
                if (_networkConnectivity.CheckConnection() == false)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), _MessageTitle);
                    ExecuteBackCommand();
                }
                else if (_networkConnectivity.CheckConnection() == true)
                {
                    IsBusy = true;
                    // StatusCode 0 means the record loaded. OrganizeData runs on it before any of
                    // its properties are read, so the fields copied below reflect whatever it
                    // leaves in place.
                    ApplicantAddressInformationEntity _AddressInformationEntity = await _userProfileManager.GetApplicantAddressInformation();
                    if (_AddressInformationEntity.StatusCode == 0) //no error
                    {
                        AddressInformation = _AddressInformationEntity;
                        AddressInformation.OrganizeData();
                        StreetAddress = AddressInformation.Street;
                        City = AddressInformation.City;
                        ZipCode = AddressInformation.ZipCode;
                        Countries = AddressInformation.Countries;
                        SelectedCountry = AddressInformation.HomeCountry;
                        Airports = AddressInformation.Airports;
                        // With no home country, both airport lists start empty and end up holding
                        // only the "None" entry inserted below.
                        if (SelectedCountry == null)
                        {
                            AlternateAirports = new List<ApplicantAirportEntity>();
                        }
                        else
                        {
                            // At load time, the alternate and closest lists come from the record's
                            // own separate lists, filtered by country ID. A later country change
                            // rebuilds both from Airports instead.
                            AlternateAirports = AddressInformation.AlternateAirports.Where(x => x.CountryId == SelectedCountry.CountryId).ToList();
                        }
                        if (SelectedCountry == null)
                        {
                            ClosestAirports = new List<ApplicantAirportEntity>();
                        }
                        else
                        {
                            ClosestAirports = AddressInformation.ClosestAirports.Where(x => x.CountryId == SelectedCountry.CountryId).ToList();
                        }


                        // The "None" head is inserted after filtering, so its null CountryId never
                        // removes it from the list.
                        AlternateAirports.Insert(0, new ApplicantAirportEntity() { AirportId = null, CountryId = null, AirportName = "None" });
                        ClosestAirports.Insert(0, new ApplicantAirportEntity() { AirportId = null, CountryId = null, AirportName = "None" });

                        // The stored selections are assigned first. Any that lacks an ID is then
                        // replaced by that list's "None" head, so the picker shows an item from
                        // its own list. For example, a saved closest airport with AirportId null
                        // becomes ClosestAirports[0] and the label reads "Select Airport".
                        SelectedAlternateAirport = AddressInformation.AlternateAirport;
                        SelectedClosestAirport = AddressInformation.ClosestAirport;

                        if (SelectedAlternateAirport.AirportId == null)
                        {
                            SelectedAlternateAirport = AlternateAirports.FirstOrDefault();
                        }

                        if (SelectedClosestAirport.AirportId == null)
                        {
                            SelectedClosestAirport = ClosestAirports.FirstOrDefault();
                        }

                        // This snapshot is built only after the airport fallbacks above, so a
                        // missing airport is logged as "None". A missing country is logged as
                        // null.
                        PreviousValue =
                            new ApplicantAddressInformationValue()
                            {
                                StreetAddress = StreetAddress,
                                City = City,
                                ZipCode = ZipCode,
                                CountryName = SelectedCountry?.CountryName,
                                AirportName = SelectedClosestAirport.AirportName,
                                AlternateAirportName = SelectedAlternateAirport.AirportName
                            };
                    }
                    else if (_AddressInformationEntity.StatusCode == 100)
                    {
                        // Status 100 shows its message and then runs ExecuteBackCommand, which
                        // asks for confirmation before going back.
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), _MessageTitle);
                        ExecuteBackCommand();
                    }
                    else if (_AddressInformationEntity.StatusCode == 401) // 401 not authorize
                    {
                        // An unauthorized load logs out and marks the session as not authorized.
                        // It does not ask to go back, unlike the other failure branches.
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), _MessageTitle);
                        await ExecuteLogOut();
                        SetNotAuthorized();
                    }
                    else
                    {
                        // Any other status code gets the generic error message and the same
                        // confirm-to-leave prompt.
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), _MessageTitle);
                        ExecuteBackCommand();
                    }
                }
            }
            finally
            {
                // Clears busy on every path, including when the load or a dialog throws, so the
                // page never stays stuck in its busy state.
                IsBusy = false;
            }
        }
    }
}
