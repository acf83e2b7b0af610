/*
 * Loads a seafarer's next-of-kin list each time the page is navigated to, turns it into display
 * rows with a combined contact-number string, and toggles empty-state, add and sort visibility
 * from the entry count. OnNavigatingTo copies identity values from the incoming parameters, checks
 * connectivity, fetches the list, and stores both the raw result (NextOfKinList) and the rows
 * (NextOfKins), along with CountOfNextOfKin and the pension-beneficiary flag. The detail, add and
 * sorting commands read that stored state and forward it as navigation parameters. The detail
 * command relies on NextOfKinList from a completed load, so a successful OnNavigatingTo must come
 * first.
 */
using MelviRix.Common.CommonServices.Finder.Country;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Helpers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserProfile;
using MelviRix.Models.NextOfKin;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Prism.Plugin.Popups;
using MelviRix.Managers;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.FileServices;
using MelviRix.Common.CommonServices;

namespace MelviRix.ViewModels.ProfileViewModels
{
    /// <summary>
    /// Implements INavigationAware so that Prism calls OnNavigatingTo, the method that loads the
    /// data, before the page appears.
    /// </summary>
    public class NextOfKinViewModel : BaseViewModel, INavigationAware
    {
        IPinStorage _pinStorage;
        ISettings _settings;
        IUserProfileManager _userProfileManager;
        INetworkConnectivity _networkConnectivity;
        IMessageHelper _messageHelper;
        IPageDialogService _pageDialogService;
        INavigationService _navigationService;
        ICountryFinder _countryFinder;
        IStringHelper _stringHelper;
        DelegateCommand _helpCommand;

