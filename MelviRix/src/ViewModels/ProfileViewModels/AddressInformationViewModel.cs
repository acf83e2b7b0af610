/*
 * Shows a seafarer's address information page. On navigation it copies identity values from the
 * incoming parameters, fetches the address record through the user profile manager by user name,
 * and builds the closest and alternate airport lines for display. Commands open a help popup,
 * return to the previous page, or open the edit page with the loaded entity and the identity
 * values. During the load IsBusy is set and StackIsVisible is cleared, and a finally block
 * restores both on every exit. A non-zero status code shows an alert and then either goes back or,
 * for 401, logs out.
 */
using MelviRix.Common.Constants;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.Settings;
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
using MelviRix.Common.PageTimeoutService;
using System;
using MelviRix.Common.FileServices;
using Microsoft.AppCenter.Analytics;

namespace MelviRix.ViewModels.ProfileViewModels
{
    /// <summary>
    /// Navigation, dialogs, messages and busy state come from BaseViewModel, which receives most of
    /// the constructor's dependencies.
    /// </summary>
    public class AddressInformationViewModel : BaseViewModel
    {
        #region -- Private Variables --
        ISettings _settings;
        IUserProfileManager _userProfileManager;
        IPinStorage _pinStorage;
        /// <summary>
        /// Key for the address lookup, also passed on to the edit page. It is replaced only when
        /// the incoming parameters carry UserName, so a later navigation without that key reuses
        /// the earlier value.
        /// </summary>
        private string UserNameLocal = string.Empty;
        /// <summary>
        /// Starts true so the help command is enabled. It is cleared only while the help popup is
        /// being pushed.
        /// </summary>
        private bool _canPopup = true;
        INetworkConnectivity _networkConnectivity;
        #endregion

        #region -- Constructor --
        /// <summary>
        /// Keeps the services this page uses directly and hands the rest to the base class. Each
        /// construction records an App Center analytics event for the page access.
        /// </summary>
        public AddressInformationViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, ISettings settings, IUserProfileManager userProfileManager, IPinStorage pinStorage, INetworkConnectivity networkConnectivity, IConversationManager conversationManager, IAnnouncementManager announcementManager, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _settings = settings;
            _userProfileManager = userProfileManager;
            _pinStorage = pinStorage;
            _networkConnectivity = networkConnectivity;
            Analytics.TrackEvent("Address Information Page has been accessed");
        }
        #endregion

        #region -- Public Property Definition --
        private string _DisplayID;
        public string DisplayID
        {
            get => _DisplayID; set => SetProperty(ref _DisplayID, value);
        }
        private string _lblClosestAirport;
        public string lblClosestAirport
        {
            get => _lblClosestAirport; set => SetProperty(ref _lblClosestAirport, value);
        }
        private string _lblAlternateAirport;
        public string lblAlternateAirport
        {
            get => _lblAlternateAirport; set => SetProperty(ref _lblAlternateAirport, value);
        }
        private string _ClosestAirport;
        public string ClosestAirport
        {
            get => _ClosestAirport; set => SetProperty(ref _ClosestAirport, value);
        }

        private string _AlternateAirport;
        public string AlternateAirport
        {
            get => _AlternateAirport; set => SetProperty(ref _AlternateAirport, value);
        }

        private string _PostalLabel;
        public string PostalLabel
        {
            get => _PostalLabel; set => SetProperty(ref _PostalLabel, value);
        }

        private string _displayName;
        public string DisplayName
        {
            get => _displayName; set => SetProperty(ref _displayName, value);
        }

        private string _userID;

        public string UserID
        {
            get => _userID; set => SetProperty(ref _userID, value);
        }

        private string _seafarerNo;

        public string SeafarerNo
        {
            get => _seafarerNo; set => SetProperty(ref _seafarerNo, value);
        }

        private string _profileImage;

        public string ProfileImage
        {
            get => _profileImage; set => SetProperty(ref _profileImage, value);
        }

        private string _countryCode;

        public string CountryCode
        {
            get => _countryCode; set => SetProperty(ref _countryCode, value);
        }

        /// <summary>
        /// False while OnNavigatingTo loads and set true again when loading ends.
        /// </summary>
        private bool _stackIsVisible;

        public bool StackIsVisible
        {
            get { return _stackIsVisible; }
            set { SetProperty(ref _stackIsVisible, value); }
        }

        /// <summary>
        /// Holds the record from the last load that returned StatusCode 0, and is passed to the
        /// edit page as it is.
        /// </summary>
        private AddressInformationEntity _addressInformationEntity;

