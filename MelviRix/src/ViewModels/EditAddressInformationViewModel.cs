/*
 * Drives a screen for editing a seafarer's postal address and two preferred airports, each picked
 * as a country and then an airport in that country. OnNavigatingTo copies identity values from the
 * navigation parameters, fetches the stored address by user name, and fills the bindable fields
 * and pick lists. OnNavigatedTo takes country and airport choices passed in on return to the page;
 * for a new airport country it refreshes that country's airport list. ExecutePopUpCommand opens
 * the list pop-ups, ExecuteGetAirportsCommand reloads an airport list, and
 * ExecuteSaveAddressCommand checks field lengths, builds an EditAddressInformationEntity and sends
 * it. The IsFirstLoad and IsClosestFirstLoad flags are shared across these methods, so the lists
 * loaded with the address are not fetched again during the first airport-list refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserProfile;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Extensions;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.FileServices;

namespace MelviRix.ViewModels
{
    /// <summary>
    /// Implements INavigationAware, so Prism calls the OnNavigatedFrom, OnNavigatedTo and
    /// OnNavigatingTo overrides below. Services this class does not keep are passed only to
    /// BaseViewModel.
    /// </summary>
    public class EditAddressInformationViewModel : BaseViewModel, INavigationAware
    {
        #region Private declarations
        private ISettings _settings;
        private IUserProfileManager _userProfileManager;
        private IPinStorage _pinStorage;
        private INetworkConnectivity _networkConnectivity;
        private string _DisplayID;
        private string _displayName;

        private bool _IsBackVisible;

        /// <summary>
        /// Taken from the IsFromForceUpdateContactInfo navigation parameter. When true, a
        /// successful save leaves through ExecuteMainMenuNavigation, which adds IsFromForceAddress,
        /// instead of the plain back navigation.
        /// </summary>
        private bool _IsFromForceUpdateContactInfo = false;

        private string _userID;
        private string _seafarerNo;
        private string _profileImage;
        private string _countryCode;
        private string _strCommandType;
        /// <summary>
        /// User name from the UserName navigation parameter. It keys the address fetch, fills
        /// Username in the save request, and is passed back on every navigation out. It stays empty
        /// if the parameter is absent.
        /// </summary>
        private string UserNameLocal = string.Empty;
        private bool _noRecordIsVisible;
        private string _PostalLabel;
        private string _PostalLabelError;
        private string _lblClosestAirport;
        private string _lblAlternateAirport;
        private AddressInformationEntity _addressInformationEntity;
        private string _streetAddress;
        private bool _isStreetAddressError;
        private string _city;
        private bool _isCityError;
        private string _zipCode;
        private bool _isZipCodeError;
        private string _municipality;
        private bool _isMunicipalityError;
        private bool _isEnableclosestAirport;
        private bool _isEnableAlternateAirport;

        private CountryEntity _selectedCountry;
        private List<CountryEntity> _countries;
        private CountryEntity _selectedClosestAirportCountry;
        private List<CountryEntity> _closestAirportCountries;
        private int _selectedClosestAirportIndex;
        private AirportEntity _selectedClosestAirport;
        private List<AirportEntity> _closestAirports;
        private CountryEntity _selectedAlternateAirportCountry;
        private List<CountryEntity> _alternateAirportcountries;
        private AirportEntity _selectedAlternateAirport;
        private List<AirportEntity> _alternateAirports;

        private DelegateCommand _backCommand;
        private DelegateCommand _saveAddressCommand;
        private DelegateCommand<string> _getAirportsCommand;
        private DelegateCommand<string> _PopUpCommand;
        /// <summary>
        /// Both flags start true. While IsFirstLoad is true, ExecuteGetAirportsCommand only enables
        /// or disables the airport pickers and does not fetch, so the lists and selections filled
        /// from the stored address stay in place. IsClosestFirstLoad records whether the first
        /// "closest" refresh has run yet.
        /// </summary>
        private bool _isClosestFirstLoad = true;
        private bool _isFirstLoad = true;
        #endregion

        #region Constructor
        /// <summary>
        /// Keeps the four services this view model uses directly and passes the rest to
        /// BaseViewModel. An analytics event is tracked each time an instance is built.
        /// </summary>
        public EditAddressInformationViewModel(INavigationService navigationService,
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
                                              IPicture picture) :
                                              base(navigationService,
                                                   pageDialogService,
                                                   messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _settings = settings;
            _userProfileManager = userProfileManager;
            _pinStorage = pinStorage;
            _networkConnectivity = networkConnectivity;
            Analytics.TrackEvent("Address Information Edit Page has been accessed");
        }

        #endregion

        #region Properties
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }
        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
        }

        public bool IsBackVisible
        {
            get { return _IsBackVisible; }
            set { SetProperty(ref _IsBackVisible, value); }
        }

        public bool IsFromForceUpdateContactInfo
        {
            get { return _IsFromForceUpdateContactInfo; }
            set { SetProperty(ref _IsFromForceUpdateContactInfo, value); }
        }

        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value); }
        }
        public string seafarerNo
        {
            get { return _seafarerNo; }
            set { SetProperty(ref _seafarerNo, value); }
        }
        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }
        public string CountryCode
        {
            get { return _countryCode; }
            set { SetProperty(ref _countryCode, value); }
        }

        public string strCommandType
        {
            get { return _strCommandType; }
            set { SetProperty(ref _strCommandType, value); }
        }

        public bool IsClosestFirstLoad
        {
            get { return _isClosestFirstLoad; }
            set { SetProperty(ref _isClosestFirstLoad, value); }
        }

        public bool IsFirstLoad
        {
            get { return _isFirstLoad; }
            set { SetProperty(ref _isFirstLoad, value); }
        }

        public bool NoRecordIsVisible
        {
            get { return _noRecordIsVisible; }
            set { SetProperty(ref _noRecordIsVisible, value); }
        }

        public string PostalLabel
        {
            get { return _PostalLabel; }
            set { SetProperty(ref _PostalLabel, value); }
        }

        public string PostalLabelError
        {
            get { return _PostalLabelError; }
            set { SetProperty(ref _PostalLabelError, value); }
        }

        public string lblClosestAirport
        {
            get { return _lblClosestAirport; }
            set { SetProperty(ref _lblClosestAirport, value); }
        }

        public string lblAlternateAirport
        {
            get { return _lblAlternateAirport; }
            set { SetProperty(ref _lblAlternateAirport, value); }
        }

        /// <summary>
        /// Last address record returned by the fetch in OnNavigatingTo. Its SeafarerContactId is
        /// copied into each save request. After loading, its airport lists are the same list
        /// objects bound to ClosestAirports and AlternateAirports.
        /// </summary>
        public AddressInformationEntity AddressInformationEntity
        {
            get { return _addressInformationEntity; }
            set { SetProperty(ref _addressInformationEntity, value); }
        }

        public string StreetAddress
        {
            get { return _streetAddress; }
            set { SetProperty(ref _streetAddress, value); }
        }

        public bool IsStreetAddressError
        {
            get { return _isStreetAddressError; }
            set { SetProperty(ref _isStreetAddressError, value); }
        }

        public string City
        {
            get { return _city; }
            set { SetProperty(ref _city, value); }
        }

        public bool IsCityError
        {
            get { return _isCityError; }
            set { SetProperty(ref _isCityError, value); }
        }

        public string ZipCode
        {
            get { return _zipCode; }
            set { SetProperty(ref _zipCode, value); }
        }

        public bool IsZipCodeError
        {
            get { return _isZipCodeError; }
            set { SetProperty(ref _isZipCodeError, value); }
        }

        public string Municipality
        {
            get { return _municipality; }
            set { SetProperty(ref _municipality, value); }
        }

        public bool IsMunicipalityError
        {
            get { return _isMunicipalityError; }
            set { SetProperty(ref _isMunicipalityError, value); }
        }

        public bool IsEnableClosestAirport
        {
            get { return _isEnableclosestAirport; }
            set { SetProperty(ref _isEnableclosestAirport, value); }
        }

        public bool IsEnableAlternateAirport
        {
            get { return _isEnableAlternateAirport; }
            set { SetProperty(ref _isEnableAlternateAirport, value); }
        }

        public CountryEntity SelectedCountry
        {
            get { return _selectedCountry; }
            set { SetProperty(ref _selectedCountry, value); }
        }

        public List<CountryEntity> Countries
        {
            get { return _countries; }
            set { SetProperty(ref _countries, value); }
        }

        public CountryEntity SelectedClosestAirportCountry
        {
            get { return _selectedClosestAirportCountry; }
            set { SetProperty(ref _selectedClosestAirportCountry, value); }
        }

        public List<CountryEntity> ClosestAirportCountries
        {
            get { return _closestAirportCountries; }
            set { SetProperty(ref _closestAirportCountries, value); }
        }

        public int SelectedClosestAirportIndex
        {
            get { return _selectedClosestAirportIndex; }
            set { SetProperty(ref _selectedClosestAirportIndex, value); }
        }

        /// <summary>
        /// The setter ignores null and an already-held instance. Assigning a null stored airport
        /// therefore keeps the previous selection. The "Select Airport" placeholder is a real
        /// object with a null AirportId, so it is accepted; this is how a picker shows no choice.
        /// </summary>
        public AirportEntity SelectedClosestAirport
        {
            get { return _selectedClosestAirport; }
            set
            {
                if (value != null && _selectedClosestAirport != value)
                {
                    SetProperty(ref _selectedClosestAirport, value);
                }
            }
        }

        public List<AirportEntity> ClosestAirports
        {
            get { return _closestAirports; }
            set { SetProperty(ref _closestAirports, value); }
        }

        public CountryEntity SelectedAlternateAirportCountry
        {
            get { return _selectedAlternateAirportCountry; }
            set { SetProperty(ref _selectedAlternateAirportCountry, value); }
        }

        public List<CountryEntity> AlternateAirportCountries
        {
            get { return _alternateAirportcountries; }
            set { SetProperty(ref _alternateAirportcountries, value); }
        }

        /// <summary>
        /// Same rule as SelectedClosestAirport: once an alternate airport is set, this setter can
        /// replace it but never clear it to null.
        /// </summary>
        public AirportEntity SelectedAlternateAirport
        {
            get { return _selectedAlternateAirport; }
            set
            {
                if (value != null && _selectedAlternateAirport != value)
                {
                    SetProperty(ref _selectedAlternateAirport, value);
                }
            }
        }

        public List<AirportEntity> AlternateAirports
        {
            get { return _alternateAirports; }
            set { SetProperty(ref _alternateAirports, value); }
        }

        /// <summary>
        /// Looked up through MessageHelperService on every read rather than cached.
        /// </summary>
        public String TemplateTitle => MessageHelperService.GetMessage("TEMPLATE_TITLE_001");
        public String TemplateBackButton => "\uf111";
        /// <summary>
        /// Plain auto-properties without change notification. Here they are only read, and passed
        /// back on both navigations out.
        /// </summary>
        public string FirstName { get; set; }
        public string LastName { get; set; }
        #endregion

        #region Commands
        /// <summary>
        /// Back asks for confirmation first. DisplayAlertAsync returns true only for the accept
        /// button, the first of the two button labels, and only then does the page navigate back.
        /// </summary>
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));
        private async void ExecuteBackCommand()
        {
            if (await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_002"), MessageHelperService.GetMessage("VALUE_HELPER_LABEL_001"), MessageHelperService.GetMessage("VALUE_HELPER_LABEL_002")))
                ExecuteBackNavigation();
        }

        /// <summary>
        /// Hands the identity values received on entry back to the previous page. Because the
        /// method is async void, callers carry on without waiting for the navigation to finish.
        /// </summary>
        private async void ExecuteBackNavigation()
        {
            var navigationParams = new NavigationParameters
            {
                { "SeafarerID", UserID },
                { "DisplayedName", DisplayName },
                { "ProfilePicture", ProfileImage },
                { "CountryCode", CountryCode },
                { "UserName",  UserNameLocal },
                { "DisplayID",  DisplayID },
                { "FirstName", FirstName },
                { "LastName", LastName }
            };
            await NavigationService.GoBackAsync(navigationParams);
        }

        /// <summary>
        /// Same parameters as ExecuteBackNavigation plus IsFromForceAddress = true. Called only
        /// after a successful save when the page was opened with IsFromForceUpdateContactInfo set.
        /// </summary>
        private async void ExecuteMainMenuNavigation()
        {
            var navigationParams = new NavigationParameters
            {
                { "SeafarerID", UserID },
                { "DisplayedName", DisplayName },
                { "ProfilePicture", ProfileImage },
                { "CountryCode", CountryCode },
                { "UserName",  UserNameLocal },
                { "DisplayID",  DisplayID },
                { "FirstName", FirstName },
                { "LastName", LastName },
                { "IsFromForceAddress", true}
            };
            await NavigationService.GoBackAsync(navigationParams);
        }

        public DelegateCommand SaveAddressCommand => _saveAddressCommand ?? (_saveAddressCommand = new DelegateCommand(async () => await ExecuteSaveAddressCommand()));

        private async Task ExecuteSaveAddressCommand()
        {

            string AlertTitle = this.MessageHelperService.GetMessage("MESSAGE_INFO_001");
            string ErrorAlertTitle = this.MessageHelperService.GetMessage("MESSAGE_INFO_002");

            // Checks run in this order, and only the first that matches applies. If any field
            // error flag is set, nothing is shown and nothing is saved. Then come the length
            // limits: street address and municipality up to 249 characters, city up to 50, zip
            // code up to 49. A null field passes, because the null-conditional Length gives null
            // and the comparison is false. Example: a 250-character street shows the street
            // message, and the city is never checked.
            if ((this.IsStreetAddressError || this.IsCityError || this.IsMunicipalityError || this.IsZipCodeError)) 
            {

            }
            else if (this.StreetAddress?.Length > 249)
            {
                await this.PageDialogService.DisplayAlertAsync("ERROR", "The entered street address is too long. Please limit the text and try again.", "OK");
            }
            else if(this.City?.Length > 50)
            {
                await this.PageDialogService.DisplayAlertAsync("ERROR", "The entered city is too long. Please limit the text and try again.", "OK");
            }
            else if (this.Municipality?.Length > 249)
            {
                await this.PageDialogService.DisplayAlertAsync("ERROR", "The entered municipality is too long. Please limit the text and try again.", "OK");
            }
            else if (this.ZipCode?.Length > 49)
            {
                await this.PageDialogService.DisplayAlertAsync("ERROR", "The entered zip code is too long. Please limit the text and try again.", "OK");
            }
            else
            {
                // Busy is raised before the request is built. Each result branch clears it, and
                // the finally block clears it again if the call throws.
                IsBusy = true;

                // SelectedCountry and AddressInformationEntity are dereferenced here without a
                // guard. AddressInformationEntity holds a value only after a successful fetch in
                // OnNavigatingTo.
                var editinformation = new EditAddressInformationEntity()
                {
                    Username = this.UserNameLocal,
                    SeafarerContactId = this.AddressInformationEntity.SeafarerContactId,
                    StreetAddress = this.StreetAddress,
                    Municipality = this.Municipality,
                    ZipCode = this.ZipCode,
                    City = this.City,
                    CountryId = this.SelectedCountry.CountryId
                };

                // Each optional airport field is read inside its own try. An unselected country or
                // airport is a null reference, whose dereference throws, and is then sent as null
                // without affecting the other three fields. Picking the "Select Airport"
                // placeholder gives a non-null airport whose AirportId is already null.
                try
                {
                    editinformation.ClosestairportCountryId = this.SelectedClosestAirportCountry.CountryId;
                }
                catch
                {
                    editinformation.ClosestairportCountryId = null;
                }

                try
                {
                    editinformation.ClosestairportId = this.SelectedClosestAirport.AirportId;
                }
                catch
                {
                    editinformation.ClosestairportId = null;
                }

                try
                {
                    editinformation.AlternateairportCountryId = this.SelectedAlternateAirportCountry.CountryId;
                }
                catch
                {
                    editinformation.AlternateairportCountryId = null;
                }

                try
                {
                    editinformation.AlternateairportId = this.SelectedAlternateAirport.AirportId;
                }
                catch
                {
                    editinformation.AlternateairportId = null;
                }
                try
                {
                    // Connectivity is checked before the call. With no connection, an error is
                    // shown and the page stays open with its entered values.
                    if (!this._networkConnectivity.CheckConnection())
                    {
                        this.IsBusy = false;
                        await this.PageDialogService.DisplayAlertAsync(ErrorAlertTitle, this.MessageHelperService.GetMessage("MESSAGE_ERROR_010"), AlertTitle);
                        return;
                    }

                    // The outcome depends on StatusCode. 0 confirms the save and navigates out.
                    // 100 shows a message and goes back. 401 logs out and then marks the session
                    // not authorized. Any other code shows a generic failure and keeps the page.
                    var result = await _userProfileManager.EditSeafarerAddressInformation(editinformation);

                    if (result.StatusCode == 0)
                    {
                        this.IsBusy = false;
                        // The confirmation dialog is awaited, so navigation starts only after the
                        // user dismisses it.
                        await this.PageDialogService.DisplayAlertAsync(string.Empty, this.MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_001"), AlertTitle);
                        if (this.IsFromForceUpdateContactInfo == true)
                        {
                            this.ExecuteMainMenuNavigation();
                        }
                        else
                        {
                            this.ExecuteBackNavigation();
                        }
                    }
                    else if (result.StatusCode == 100)
                    {
                        this.IsBusy = false;
                        await this.PageDialogService.DisplayAlertAsync(string.Empty, this.MessageHelperService.GetMessage("MESSAGE_ERROR_011"), AlertTitle);
                        this.ExecuteBackNavigation();
                    }
                    else if (result.StatusCode == 401)
                    {
                        this.IsBusy = false;
                        await this.PageDialogService.DisplayAlertAsync(string.Empty, this.MessageHelperService.GetMessage("MESSAGE_ERROR_014"), AlertTitle);

                        await this.ExecuteLogOut();
                        this.SetNotAuthorized();
                    }
                    else
                    {
                        this.IsBusy = false;
                        await this.PageDialogService.DisplayAlertAsync(ErrorAlertTitle, "Unable to save user information. Try again later", AlertTitle);
                    }

                }
                finally
                {
                    // Covers the path where the save call throws. There is no catch, so the
                    // exception still propagates once IsBusy is cleared.
                    if (IsBusy)
                        IsBusy = false;
                }
            }


        }

        /// <summary>
        /// The command parameter picks which list to refresh: "closest" or "alternate". Any other
        /// value does nothing.
        /// </summary>
        public DelegateCommand<string> GetAirportsCommand => _getAirportsCommand ?? (_getAirportsCommand = new DelegateCommand<string>(async (x) => await ExecuteGetAirportsCommand(x)));
        private async Task ExecuteGetAirportsCommand(string type)
        {
            if (type == "closest")
            {
                this.IsBusy = true;
                // The airport picker for a side is enabled only while that side has a country
                // selected.
                if (this.SelectedClosestAirportCountry == null)
                    this.IsEnableClosestAirport = false;
                else
                    this.IsEnableClosestAirport = true;

                // Fetches only after the first-load phase. CountryId is nullable and read with
                // .Value, so it must hold a value here. On success, a placeholder with a null
                // AirportId is put first and selected, so a newly chosen country starts with no
                // airport picked. The result is copied into a new List instance before binding.
                if (this.SelectedClosestAirportCountry != null && !this.IsFirstLoad)
                {
                    var result = await this.PopulateAirports(this.SelectedClosestAirportCountry.CountryId.Value);
                    if (result.StatusCode == 0)
                    {
                        result.Airports.Insert(0, new AirportEntity { AirportId = null, AirportName = "Select Airport" });
                        this.ClosestAirports = new List<AirportEntity>(result.Airports);
                        this.SelectedClosestAirport = this.ClosestAirports.FirstOrDefault();
                    }
                    else if (result.StatusCode == 401)
                    {
                        // A 401 on the closest side shows the message and navigates back. It does
                        // not log out.
                        this.IsBusy = false;
                        await this.PageDialogService.DisplayAlertAsync(string.Empty, this.MessageHelperService.GetMessage("MESSAGE_ERROR_014"), "OK");
                        await this.NavigationService.GoBackAsync();
                    }
                }

                // Ends the first-load phase for the closest side. If there is no alternate
                // country, there is no alternate first call to skip, so IsFirstLoad is cleared
                // now; otherwise the alternate branch clears it.
                if (this.IsClosestFirstLoad)
                {
                    this.IsClosestFirstLoad = false;
                    if (this.SelectedAlternateAirportCountry == null)
                    {
                        this.IsFirstLoad = false;
                    }
                }

                this.IsBusy = false;
            }
            else if (type == "alternate")
            {
                this.IsBusy = true;
                if (this.SelectedAlternateAirportCountry == null)
                    this.IsEnableAlternateAirport = false;
                else
                    this.IsEnableAlternateAirport = true;



                // Same gate as the closest branch: no fetch while IsFirstLoad is true, and .Value
                // requires a CountryId.
                if (this.SelectedAlternateAirportCountry != null && !this.IsFirstLoad)
                {
                    var result = await this.PopulateAirports(this.SelectedAlternateAirportCountry.CountryId.Value);
                    if (result.StatusCode == 0)
                    {
                        result.Airports.Insert(0, new AirportEntity { AirportId = null, AirportName = "Select Airport" });
                        // Waits 200 ms, then empties the current list instance before assigning
                        // the fetched list directly. After the initial load, that instance is also
                        // AddressInformationEntity.AlternateAirports, so that list is emptied too.
                        // The placeholder is then selected.
                        await Task.Delay(200);
                        this.AlternateAirports.Clear();
                        this.AlternateAirports = result.Airports;
                        this.SelectedAlternateAirport = this.AlternateAirports.FirstOrDefault();
                    }
                    else if (result.StatusCode == 401)
                    {
                        this.IsBusy = false;
                        await this.PageDialogService.DisplayAlertAsync(string.Empty, this.MessageHelperService.GetMessage("MESSAGE_ERROR_014"), "OK");

                        // A 401 on the alternate side logs out and marks the session not
                        // authorized, whereas the closest side only navigates back.
                        await this.ExecuteLogOut();
                        this.SetNotAuthorized();
                    }
                }

                // && binds tighter than ||, so IsFirstLoad is cleared when the closest side has
                // already had its first call, or when there is no closest country. Trace with both
                // countries stored: the closest call skips the fetch and sets IsClosestFirstLoad
                // false, leaving IsFirstLoad true. The alternate call then skips the fetch, this
                // condition is true, and later country changes fetch.
                if (this.IsFirstLoad && !this.IsClosestFirstLoad || this.SelectedClosestAirportCountry == null)
                {
                    this.IsFirstLoad = false;
                }

                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Each known key sets strCommandType and pushes a pop-up, passing the matching list under
        /// a key of the same name plus CommandType. Country keys use CountryListPopUp and airport
        /// keys use AirportListPopUp. An unknown key builds empty parameters and pushes nothing.
        /// The checks are independent ifs, but the key values differ, so at most one matches.
        /// </summary>
        public DelegateCommand<string> PopUpCommand => _PopUpCommand ?? (_PopUpCommand = new DelegateCommand<string>(ExecutePopUpCommand));
        private async void ExecutePopUpCommand(string obj)
        {
            var navigationParams = new NavigationParameters();

            if ("CountryList".Equals(obj))
            {
                this.strCommandType = "CountryList";
                navigationParams.Add("CountryList", Countries);
                navigationParams.Add("CommandType", this.strCommandType);
                await NavigationService.PushPopupPageAsync("CountryListPopUp", navigationParams, false);
            }

            if ("ClosestAirportCountryList".Equals(obj))
            {
                this.strCommandType = "ClosestAirportCountryList";
                navigationParams.Add("ClosestAirportCountryList", ClosestAirportCountries);
                navigationParams.Add("CommandType", this.strCommandType);
                await NavigationService.PushPopupPageAsync("CountryListPopUp", navigationParams, false);
            }

            if ("AlternateAirportCountryList".Equals(obj))
            {
                this.strCommandType = "AlternateAirportCountryList";
                navigationParams.Add("AlternateAirportCountryList", AlternateAirportCountries);
                navigationParams.Add("CommandType", this.strCommandType);
                await NavigationService.PushPopupPageAsync("CountryListPopUp", navigationParams, false);
            }

            if ("ClosestAirportList".Equals(obj))
            {
                this.strCommandType = "ClosestAirportList";
                navigationParams.Add("ClosestAirportList", ClosestAirports);
                navigationParams.Add("CommandType", this.strCommandType);
                await NavigationService.PushPopupPageAsync("AirportListPopUp", navigationParams, false);
            }

            if ("AlternateAirportList".Equals(obj))
            {
                this.strCommandType = "AlternateAirportList";
                navigationParams.Add("AlternateAirportList", AlternateAirports);
                navigationParams.Add("CommandType", this.strCommandType);
                await NavigationService.PushPopupPageAsync("AirportListPopUp", navigationParams, false);
            }
        }
        #endregion

        #region overrides
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Applies choices passed in on return to this page. For a new closest or alternate airport
        /// country, IsFirstLoad is cleared first, so the refresh that follows always fetches that
        /// country's airports, replaces the list and selects the placeholder. Airport keys are
        /// applied after the country keys.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("SelectedCountry"))
            {
                SelectedCountry = (CountryEntity)parameters["SelectedCountry"];
            }

            if (parameters.ContainsKey("SelectedClosestAirportCountry"))
            {
                this.SelectedClosestAirportCountry = (CountryEntity)parameters["SelectedClosestAirportCountry"];
                IsFirstLoad = false;
                ExecuteGetAirport("closest");
            }

            if (parameters.ContainsKey("SelectedAlternateAirportCountry"))
            {
                this.SelectedAlternateAirportCountry = (CountryEntity)parameters["SelectedAlternateAirportCountry"];
                IsFirstLoad = false;
                ExecuteGetAirport("alternate");
            }

            if (parameters.ContainsKey("SelectedClosestAirport"))
            {
                this.SelectedClosestAirport = (AirportEntity)parameters["SelectedClosestAirport"];
            }

            if (parameters.ContainsKey("SelectedAlternateAirport"))
            {
                this.SelectedAlternateAirport = (AirportEntity)parameters["SelectedAlternateAirport"];
            }

        }

        /// <summary>
        /// Async void wrapper, so OnNavigatedTo starts the refresh without awaiting it. The
        /// navigation handler returns before the airports arrive.
        /// </summary>
        private async void ExecuteGetAirport(string x)
        {
            await ExecuteGetAirportsCommand(x);
        }

        /// <summary>
        /// Runs before the page appears: copies identity values from the parameters, then loads the
        /// stored address. Because it is async void, Prism does not wait for the fetch to complete.
        /// </summary>
        public async override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            this.IsBackVisible = true;

            if (parameters.ContainsKey("UserName"))
                UserNameLocal = (string)parameters["UserName"];

            if (parameters.ContainsKey("SeafarerID"))
                UserID = (string)parameters["SeafarerID"];

            if (parameters.ContainsKey("ProfilePicture"))
                ProfileImage = (string)parameters["ProfilePicture"];

            if (parameters.ContainsKey("DisplayedName"))
                DisplayName = (string)parameters["DisplayedName"];

            if (parameters.ContainsKey("CountryCode"))
                CountryCode = (string)parameters["CountryCode"];

            // When opened from a forced contact-info update, the back button is hidden and the
            // base flag BaseIsContactAddressInfoUpdated is reset to false.
            if (parameters.ContainsKey("IsFromForceUpdateContactInfo"))
            {
                this.BaseIsContactAddressInfoUpdated = false;
                this.IsFromForceUpdateContactInfo = (bool)parameters["IsFromForceUpdateContactInfo"];
                this.IsBackVisible = false;
            }

            if (parameters.ContainsKey("DisplayID"))
                this.DisplayID = (string)parameters["DisplayID"];

            // Falls back to an empty label if the message lookup returns null.
            PostalLabel = MessageHelperService.GetMessage("ADDRESS_INFORMATION_LABEL_008") ?? "";
            PostalLabelError = "Please enter your Postal / ZipCode";

            
         
            var AlertTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var ErrorAlertTitle = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            AddressInformationEntity result = null;

            try
            {
                IsBusy = true;
                NoRecordIsVisible = false;
                // Waits 200 ms after raising IsBusy and hiding the no-record indicator, then
                // checks connectivity.
                await Task.Delay(200);

                // Without a connection there is no stored address to edit, so the page shows an
                // error and navigates straight back with the identity parameters.
                if (!_networkConnectivity.CheckConnection())
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), AlertTitle);
                    ExecuteBackNavigation();
                    return;
                }





                result = await _userProfileManager.GetSeafarerAddressInformation(UserNameLocal);



                if (result.StatusCode == 0)
                {
                    AddressInformationEntity = result;
                    // OrganizeData runs on the fetched entity before HomeCountry, the airports and
                    // the airport lists are read from it below.
                    AddressInformationEntity.OrganizeData();

                    StreetAddress = AddressInformationEntity.StreetAddress;
                    City = AddressInformationEntity.City;
                    ZipCode = AddressInformationEntity.ZipCode;
                    Municipality = AddressInformationEntity.Municipality;

                    // The same country list object backs Countries, ClosestAirportCountries and
                    // AlternateAirportCountries.
                    Countries = AddressInformationEntity.Countries;

                    SelectedCountry = AddressInformationEntity.HomeCountry;

                    ClosestAirportCountries = AddressInformationEntity.Countries;
                    // The stored closest country is looked up by id in the shared list. A missing
                    // or unmatched id gives null, which disables the closest airport picker.
                    SelectedClosestAirportCountry = AddressInformationEntity.Countries.FirstOrDefault(x => x.CountryId == AddressInformationEntity.ClosestairportCountryId);

                    if (this.SelectedClosestAirportCountry == null)
                        IsEnableClosestAirport = false;
                    else
                        IsEnableClosestAirport = true;

                    // A null airport list is replaced with an empty one, so the placeholder can
                    // always go in at index 0. With no stored airports, the list then holds only
                    // "Select Airport".
                    if (AddressInformationEntity.ClosestAirports == null)
                        AddressInformationEntity.ClosestAirports = new List<AirportEntity>();

                    AddressInformationEntity.ClosestAirports.Insert(0, new AirportEntity { AirportId = null, AirportName = "Select Airport" });

                    ClosestAirports = AddressInformationEntity.ClosestAirports;
                    // If the stored closest airport is null, the setter ignores it and the
                    // selection stays as it was, which is null on first entry.
                    SelectedClosestAirport = AddressInformationEntity.ClosestAirport;

                    AlternateAirportCountries = AddressInformationEntity.Countries;
                    SelectedAlternateAirportCountry = AddressInformationEntity.Countries.FirstOrDefault(x => x.CountryId == AddressInformationEntity.AlternateairportCountryId);

                    if (this.SelectedAlternateAirportCountry == null)
                        IsEnableAlternateAirport = false;
                    else
                        IsEnableAlternateAirport = true;

                    if (AddressInformationEntity.AlternateAirports == null)
                        AddressInformationEntity.AlternateAirports = new List<AirportEntity>();

                    AddressInformationEntity.AlternateAirports.Insert(0, new AirportEntity { AirportId = null, AirportName = "Select Airport" });
                    AlternateAirports = AddressInformationEntity.AlternateAirports;
                    // The alternate side is filled the same way as the closest side: country
                    // lookup by id, picker enabled only with a country, and placeholder inserted
                    // first.
                    SelectedAlternateAirport = AddressInformationEntity.AlternateAirport;

                    lblClosestAirport = MessageHelperService.GetMessage("ADDRESS_INFORMATION_LABEL_005")+":";
                    lblAlternateAirport = MessageHelperService.GetMessage("ADDRESS_INFORMATION_LABEL_006")+":";

                    // With no stored airport on either side, there are no loaded selections to
                    // keep, so the first-load phase ends here and the first picker refresh already
                    // fetches.
                    if (SelectedAlternateAirport == null && SelectedClosestAirport == null)
                        IsFirstLoad = false;
                }
                else if (result.StatusCode == 100)
                {
                    // Status 100 goes back without the identity parameters, unlike the generic
                    // failure branch, which uses ExecuteBackNavigation.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), AlertTitle);
                    await NavigationService.GoBackAsync();
                }
                else if (result.StatusCode == 401)
                {
                    IsBusy = false;
                    // A 401 here shows the MESSAGE_ERROR_011 text, then logs out and marks the
                    // session not authorized.
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), AlertTitle);
                    await ExecuteLogOut();
                    SetNotAuthorized();
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), AlertTitle);
                    ExecuteBackNavigation();
                }
            }
            finally
            {
                // Runs on every exit, including success and the early return: busy ends and
                // NoRecordIsVisible becomes true after being false during the load.
                IsBusy = false;
                NoRecordIsVisible = true;
            }
        }
        #endregion

        #region Utils
        /// <summary>
        /// Pass-through to IUserProfileManager.GetAirports. Callers check StatusCode, and only on 0
        /// do they use the returned Airports list.
        /// </summary>
        private async Task<AirportEntityResult> PopulateAirports(int countryId)
        {
            var result = await _userProfileManager.GetAirports(countryId);
            return result;
        }
        #endregion
    }
}