        /// <summary>
        /// Keeps its own references to several services that are also passed to the base class. It
        /// records an analytics event each time an instance is constructed.
        /// </summary>
        public NextOfKinViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IPinStorage pinStorage, ISettings settings, IUserProfileManager userProfileManager, INetworkConnectivity networkConnectivity, ICountryFinder countryFinder, IConversationManager conversationManager, IAnnouncementManager announcementManager, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture, IStringHelper stringHelper)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _pinStorage = pinStorage;
            _settings = settings;
            _userProfileManager = userProfileManager;
            _networkConnectivity = networkConnectivity;
            _messageHelper = messageHelperService;
            _pageDialogService = pageDialogService;
            _navigationService = navigationService;
            _countryFinder = countryFinder;
            _stringHelper = stringHelper;
            Analytics.TrackEvent("Next of Kin List Menu Page has been accessed");
        }

        /// <summary>
        /// Gates HelpCommand through ObservesCanExecute. ExecuteHelpCommand sets it to false while
        /// the popup push is awaited, so the command stays disabled until that push completes.
        /// </summary>
        private bool _canPopup = true;
        public bool CanPopup
        {
            get => _canPopup;
            set => SetProperty(ref _canPopup, value);
        }

        public DelegateCommand HelpCommand =>
            _helpCommand ?? (_helpCommand = new DelegateCommand(ExecuteHelpCommand).ObservesCanExecute(() => CanPopup));

        /// <summary>
        /// async void, because commands cannot await it. CanPopup is restored only after
        /// PushPopupPageAsync returns.
        /// </summary>
        async void ExecuteHelpCommand()
        {
            CanPopup = false;
            var navigationParams = new NavigationParameters{                
                { "NextOfKinHelp", "NextOfKinHelp" }
            };
            await NavigationService.PushPopupPageAsync("HelpPopUp", navigationParams);
            CanPopup = true;
        }

        /// <summary>
        /// Set to true only when a successful fetch returns zero entries, and reset to false at the
        /// start of every load.
        /// </summary>
        bool _NoRecordIsVisible;
        public bool NoRecordIsVisible{
            get { return _NoRecordIsVisible; }
            set { SetProperty(ref _NoRecordIsVisible, value); }
        }

        bool _messageVisibility;
        public bool MessageVisibility{
            get { return _messageVisibility; }
            set { SetProperty(ref _messageVisibility, value); }
        }

        string _DisplayID;
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        /// <summary>
        /// Rewritten for every row in the OnNavigatingTo loop, so after a load it holds the value
        /// chosen for the last row. Its initial value is the same character the loop assigns to
        /// rows that have a number.
        /// </summary>
        string _TelephoneIcon = "\uF2B3";
        public string TelephoneIcon{
            get { return _TelephoneIcon; }
            set { SetProperty(ref _TelephoneIcon, value); }
        }

        string _addNextOfKinLabel = "Add Next of Kin";
        public string AddNextOfKinLabel
        {
            get { return _addNextOfKinLabel; }
            set { SetProperty(ref _addNextOfKinLabel, value); }
        }

        /// <summary>
        /// Both values are recomputed on every load and forwarded to the detail, add and sorting
        /// pages.
        /// </summary>
        bool isThereAPensionBeneficiary;
        int CountOfNextOfKin;
        /// <summary>
        /// Filled from the UserName parameter through userNameLocal, only after the connectivity
        /// check passes. It is also the key used to fetch the list.
        /// </summary>
        string _UserName;
        public string userName{
            get { return _UserName; }
            set { SetProperty(ref _UserName, value); }
        }

        /// <summary>
        /// Display rows in ascending Order. The collection is replaced as a whole at the end of a
        /// successful load, and the add and sorting pages receive it under the key
        /// NextOfKinSorting.
        /// </summary>
        ObservableCollection<NextOfKinModel> _NextOfKins;
        public ObservableCollection<NextOfKinModel> NextOfKins
        {
            get { return _NextOfKins; }
            set { SetProperty(ref _NextOfKins, value); }
        }

        /// <summary>
        /// Raw fetch result, including the SexOptions, FamilyRelationships and CountryOptions lists
        /// that the detail command uses for name lookups.
        /// </summary>
        NextOfKinRootEntity _NextOfKinList;
        public NextOfKinRootEntity NextOfKinList
        {
            get { return _NextOfKinList; }
            set { SetProperty(ref _NextOfKinList, value); }
        }

        string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
        }

        string _UserID;
        public string UserID
        {
            get { return _UserID; }
            set { SetProperty(ref _UserID, value); }
        }

        string _profileImage;
        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }

        string _countryCode;
        public string CountryCode
        {
            get { return _countryCode; }
            set { SetProperty(ref _countryCode, value); }
        }           

        /// <summary>
        /// Only ever set to true, and only when the fetch returns zero entries.
        /// </summary>
        bool _addNextOfKinIsVisible;
        public bool AddNextOfKinIsVisible
        {
            get { return _addNextOfKinIsVisible; }
            set { SetProperty(ref _addNextOfKinIsVisible, value); }
        }

        /// <summary>
        /// Starts as true, but OnNavigatingTo hides it before loading and shows it again only when
        /// there are at least two entries.
        /// </summary>
        bool _IsSortButtonVisible = true;
        public bool IsSortButtonVisible
        {
            get { return _IsSortButtonVisible; }
            set { SetProperty(ref _IsSortButtonVisible, value); }
        }

        /// <summary>
        /// Starts as true, but OnNavigatingTo hides it before loading and shows it again only when
        /// there is at least one entry.
        /// </summary>
        bool _IsAddButtonVisible = true;
        public bool IsAddButtonVisible
        {
            get { return _IsAddButtonVisible; }
            set { SetProperty(ref _IsAddButtonVisible, value); }
        }

        bool _NextOfKinsIsVisible;
        public bool NextOfKinsIsVisible
        {
            get { return _NextOfKinsIsVisible; }
            set { SetProperty(ref _NextOfKinsIsVisible, value); }
        }

        /// <summary>
        /// Switched to White when an entry is opened from the list.
        /// </summary>
        string _TextColor = "Black";
        public string TextColor
        {
            get { return _TextColor; }
            set { SetProperty(ref _TextColor, value); }
        }

        /// <summary>
        /// True when the row has at least one number and false when both numbers are blank. The
        /// loop copies it into each row model.
        /// </summary>
        bool _ContactPhoneInfoIsInvisible;
        public bool ContactPhoneInfoIsInvisible
        {
            get { return _ContactPhoneInfoIsInvisible; }
            set { SetProperty(ref _ContactPhoneInfoIsInvisible, value); }
        }

        string _relationship;
        public string Relationship
        {
            get { return _relationship; }
            set { SetProperty(ref _relationship, value); }
        }

        DelegateCommand<NextOfKinModel> _NavigateToNextOfKinDetailedViewCommand;
        public DelegateCommand<NextOfKinModel> NavigateToNextOfKinDetailedViewCommand =>
            _NavigateToNextOfKinDetailedViewCommand ?? (_NavigateToNextOfKinDetailedViewCommand = new DelegateCommand<NextOfKinModel>(ExecuteNavigateToNextOfKinDetailedViewCommand));

        /// <summary>
        /// Finds the raw entity behind the tapped row, resolves the relationship and country names
        /// from the option lists, and opens the detail page. Each lookup uses FirstOrDefault, so an
        /// ID with no match produces null rather than an error.
        /// </summary>
        async void ExecuteNavigateToNextOfKinDetailedViewCommand(NextOfKinModel nextOfKinItem)
        {            
            IsBusy = true;
            TextColor = "White";
          
            // Rows are matched to entities by NextOfKinID, not by ID.
            var noKItem = NextOfKinList.NextOfKins.Where(nok => nok.NextOfKinID == nextOfKinItem.NextOfKinID).FirstOrDefault();

            // Sex is rewritten in place on the entity held in NextOfKinList, from its code to the
            // matching SexName, unless it already holds a SexName. It becomes null when no option
            // matches. The detail page receives this same object.
            if (!NextOfKinList.SexOptions.Any(s => s.SexName == noKItem.Sex))
                noKItem.Sex = NextOfKinList.SexOptions.Where(s => s.Sex == noKItem.Sex).Select(sn => sn.SexName).FirstOrDefault();

            // Uses the row's FamilyRelationshipID. The loop in OnNavigatingTo copied it from the
            // entity.
            var FamilyRelationship = NextOfKinList.FamilyRelationships.Where(fr => fr.FamilyRelationshipID == nextOfKinItem.FamilyRelationshipID).Select(fr => fr.FamilyRelationship).FirstOrDefault();

            // The row's CountryID was copied from the entity's CountryId, so this resolves the
            // entity's own country and not a phone dial code.
            var Country = NextOfKinList.CountryOptions.Where(c => c.CountryId == nextOfKinItem.CountryID).Select(c => c.CountryName).FirstOrDefault();

            // The detail page receives the entity object itself together with the same identity
            // values. Unlike the add and sorting pages, it gets CountryCode and does not get the
            // row collection.
            var navigationParams = new NavigationParameters() 
            {
                { "CountOfNextOfKin", CountOfNextOfKin},
                { "PensionBeneficiary",  isThereAPensionBeneficiary },
                { "NextOfKinDetail", noKItem },
                { "NextOfKinFamilyRelationship", FamilyRelationship},
                { "NextOfKinCountry", Country},
                { "UserName", userName },
                { "DisplayedName", DisplayName},
                { "SeafarerID", UserID},
                { "ProfilePicture", ProfileImage },
                { "CountryCode", CountryCode },
                { "DisplayID", DisplayID}
            };

            // IsBusy stays true until the navigation call completes.
            await NavigationService.NavigateAsync("NextOfKinDetailedView", navigationParams);
            IsBusy = false;
        }

        /// <summary>
        /// Fetched from the message helper on every read rather than cached.
        /// </summary>
        public string TemplateTitle
        {
            get { return MessageHelperService.GetMessage("NEXTOFKIN_TITLE_001"); }
        }

        public string TemplateBackButton
        {
            get { return "\uF111"; }
        }

        DelegateCommand _backCommand;
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        DelegateCommand _navigateToSortingCommand;
        public DelegateCommand NavigateToSortingCommand =>
            _navigateToSortingCommand ?? (_navigateToSortingCommand = new DelegateCommand(SortingCommand));

        DelegateCommand _navigateToAddCommand;
        public DelegateCommand NavigateToAddCommand =>
            _navigateToAddCommand ?? (_navigateToAddCommand = new DelegateCommand(AddCommand));

        /// <summary>
        /// The navigation is not awaited, so the method returns before the page opens. It sends the
        /// same parameter set as SortingCommand, without CountryCode.
        /// </summary>
        void AddCommand()
        {
            var navigationParams = new NavigationParameters 
            {
                { "CountOfNextOfKin", CountOfNextOfKin},
                { "NextOfKinSorting", NextOfKins},
                { "PensionBeneficiary",  isThereAPensionBeneficiary },
                { "UserName", userName },
                { "DisplayedName", DisplayName},
                { "SeafarerID", UserID},
                { "ProfilePicture", ProfileImage },
                { "DisplayID", DisplayID}
            };

            NavigationService.NavigateAsync("NextOfKinAdding", navigationParams);
        }

        /// <summary>
        /// Sends the current rows so the sorting page can reorder them. Like AddCommand, it does
        /// not await the navigation.
        /// </summary>
        void SortingCommand()
        {
            var navigationParams = new NavigationParameters
            {
                { "CountOfNextOfKin", CountOfNextOfKin},
                { "NextOfKinSorting", NextOfKins},
                { "PensionBeneficiary",  isThereAPensionBeneficiary },
                { "UserName", userName },
                { "DisplayedName", DisplayName},
                { "SeafarerID", UserID},
                { "ProfilePicture", ProfileImage },
                { "DisplayID", DisplayID}
            };

            NavigationService.NavigateAsync("NextOfKinSorting", navigationParams);
        }

        async void ExecuteBackCommand()
        {
            await NavigationService.GoBackAsync();
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Only forwards to the base class. All loading happens in OnNavigatingTo.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// userNameLocal keeps its value between visits, so a navigation without a UserName
        /// parameter reuses the previous user. contactNumberInfo is per-row scratch space for the
        /// loop.
        /// </summary>
        string userNameLocal = string.Empty;
        string contactNumberInfo = "";
        /// <summary>
        /// Resets the page state, copies optional parameters, checks connectivity, fetches the
        /// list, and handles status 100 and 401 separately before building the rows. The finally
        /// block clears IsBusy on every exit, including the early return when offline.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            HelpVisibility = true;

            try
            {
                // okMessage is the button text for every alert shown by this method.
                string okMessage = _messageHelper.GetMessage("MESSAGE_INFO_001");
                string cancelMessage = _messageHelper.GetMessage("MESSAGE_INFO_002");
                // Reset before any await so that flags and counts from a previous visit are not
                // shown while the new fetch runs. The add and sort buttons stay hidden until the
                // count is known.
                NoRecordIsVisible = false;
                isThereAPensionBeneficiary = false;
                CountOfNextOfKin = 0;
                IsAddButtonVisible = false;
                IsSortButtonVisible = false;
                NextOfKinsIsVisible = true;
                IsBusy = true;

                // Each parameter is optional. A missing key leaves the property with the value
                // from an earlier visit.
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

                if (parameters.ContainsKey("UserName"))
                {
                    userNameLocal = (string)parameters["UserName"];
                }

                if (parameters.ContainsKey("DisplayID"))
                {
                    DisplayID = (string)parameters["DisplayID"];
                }

                // When offline, the method alerts, navigates back and returns without fetching.
                // The finally block still clears IsBusy.
                if (!_networkConnectivity.CheckConnection())
                {
                    IsBusy = false;
                    await _pageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_010"), okMessage);
                    await _navigationService.GoBackAsync();
                    return;
                }

                userName = userNameLocal;
                var _NextOfKins = new ObservableCollection<NextOfKinModel>();
                var nextOfKinsResult = await _userProfileManager.GetSeafarerNextOfKins(userName, false);
                // Status 100 is reported as a network timeout. The method alerts and goes back,
                // builds no rows, and leaves NextOfKins unchanged.
                if (nextOfKinsResult.StatusCode == 100)
                {
                    Analytics.TrackEvent("Next Of Kin List Page: Network Timeout.");
                    await _pageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_011"), okMessage);
                    await _navigationService.GoBackAsync();
                    IsBusy = false;
                }
                else if (nextOfKinsResult.StatusCode == 401)
                {
                    // IsBusy is cleared before the alert. The logout is awaited before
                    // SetNotAuthorized runs, and no rows are built.
                    Analytics.TrackEvent("Next Of Kin List Page: Token Unauthorized.");
                    IsBusy = false;
                    await _pageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_014"), okMessage);

                    await ExecuteLogOut();

                    SetNotAuthorized();
                }
                else
                {
                    // Retrieve only the pension beneficiary
                    var isPensionBeniciaryExist = nextOfKinsResult.NextOfKins.Where(x => x.isPensionBenificiary).FirstOrDefault();
                    // Any other status is treated as success, and NextOfKins on the result is
                    // enumerated directly.
                    CountOfNextOfKin = nextOfKinsResult.NextOfKins.Count();
                    NextOfKinList = nextOfKinsResult;

                    // True when at least one entry has isPensionBenificiary set. The detail, add
                    // and sorting pages receive it as PensionBeneficiary.
                    if (isPensionBeniciaryExist != null)
                    {
                        isThereAPensionBeneficiary = true;
                    }
                    else
                    {
                        isThereAPensionBeneficiary = false;
                    }

                    // Example: 0 entries show the empty state and hide the list, 1 entry shows
                    // only the add button, and 3 entries show both the add and sort buttons.
                    if (CountOfNextOfKin.Equals(0))
                    {
                        AddNextOfKinIsVisible = true;
                        NoRecordIsVisible = true;
                        NextOfKinsIsVisible = false;
                    }

                    if (CountOfNextOfKin > 0)
                    {
                        IsAddButtonVisible = true;
                    }

                    if (CountOfNextOfKin > 1)
                    {
                        IsSortButtonVisible = true;
                    }

                    // Rows are built in ascending Order from a snapshot list of the entities.
                    foreach (var nextOfKin in nextOfKinsResult.NextOfKins.OrderBy(o => o.Order).ToList())
                    {
                        var FamilyRelationship = nextOfKinsResult.FamilyRelationships.Where(fr => fr.FamilyRelationshipID == nextOfKin.FamilyRelationshipID).Select(fr => fr.FamilyRelationship).FirstOrDefault();
                        var FullName = nextOfKin.FirstName + " " + nextOfKin.LastName;

                        // Each number has its own country field: PhoneNumber uses
                        // UserPhoneNumberCountryId and TelephoneNumber uses
                        // UserTelephoneNumberCountryId.
                        var PhoneCountryCode = _countryFinder.FindDialCodeFromListCountry(nextOfKinsResult.CountryOptions, nextOfKin.UserPhoneNumberCountryId);
                        var TelephoneCountryCode = _countryFinder.FindDialCodeFromListCountry(nextOfKinsResult.CountryOptions, nextOfKin.UserTelephoneNumberCountryId);
                        // A number counts as missing when it is null or whitespace after
                        // RemoveSpecialCharacters.
                        bool contactNumberIsNotExist = string.IsNullOrWhiteSpace(_stringHelper.RemoveSpecialCharacters(nextOfKin.TelephoneNumber));
                        bool altContactNumberIsNotExist = string.IsNullOrWhiteSpace(_stringHelper.RemoveSpecialCharacters(nextOfKin.PhoneNumber));

                        // There are four cases: no number, TelephoneNumber only, PhoneNumber only,
                        // or both. Example: if the finder returns 44 for TelephoneNumber 123 and 1
                        // for PhoneNumber 456, and cleaning leaves both unchanged, the string is
                        // +44123 / +1456.
                        if (contactNumberIsNotExist && altContactNumberIsNotExist)
                        {
                            ContactPhoneInfoIsInvisible = false;
                            TelephoneIcon = string.Empty;
                            contactNumberInfo = string.Empty;
                        }
                        else if (altContactNumberIsNotExist)
                        {
                            ContactPhoneInfoIsInvisible = true;
                            TelephoneIcon = "\uF2B3";
                            contactNumberInfo = "+" + TelephoneCountryCode + _stringHelper.RemoveSpecialCharacters(nextOfKin.TelephoneNumber);
                        }
                        else if (contactNumberIsNotExist)
                        {
                            ContactPhoneInfoIsInvisible = true;
                            TelephoneIcon = "\uF2B3";
                            contactNumberInfo = "+" + PhoneCountryCode + _stringHelper.RemoveSpecialCharacters(nextOfKin.PhoneNumber);
                        }
                        else
                        {
                            ContactPhoneInfoIsInvisible = true;
                            TelephoneIcon = "\uF2B3";
                            contactNumberInfo = "+" + TelephoneCountryCode + _stringHelper.RemoveSpecialCharacters(nextOfKin.TelephoneNumber) + " / +" + PhoneCountryCode + _stringHelper.RemoveSpecialCharacters(nextOfKin.PhoneNumber);
                        }

                        // TelephoneNumber holds the combined display string, while PhoneNumber
                        // keeps the raw entity value. IconTelephone and
                        // ContactPhoneInfoIsInvisible take the values just set for this row.
                        _NextOfKins.Add(new NextOfKinModel()
                        {
                            ID = nextOfKin.ID,
                            IconName = "\uF364",
                            Name = FullName,
                            IconTelephone = TelephoneIcon,
                            TelephoneNumber = contactNumberInfo,
                            IconPhone = "\uF293",
                            PhoneNumber = nextOfKin.PhoneNumber,
                            FamilyRelationshipID = nextOfKin.FamilyRelationshipID,
                            CountryID = nextOfKin.CountryId,
                            ContactPhoneInfoIsInvisible = ContactPhoneInfoIsInvisible,
                            Order = nextOfKin.Order,
                            NextOfKinID = nextOfKin.NextOfKinID,
                            FamilyRelationshipDisplay = FamilyRelationship
                        });
                    }

                    // Assigned once after the loop, so the bound list changes in a single step.
                    NextOfKins = _NextOfKins;
                }
            }
            finally
            {
                // Runs on every exit from the try block, so the busy indicator never stays on
                // after this method ends.
                IsBusy = false;
            }
        }
    }
}