        public AddressInformationEntity AddressInformationEntity
        {
            get { return _addressInformationEntity; }
            set { SetProperty(ref _addressInformationEntity, value); }
        }

        /// <summary>
        /// Resolved through the message helper on every read rather than cached.
        /// </summary>
        public string TemplateTitle
        {
            get { return MessageHelperService.GetMessage("TEMPLATE_TITLE_001"); }
        }
        /// <summary>
        /// A fixed glyph string for the back button, not looked up through the message helper.
        /// </summary>
        public string TemplateBackButton
        {
            get { return "\uF111"; }
        }

        private string _FirstName;
        public string FirstName
        {
            get => _FirstName; set => SetProperty(ref _FirstName, value);
        }
        private string _LastName;
        public string LastName
        {
            get => _LastName; set => SetProperty(ref _LastName, value);
        }

        public bool CanPopup
        {
            get => _canPopup; set => SetProperty(ref _canPopup, value);
        }
        private DelegateCommand _helpCommand;
        /// <summary>
        /// ObservesCanExecute ties the command's enablement to CanPopup, so changing CanPopup
        /// raises CanExecuteChanged and the button disables while a popup is open.
        /// </summary>
        public DelegateCommand HelpCommand =>
    _helpCommand ?? (_helpCommand = new DelegateCommand(ExecuteHelpCommand).ObservesCanExecute(() => CanPopup));

        async void ExecuteHelpCommand()
        {
            // Clearing this first keeps repeated taps from pushing a second help popup before the
            // first push completes.
            CanPopup = false;
            NavigationParameters parametres = new NavigationParameters();
            // The popup receives this single key as its parameter.
            parametres.Add("PersonalDetailsHelp", "PersonalDetailsHelp");
            await NavigationService.PushPopupPageAsync("HelpPopUp", parametres);
            CanPopup = true;
        }
        private DelegateCommand _backCommand;
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Returns to the previous page. The load path also calls this whenever the page cannot
        /// show data.
        /// </summary>
        async void ExecuteBackCommand()
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("DisplayID", DisplayID);
            parameters.Add("LastName", LastName);
            parameters.Add("FirstName", FirstName);

