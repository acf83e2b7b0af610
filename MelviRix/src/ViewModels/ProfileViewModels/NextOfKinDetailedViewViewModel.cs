/*
 * A Prism view model that shows one next-of-kin record in detail and offers copy, edit, delete and
 * back actions on it. When the page is navigated to, it reads context values from the navigation
 * parameters and checks connectivity. It then fetches full details using the id of the
 * NextOfKinEntity passed under "NextOfKinDetail" and copies them into bindable string properties.
 * Edit and Delete both read NextOfKinInfo, so they depend on OnNavigatedTo having received that
 * entity first. Back and Delete return the same five context keys so the previous page can rebuild
 * its state.
 */
using System;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.CommonServices;
using MelviRix.Common.CommonServices.Finder.Country;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Entities.SeafarerProfile.NextOfKin;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.CommonService;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserProfile;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels.ProfileViewModels
{
    /// <summary>
    /// Members such as NavigationService, PageDialogService, MessageHelperService, IsBusy,
    /// ExecuteLogOut and SetNotAuthorized are not declared here and come from BaseViewModel.
    /// </summary>
    public class NextOfKinDetailedViewViewModel : BaseViewModel, INavigationAware
    {
        #region -- Public properties --

        /// <summary>
        /// Filled from the details' Phone field, while PhoneNumber below is filled from Mobile, so
        /// the two names swap meaning compared with the response.
        /// </summary>
        public string TelephoneNumber
        {
            get { return _TelephoneNumber; }
            set { SetProperty(ref _TelephoneNumber, value); }
        }

        public string FirstName
        {
            get { return _FirstName; }
            set { SetProperty(ref _FirstName, value); }
        }

        public string MiddleName
        {
            get { return _MiddleName; }
            set { SetProperty(ref _MiddleName, value); }
        }

        public string LastName
        {
            get { return _LastName; }
            set { SetProperty(ref _LastName, value); }
        }

        public string Sex
        {
            get { return _Sex; }
            set { SetProperty(ref _Sex, value); }
        }

        public string PhoneNumber
        {
            get { return _PhoneNumber; }
            set { SetProperty(ref _PhoneNumber, value); }
        }

        public string Email
        {
            get { return _Email; }
            set { SetProperty(ref _Email, value); }
        }

        public string StreetAddress
        {
            get { return _StreetAddress; }
            set { SetProperty(ref _StreetAddress, value); }
        }

        public string City
        {
            get { return _City; }
            set { SetProperty(ref _City, value); }
        }

        public string PostalOffice
        {
            get { return _PostalOffice; }
            set { SetProperty(ref _PostalOffice, value); }
        }

        public string ZipCode
        {
            get { return _ZipCode; }
            set { SetProperty(ref _ZipCode, value); }
        }

        /// <summary>
        /// Not used for display logic here; it is received on arrival and forwarded unchanged by
        /// Back, Delete and Edit.
        /// </summary>
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        /// <summary>
        /// The entity handed in by the previous page. Only its NextOfKinID is used for the fetch,
        /// and Edit builds its form from this object rather than from the freshly fetched details.
        /// </summary>
        public NextOfKinEntity NextOfKinInfo
        {
            get { return _NextOfKinInfo; }
            set { SetProperty(ref _NextOfKinInfo, value); }
        }
        /// <summary>
        /// Assigned the details' BirthDate string as received; no date formatting happens in this
        /// class.
        /// </summary>
        public string formattedBirthDate
        {
            get { return _formattedBirthDate; }
            set { SetProperty(ref _formattedBirthDate, value); }
        }

        public string CalendarIcon
        {
            get { return _CalendarIcon; }
            set { SetProperty(ref _CalendarIcon, value); }
        }
        /// <summary>
        /// Can be set from two sources: the toggle setters write "YES"/"NO", and OnNavigatedTo
        /// writes the server's HasHealthInsurance string directly.
        /// </summary>
        public string HealthInsuranceLabel
        {
            get { return _healthInsuranceLabel; }
            set { SetProperty(ref _healthInsuranceLabel, value); }
        }

        public string PensionBeneficiaryLabel
        {
            get { return _pensionBeneficiaryLabel; }
            set { SetProperty(ref _pensionBeneficiaryLabel, value); }
        }
        /// <summary>
        /// The setter stores the value first, so reading HealthInsuranceIsToggled afterwards sees
        /// the new value and both label properties follow it. OnNavigatedTo never sets the toggle,
        /// so lblHealthInsurance stays null until a bound control changes it.
        /// </summary>
        public bool HealthInsuranceIsToggled
        {
            get => _HealthInsuranceIsToggled;
            set
            {
                SetProperty(ref _HealthInsuranceIsToggled, value);

                if (HealthInsuranceIsToggled)
                {
                    lblHealthInsurance = "YES";
                    HealthInsuranceLabel = "YES";
                }
                else
                {
                    lblHealthInsurance = "NO";
                    HealthInsuranceLabel = "NO";
                }
            }
        }
        public string lblHealthInsurance
        {
            get { return _lblHealthInsurance; }
            set { SetProperty(ref _lblHealthInsurance, value); }
        }
        /// <summary>
        /// Mirrors the health insurance toggle. Setting true writes "YES" to both
        /// lblPensionBenificiary and PensionBeneficiaryLabel, and setting false writes "NO".
        /// </summary>
        public bool PensionBenificiaryIsToggled
        {
            get => _PensionBenificiaryIsToggle;
            set
            {
                SetProperty(ref _PensionBenificiaryIsToggle, value);

                if (PensionBenificiaryIsToggled)
                {
                    lblPensionBenificiary = "YES";
                    PensionBeneficiaryLabel = "YES";
                }
                else
                {
                    lblPensionBenificiary = "NO";
                    PensionBeneficiaryLabel = "NO";
                }
            }
        }
        public string lblPensionBenificiary
        {
            get { return _lblPensionBenificiary; }
            set { SetProperty(ref _lblPensionBenificiary, value); }
        }

        public string FamilyRelationship
        {
            get { return _FamilyRelationship; }
            set { SetProperty(ref _FamilyRelationship, value); }
        }

        public string CountryName
        {
            get { return _CountryName; }
            set { SetProperty(ref _CountryName, value); }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
        }

        public string CountryCode
        {
            get { return _countryCode; }
            set { SetProperty(ref _countryCode, value); }
        }

        public string UserID
        {
            get { return _UserID; }
            set { SetProperty(ref _UserID, value); }
        }

        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }

        public bool NextOfKinDetailsIsVisible
        {
            get { return _NextOfKinDetailsIsVisible; }
            set { SetProperty(ref _NextOfKinDetailsIsVisible, value); }
        }

        public bool IsMaidenNameIsVisible
        {
            get { return _IsMaidenNameIsVisible; }
            set { SetProperty(ref _IsMaidenNameIsVisible, value); }
        }

        public string TemplateTitle => "NEXT OF KIN";

        public string TemplateBackButton => "\uF111";


        /// <summary>
        /// Each command is created on first access and cached in its field, so every binding gets
        /// the same instance.
        /// </summary>
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        public DelegateCommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new DelegateCommand(ExecuteDeleteCommand));
        public DelegateCommand EditCommand => _editCommand ?? (_editCommand = new DelegateCommand(ExecuteEditCommand));

        /// <summary>
        /// CanExecute is checked against the bound string, so the copy action is disabled for null,
        /// empty or whitespace-only values.
        /// </summary>
        public DelegateCommand<string> CopyPopUpMenuCommand =>
          _CopyPopUpMenuCommand ?? (_CopyPopUpMenuCommand = new DelegateCommand<string>(ExecuteCopyPopUpMenuCommand, CanExecuteCopyPopUpMenuCommand));

        private bool CanExecuteCopyPopUpMenuCommand(string arg)
        {
            if (!String.IsNullOrWhiteSpace(arg))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The blank check is repeated because Execute can be called without CanExecute being
        /// consulted. For a value such as "12345", a popup named "CopyMenuNumberPopUp" is pushed
        /// with it under "ItemToBeCopied".
        /// </summary>
        private async void ExecuteCopyPopUpMenuCommand(string value)
        {
            NavigationParameters parameters = new NavigationParameters();
            if (!string.IsNullOrWhiteSpace(value))
            {
                parameters.Add("ItemToBeCopied", value);
                await NavigationService.PushPopupPageAsync("CopyMenuNumberPopUp", parameters);
            }
        }

        /// <summary>
        /// DisplayAlertAsync with accept and cancel labels returns true only when the accept button
        /// is chosen, so cancelling skips the whole delete.
        /// </summary>
        private async void ExecuteDeleteCommand()
        {
            if(await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_003"),
                                                         MessageHelperService.GetMessage("VALUE_HELPER_LABEL_001"),
                                                         MessageHelperService.GetMessage("VALUE_HELPER_LABEL_002")))
            {
                // The delete request needs the username received under "UserName" and the id from
                // NextOfKinInfo. If NextOfKinInfo is null at this point, the property access
                // throws.
                DeleteNextOfKinEntity deleteNextOfKin = new DeleteNextOfKinEntity()
                {
                    username = userName,
                    nextofkinid = NextOfKinInfo.NextOfKinID
                };

                var returnvalue = await _userProfileManager.DeleteNextOfKin(deleteNextOfKin);

                // ExecuteBackCommand is async void and not awaited, so IsBusy is cleared before
                // the back navigation has necessarily finished.
                if(returnvalue.StatusCode == 100)
                {
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"),
                                                          MessageHelperService.GetMessage("VALUE_HELPER_LABEL_001"));

                    ExecuteBackCommand();
                    IsBusy = false;
                }
                else if(returnvalue.StatusCode == 401)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"),
                                                          MessageHelperService.GetMessage("VALUE_HELPER_LABEL_001"));

                    await ExecuteLogOut();
                    SetNotAuthorized();
                }
                else
                {
                    // Every status other than 100 and 401 is treated as success. The page
                    // navigates back with the same keys as Back, and the confirmation alert is
                    // shown after that navigation.
                    NavigationParameters nextOfKin = new NavigationParameters();
                    nextOfKin.Add("UserName", this.userName);
                    nextOfKin.Add("ProfilePicture", ProfileImage);
                    nextOfKin.Add("SeafarerID", UserID);
                    nextOfKin.Add("CountryCode", CountryCode);
                    nextOfKin.Add("DisplayID", DisplayID);

                    await NavigationService.GoBackAsync(nextOfKin);

                    await PageDialogService.DisplayAlertAsync("Successful", "Information deleted.", "OK");
                }
            }
        }

        /// <summary>
        /// Copies every field from NextOfKinInfo, the entity passed in, not from the details
        /// fetched in OnNavigatedTo. Mobile takes PhoneNumber and Phone takes TelephoneNumber from
        /// the entity.
        /// </summary>
        private async void ExecuteEditCommand()
        {
            AddNextOfKinEntity addNextOfKinEntity = new AddNextOfKinEntity()
            {
                Username = userName,
                BirthDate = NextOfKinInfo.BirthDate,
                City = NextOfKinInfo.City,
                CountryId = NextOfKinInfo.CountryId,
                Email = NextOfKinInfo.Email,
                FamilyRelationshipID = NextOfKinInfo.FamilyRelationshipID,
                Firstname = NextOfKinInfo.FirstName,
                HasHealthInsurance = NextOfKinInfo.IsHealthInsured,
                IsPensionBeneficiary = NextOfKinInfo.isPensionBenificiary,
                Lastname = NextOfKinInfo.LastName,
                Middlename = NextOfKinInfo.MiddleName,
                UserPhoneNumberCountryId = NextOfKinInfo.UserPhoneNumberCountryId,
                UserTelephoneNumberCountryId = NextOfKinInfo.UserTelephoneNumberCountryId,
                Mobile = NextOfKinInfo.PhoneNumber,
                Phone = NextOfKinInfo.TelephoneNumber,
                NexOfKinID = NextOfKinInfo.NextOfKinID,
                Order = NextOfKinInfo.Order,
                PostOffice = NextOfKinInfo.PostalOffice,
                StreetAddress = NextOfKinInfo.StreetAddress,
                Sex = NextOfKinInfo.Sex,
                ZipCode = NextOfKinInfo.ZipCode,
                MaidenName = NextOfKinInfo.MaidenName
            };

            NavigationParameters EditNextOfKin = new NavigationParameters();

            // The count and pension flag are relayed exactly as received on arrival, defaulting to
            // 0 and false if those keys never came. Unlike Back, this set also includes
            // "DisplayedName".
            EditNextOfKin.Add("PensionBeneficiary", IsThereAPensionBeneficiary);
            EditNextOfKin.Add("CountOfNextOfKin", NextOfKinCount);
            EditNextOfKin.Add("UserName", userName);
            EditNextOfKin.Add("DisplayedName", DisplayName);
            EditNextOfKin.Add("ProfilePicture", ProfileImage);
            EditNextOfKin.Add("SeafarerID", UserID);
            EditNextOfKin.Add("CountryCode", CountryCode);
            EditNextOfKin.Add("NextOfKinEditing", addNextOfKinEntity);
            EditNextOfKin.Add("DisplayID", DisplayID);

            // Navigates relatively to "NextOfKinEditing", pushing the edit page on top of this one
            // instead of replacing it.
            await NavigationService.NavigateAsync("NextOfKinEditing", EditNextOfKin);


        }

        /// <summary>
        /// Rebuilds the five context keys from current property values on each call.
        /// "DisplayedName" is not among them, so the previous page receives only UserName,
        /// ProfilePicture, SeafarerID, CountryCode and DisplayID.
        /// </summary>
        async void ExecuteBackCommand()
        {
            NavigationParameters nextOfKin = new NavigationParameters();
            nextOfKin.Add("UserName", this.userName);
            nextOfKin.Add("ProfilePicture", ProfileImage);
            nextOfKin.Add("SeafarerID", UserID);
            nextOfKin.Add("CountryCode", CountryCode);
            nextOfKin.Add("DisplayID", DisplayID);

            await NavigationService.GoBackAsync(nextOfKin);
        }


        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Each key is optional, but when present its value must match the cast type. A mismatch
        /// throws out of the try block, and the finally block still runs.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            try
            {
                // Both messages are resolved up front because the offline branch and the two error
                // branches below use them.
                string errorMessageButton = MessageHelperService.GetMessage("MESSAGE_INFO_001"),
                       messageStr = MessageHelperService.GetMessage("MESSAGE_INFO_002");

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
                if (parameters.ContainsKey("CountOfNextOfKin"))
                {
                    NextOfKinCount = (int)parameters["CountOfNextOfKin"];
                }
                if (parameters.ContainsKey("DisplayID"))
                {
                    DisplayID = (string)parameters["DisplayID"];
                }
                if (parameters.ContainsKey("UserName"))
                {
                    userName = (string)parameters["UserName"];
                }
                if (parameters.ContainsKey("PensionBeneficiary"))
                {
                    IsThereAPensionBeneficiary = (bool)parameters["PensionBeneficiary"];
                }

                // When offline, an alert is shown and the page goes back without any fetch. The
                // early return still passes through finally, which sets NextOfKinDetailsIsVisible
                // to true and IsBusy to false.
                if (!_networkConnectivity.CheckConnection())
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(messageStr, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), errorMessageButton);

                    ExecuteBackCommand();

                    return;
                }

                // The details are hidden and the busy flag raised only after the connectivity
                // check passes, for the duration of the fetch.
                NextOfKinDetailsIsVisible = false;

                IsBusy = true;

                // Without this key nothing is fetched and NextOfKinInfo keeps its earlier value,
                // which is null on a new instance.
                if (parameters.ContainsKey("NextOfKinDetail"))
                {
                    NextOfKinInfo = (NextOfKinEntity)parameters["NextOfKinDetail"];

                    var nextOfKinDetails = await _userProfileManager.RetrieveNextOfKinDetails(NextOfKinInfo.NextOfKinID);

                    // A status of 100 is tracked with an analytics label calling it a network
                    // timeout. The user is alerted and the page goes back with no parameters.
                    if (nextOfKinDetails.StatusCode == 100)
                    {
                        Analytics.TrackEvent("Next Of Kin List Page: Network Timeout.");
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), errorMessageButton);

                        await NavigationService.GoBackAsync();
                        IsBusy = false;
                    }
                    else if (nextOfKinDetails.StatusCode == 401)
                    {
                        Analytics.TrackEvent("Next Of Kin List Page: Unathorized.");
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), errorMessageButton);

                        await ExecuteLogOut();
                        SetNotAuthorized();
                    }
                    else
                    {
                        // Any other status is taken as a successful response, and its strings are
                        // copied into the bindable properties.
                        TelephoneNumber = nextOfKinDetails.Phone;
                        FirstName = nextOfKinDetails.Firstname;
                        MiddleName = nextOfKinDetails.Middlename;
                        LastName = nextOfKinDetails.Lastname;
                        FamilyRelationship = nextOfKinDetails.FamilyRelationship;
                        Sex = nextOfKinDetails.Sex;
                        PhoneNumber = nextOfKinDetails.Mobile;
                        Email = nextOfKinDetails.Email;
                        StreetAddress = nextOfKinDetails.StreetAddress;
                        City = nextOfKinDetails.City;
                        CountryName = nextOfKinDetails.Country;
                        PostalOffice = nextOfKinDetails.PostOffice;
                        ZipCode = nextOfKinDetails.ZipCode;

                        // The insurance and pension labels take the server's strings as they are
                        // and bypass the toggle setters. The toggles stay false, and the lbl
                        // properties stay null.
                        HealthInsuranceLabel = nextOfKinDetails.HasHealthInsurance;
                        PensionBeneficiaryLabel = nextOfKinDetails.IsPensionBeneficiary;
                        formattedBirthDate = nextOfKinDetails.BirthDate;
                    }
                }
            }
            finally
            {
                // Runs on every path, including early return and exceptions, so the spinner is
                // always cleared and the details panel shown, even after an error alert.
                NextOfKinDetailsIsVisible = true;
                IsBusy = false;
            }
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Most services go to BaseViewModel, and the ones used directly here are kept in fields.
        /// pinStorage is both passed to the base and stored locally. An analytics event is sent
        /// each time an instance is created.
        /// </summary>
        public NextOfKinDetailedViewViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager,
                                                IPinStorage pinStorage, ICommonServiceManager commonServiceManager, IUserProfileManager userProfileManager, INetworkConnectivity networkConnectivity, ICountryFinder countryFinder,
                                                IConversationManager conversationManager, IAnnouncementManager announcementManager, ISettings settings, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture, IStringHelper stringHelper) : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _pinStorage = pinStorage;
            _userProfileManager = userProfileManager;
            _networkConnectivity = networkConnectivity;
            _commonServiceManager = commonServiceManager;
            _countryFinder = countryFinder;
            _stringHelper = stringHelper;

            Analytics.TrackEvent("Next of Kin Detail Page has been accessed");
        }
        #endregion

        #region private variables
        /// <summary>
        /// Empty until the "UserName" parameter arrives. It is sent in both delete and edit
        /// requests, and forwarded on every return navigation.
        /// </summary>
        string userName = string.Empty;
        private readonly IPinStorage _pinStorage;
        private readonly IUserProfileManager _userProfileManager;
        private readonly INetworkConnectivity _networkConnectivity;
        private readonly ICommonServiceManager _commonServiceManager;
        private readonly ICountryFinder _countryFinder;
        private readonly IStringHelper _stringHelper;
        private string _TelephoneNumber,
                   _FirstName,
                   _MiddleName,
                   _LastName,
                   _Sex,
                   _PhoneNumber,
                   _Email,
                   _StreetAddress,
                   _City,
                   _PostalOffice,
                   _ZipCode,
                   _DisplayID;
        /// <summary>
        /// Set only from navigation parameters and used only to forward to the edit page.
        /// </summary>
        int NextOfKinCount;
        bool IsThereAPensionBeneficiary;
        private NextOfKinEntity _NextOfKinInfo;
        /// <summary>
        /// Stays null until a successful details fetch assigns it.
        /// </summary>
        private string _formattedBirthDate = null;

        /// <summary>
        /// Initial icon glyph shown for the birth date field.
        /// </summary>
        string _CalendarIcon = "\uF15C";

        string _healthInsuranceLabel = null,
               _pensionBeneficiaryLabel = null;

        /// <summary>
        /// Initializers bypass the property setters, so the toggles start false while their label
        /// fields stay null.
        /// </summary>
        bool _HealthInsuranceIsToggled = false,
             _PensionBenificiaryIsToggle = false;

        String _lblHealthInsurance = null,
               _lblPensionBenificiary = null;
        private string _FamilyRelationship;
        private string _CountryName;
        private string _displayName;
        private string _countryCode;
        private string _UserID;
        private string _profileImage;
        private bool _NextOfKinDetailsIsVisible;
        private bool _IsMaidenNameIsVisible;

        #region Commands
        /// <summary>
        /// Backing fields for the lazily created commands, each filled on the first read of its
        /// command property.
        /// </summary>
        private DelegateCommand _backCommand;
        private DelegateCommand _deleteCommand;
        private DelegateCommand _editCommand;
        private DelegateCommand<string> _CopyPopUpMenuCommand;
        #endregion

        #endregion
    }
}