            await NavigationService.GoBackAsync();
        }

        private DelegateCommand _navigateToEditCommand;
        public DelegateCommand NavigateToEditCommand =>
            _navigateToEditCommand ?? (_navigateToEditCommand = new DelegateCommand(ExecuteNavigateToEditCommand));

        /// <summary>
        /// Hands the loaded entity, the lookup user name and the identity values to the edit page,
        /// with IsBusy set around the navigation.
        /// </summary>
        async void ExecuteNavigateToEditCommand()
        {
            IsBusy = true;

            NavigationParameters parameters = new NavigationParameters();

            parameters.Add("SeafarerID", UserID);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("AddressInformation", AddressInformationEntity);
            parameters.Add("UserName", UserNameLocal);
            parameters.Add("DisplayID", DisplayID);
            parameters.Add("LastName", LastName);
            parameters.Add("FirstName", FirstName);
            await NavigationService.NavigateAsync("EditAddressInformation", parameters);

            IsBusy = false;
        }
        #endregion
        #region -- Overrides --

        /// <summary>
        /// Adds nothing beyond the base handling. Loading happens in OnNavigatingTo instead.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Builds the closest airport display text from the country name and the airport name,
        /// depending on which of them are present.
        /// </summary>
        private void SetClosestAirport(AddressInformationEntity result)
        {
            // A blank airport name (null, empty or whitespace) falls back to the country name
            // alone, or to an empty string when the country is also missing.
            if (string.IsNullOrWhiteSpace(result.ClosestAirport?.AirportName) || string.IsNullOrEmpty(result.ClosestAirport?.AirportName))
            {
                ClosestAirport = result.ClosestAirportCountry?.CountryName ?? "";
            }
            else if (string.IsNullOrWhiteSpace(result.ClosestAirportCountry?.CountryName) || string.IsNullOrEmpty(result.ClosestAirportCountry?.CountryName))
            {
                // Reached when the airport name is present but the country name is blank, so only
                // the airport is shown.
                ClosestAirport = result.ClosestAirport?.AirportName ?? "";
            }
            else
            {
                // Both are present here, so for example CountryName "Norway" and AirportName
                // "Oslo" give "Norway - Oslo".
                ClosestAirport = result.ClosestAirportCountry?.CountryName + " - " + result.ClosestAirport?.AirportName;
            }
        }

        /// <summary>
        /// Applies the same three cases as SetClosestAirport to the alternate airport and its
        /// country.
        /// </summary>
        private void SetAlternativeAirport(AddressInformationEntity result)
        {
            if (string.IsNullOrWhiteSpace(result.AlternateAirport?.AirportName) || string.IsNullOrEmpty(result.AlternateAirport?.AirportName))
            {
                AlternateAirport = result.AlternateAirportCountry?.CountryName ?? "";
            }
            else if (string.IsNullOrWhiteSpace(result.AlternateAirportCountry?.CountryName) || string.IsNullOrEmpty(result.AlternateAirportCountry?.CountryName))
            {
                AlternateAirport = result.AlternateAirport?.AirportName ?? "";
            }
            else
            {
                AlternateAirport = result.AlternateAirportCountry?.CountryName + " - " + result.AlternateAirport?.AirportName;
            }
        }

        public async override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            HelpVisibility = true;
            // Reads the navigation mode from Prism's parameter entry. It decides whether an
            // offline visit aborts.
            NavigationMode modeObject = (NavigationMode)parameters["__NavigationMode"];
            // Each identity value is overwritten only when its key is present, so values from an
            // earlier visit survive a navigation that omits them.
            if (parameters.ContainsKey("UserName"))
            {
                UserNameLocal = (string)parameters["UserName"];
            }
            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (string)parameters["SeafarerID"];
            }
            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
            }
            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (string)parameters["DisplayedName"];
            }
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }
            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }
            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
            }
            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
            }

            // The postal label falls back to an empty string when the message lookup returns null.
            PostalLabel = MessageHelperService.GetMessage("ADDRESS_INFORMATION_LABEL_008") ?? ""; 
            var warning = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var exceptionMessage = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            try
            {
                IsBusy = true;
                // Content stays hidden during the load, and the finally block shows it again.
                StackIsVisible = false;
                // Only a first visit (mode New) aborts when offline, by showing an alert and going
                // back. In other modes an offline visit skips the fetch and keeps what was shown
                // before.
                if (modeObject == NavigationMode.New && !_networkConnectivity.CheckConnection())
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), warning);
                    //Go back
                    ExecuteBackCommand();
                    // The return still runs the finally block, which clears IsBusy and shows the
                    // stack.
                    return;
                }

                // The connection is checked again, so a page reached in a mode other than New
                // reloads its data only when online.
                if (_networkConnectivity.CheckConnection())
                {
                    var result = await _userProfileManager.GetSeafarerAddressInformation(UserNameLocal);

                    // StatusCode 0 is the success path: the entity is stored, OrganizeData is
                    // called on it, and then the airport text is built from the same result
                    // object.
                    if (result.StatusCode == 0)
                    {

                        AddressInformationEntity = result;
                        AddressInformationEntity.OrganizeData();

                        // The airport labels are set only on success, so they stay unset until a
                        // load succeeds.
                        lblClosestAirport = MessageHelperService.GetMessage("ADDRESS_INFORMATION_LABEL_005") ?? "";
                        lblAlternateAirport = MessageHelperService.GetMessage("ADDRESS_INFORMATION_LABEL_006") ?? "";

                        SetClosestAirport(result);
                        SetAlternativeAirport(result);

                    }
                    else if (result.StatusCode == 100)
                    {
                        //No Data
                        IsBusy = false;
                        // Status 100 is handled as no data: an alert is shown and the page goes
                        // back.
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), warning);
                        //Go back
                        ExecuteBackCommand();
                    }
                    else if (result.StatusCode == 401)
                    {
                        // IsBusy is cleared before the alert is awaited, so the busy state is off
                        // while the dialog is open.
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), warning);
                        // For status 401, after the alert the page runs the base logout and then
                        // SetNotAuthorized, without calling ExecuteBackCommand.
                        await ExecuteLogOut();
                        SetNotAuthorized();
                    }
                    else
                    {
                        IsBusy = false;
                        // Any other status shows the same MESSAGE_ERROR_010 alert as the offline
                        // case and then goes back.
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), warning);
                        //Go back
                        ExecuteBackCommand();
                    }

                }

            }
            finally
            {
                // Runs on every exit from the try block, including the early return, so the
                // content stack is shown again and the busy state ends.
                IsBusy = false;
                StackIsVisible = true;
            }

        }



        #endregion
    }
}
