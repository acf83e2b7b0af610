/*
 * Loads and shows one user's contact details, either as an applicant or as a seafarer, and
 * prefixes each stored phone number with its country's dial code. OnNavigatingTo reads the
 * identity values passed in by the previous page and picks the label texts. It then checks
 * connectivity, fetches the country list and then the contact record, and turns the response
 * status into a display, a return to the previous page, or a logout. The back and edit commands
 * pass the same identity values on, so the next page gets what this one got. The help and copy
 * commands open popup pages, and CanPopup blocks a second help popup.
 */
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.CommonServices;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantContactInformation;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.CommonService;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserProfile;
using MelviRix.PushNotification.Services;
using Plugin.Multilingual;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;


namespace MelviRix.ViewModels.ProfileViewModels
{
    /// <summary>
    /// Page view model that also receives Prism navigation callbacks; the work happens in
    /// OnNavigatingTo, before the page appears.
    /// </summary>
    public class ContactInformationViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Services kept from the constructor; the connectivity, profile, string and common-service
        /// ones drive the load in OnNavigatingTo.
        /// </summary>
        ISettings _settings;
        IUserProfileManager _userProfileManager;
        IPinStorage _pinStorage;
        INetworkConnectivity _networkConnectivity;
        IStringHelper _stringHelper;
        ICommonServiceManager _commonServiceManager;
        /// <summary>
        /// Hands most services to BaseViewModel, keeps the ones this page calls directly, and
        /// records an analytics event.
        /// </summary>
        public ContactInformationViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            ICommonServiceManager commonServiceManager,
            IPinStorage pinStorage,
            ISettings settings,
            IUserProfileManager userProfileManager,
            INetworkConnectivity networkConnectivity,
            IStringHelper stringHelper,
            IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            INotificationRegistrationService notificationRegistrationService,
            IPageTimeoutService pageTimeoutService,
            IPicture picture) :
            base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _settings = settings;
            _pinStorage = pinStorage;
            _userProfileManager = userProfileManager;
            _networkConnectivity = networkConnectivity;
            _stringHelper = stringHelper;
            _commonServiceManager = commonServiceManager;

            // Tracked when the view model is constructed, not on each navigation to it.
            Analytics.TrackEvent("Contact Information Page has been accessed");
        }

        /// <summary>
        /// Starts true, so the help button is enabled when the page first appears.
        /// </summary>
        bool _canPopup = true;

        /// <summary>
        /// It will be use to restrict view popup on Help Button Tap 
        /// </summary>

        public bool CanPopup
        {
            get { return _canPopup; }
            set { SetProperty(ref _canPopup, value); }
        }


        private DelegateCommand _helpCommand;
        /// <summary>
        /// ObservesCanExecute ties the command's CanExecute to CanPopup, so setting CanPopup raises
        /// CanExecuteChanged and the bound button enables or disables itself.
        /// </summary>
        public DelegateCommand HelpCommand =>
            _helpCommand ?? (_helpCommand = new DelegateCommand(ExecuteHelpCommand).ObservesCanExecute(() => CanPopup));

        /// <summary>
        /// Disables help, pushes the HelpPopUp page with a "PersonalDetailsHelp" key, then enables
        /// help again once the push call returns.
        /// </summary>
        async void ExecuteHelpCommand()
        {
            // Set before the await so a second tap during the push finds the command disabled and
            // cannot open a second popup.
            CanPopup = false;
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("PersonalDetailsHelp", "PersonalDetailsHelp");
            await NavigationService.PushPopupPageAsync("HelpPopUp", parameters, true);
            CanPopup = true;
        }

        /// <summary>
        /// Holds the "UserName" parameter; it is the argument for the country and seafarer contact
        /// lookups and is passed on by the back and edit commands.
        /// </summary>
        string UserNameLocal = string.Empty;
        string seafarerNo = "";
        string _DisplayID;
        /// <summary>
        /// Read from and passed on under the "DisplayID" key; this page itself only forwards it.
        /// </summary>
        public string DisplayID { get => _DisplayID; set => SetProperty(ref _DisplayID, value); }

        int _ApplicantMainMenuTabIndex;
        /// <summary>
        /// Only read from the incoming parameters, and only passed on, when IsApplicant is true.
        /// </summary>
        public int ApplicantMainMenuTabIndex { get => _ApplicantMainMenuTabIndex; set => SetProperty(ref _ApplicantMainMenuTabIndex, value); }

        /// <summary>
        /// The three label titles are set in OnNavigatingTo: fixed English text for applicants,
        /// message-resource lookups for everyone else.
        /// </summary>
        string _lblMobilePhone1Title;
        public string lblMobilePhone1Title { get => _lblMobilePhone1Title; set => SetProperty(ref _lblMobilePhone1Title, value); }

        string _lblPhone1Title;
        public string lblPhone1Title { get => _lblPhone1Title; set => SetProperty(ref _lblPhone1Title, value); }

        string _lblEmail1Title;
        public string lblEmail1Title { get => _lblEmail1Title; set => SetProperty(ref _lblEmail1Title, value); }

        /// <summary>
        /// OnNavigatingTo sets IsNotApplicant and IsApplicant as opposites: it starts from
        /// non-applicant and flips both only when an "IsApplicant" value of true arrives.
        /// </summary>
        bool _IsNotApplicant;
        public bool IsNotApplicant { get => _IsNotApplicant; set => SetProperty(ref _IsNotApplicant, value); }

        bool _IsApplicant;
        public bool IsApplicant { get => _IsApplicant; set => SetProperty(ref _IsApplicant, value); }

        string _firstName;
        public string FirstName { get => _firstName; set => SetProperty(ref _firstName, value); }

        string _lastName;
        public string LastName { get => _lastName; set => SetProperty(ref _lastName, value); }

        string _displayName;
        public string DisplayName { get => _displayName; set => SetProperty(ref _displayName, value); }

        string _userID;
        public string UserID { get => _userID; set => SetProperty(ref _userID, value); }

        string _profileImage;
        public string ProfileImage { get => _profileImage; set => SetProperty(ref _profileImage, value); }

        string _countryCode;
        public string CountryCode { get => _countryCode; set => SetProperty(ref _countryCode, value); }

        /// <summary>
        /// Bound contact record; for applicants it is built from the applicant response, and for
        /// seafarers it is the response itself, with phone fields replaced by formatted strings.
        /// </summary>
        ContactInfoEntity _contactInfo;
        public ContactInfoEntity ContactInfo { get => _contactInfo; set => SetProperty(ref _contactInfo, value); }

        /// <summary>
        /// Hidden while the record loads and shown again in OnNavigatingTo's finally block,
        /// whatever the outcome.
        /// </summary>
        bool _stackIsVisible;
        public bool StackIsVisible { get => _stackIsVisible; set => SetProperty(ref _stackIsVisible, value); }

        /// <summary>
        /// Page Title
        /// </summary>
        public string TemplateTitle
        {
            get
            {
                // Looked up through MessageHelperService on every read rather than cached.
                return MessageHelperService.GetMessage("CONTACT_INFORMATION_TITLE_001");
            }
        }

        /// <summary>
        /// Back Button Text
        /// </summary>
        public string TemplateBackButton
        {
            get
            {
                // Fixed one-character string returned unchanged on every read.
                return "\xf111";
            }
        }

        DelegateCommand _backCommand;
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Builds the same parameter set this page received, so the previous page can restore its
        /// state. It is also called without await from OnNavigatingTo's failure branches.
        /// </summary>
        async void ExecuteBackCommand()
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("UserName", UserNameLocal);
            parameters.Add("DisplayID", DisplayID);
            // Applicant keys are added only for applicants, so for a seafarer the receiving page
            // gets no "IsApplicant" key.
            if (IsApplicant)
            {
                parameters.Add("IsApplicant", IsApplicant);
                parameters.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            }
            await NavigationService.GoBackAsync(parameters);
        }

        DelegateCommand _NavigateToEditContactInformationViewCommand;
        public DelegateCommand NavigateToEditContactInformationViewCommand =>
            _NavigateToEditContactInformationViewCommand ?? (_NavigateToEditContactInformationViewCommand = new DelegateCommand(ExecuteNavigateToEditContactInformationViewCommand));

        /// <summary>
        /// Opens EditContactInformationView with the same identity parameters the back command
        /// sends, keeping IsBusy true for the duration of the navigation call.
        /// </summary>
        async void ExecuteNavigateToEditContactInformationViewCommand()
        {
            try
            {
                IsBusy = true;

                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("SeafarerID", UserID);
                parameters.Add("DisplayedName", DisplayName);
                parameters.Add("ProfilePicture", ProfileImage);
                parameters.Add("CountryCode", CountryCode);
                parameters.Add("UserName", UserNameLocal);
                parameters.Add("DisplayID", DisplayID);
                if (IsApplicant)
                {
                    parameters.Add("IsApplicant", IsApplicant);
                    parameters.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
                }
                await NavigationService.NavigateAsync("EditContactInformationView", parameters);
            }
            finally
            {
                // Runs even if NavigateAsync throws, so the busy indicator never stays on.
                IsBusy = false;
            }
        }

        DelegateCommand<string> _CopyPopUpMenuCommand;
        public DelegateCommand<string> CopyPopUpMenuCommand =>
            _CopyPopUpMenuCommand ?? (_CopyPopUpMenuCommand = new DelegateCommand<string>(ExecuteCopyPopUpMenuCommand, CanExecuteCopyPopUpMenuCommand));

        /// <summary>
        /// Null, empty or whitespace-only text disables copying; for example "  " returns false and
        /// "+441234567" returns true.
        /// </summary>
        private bool CanExecuteCopyPopUpMenuCommand(string arg)
        {
            if (!string.IsNullOrWhiteSpace(arg))
            {
                return true;
            }
            return false;
        }

        async void ExecuteCopyPopUpMenuCommand(string value)
        {
            NavigationParameters parameters = new NavigationParameters();
            // Checked again because Execute can be called directly without consulting CanExecute;
            // on blank input nothing is pushed.
            if (!string.IsNullOrWhiteSpace(value))
            {
                parameters.Add("ItemToBeCopied", value);
                await NavigationService.PushPopupPageAsync("CopyMenuNumberPopUp", parameters, true);
            }
        }


        #region " --- Navigation --- "
        /// <summary>
        /// Only forwards to the base view model.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Only forwards to the base view model; all loading happens in OnNavigatingTo.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Resets flags, copies incoming values, sets the labels, then loads the contact record
        /// unless the device is offline.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Defaults are reset first so a reused view model does not keep the applicant state
            // from an earlier visit.
            HelpVisibility = false;
            IsApplicant = false;
            IsNotApplicant = true;
            // Prism stores the navigation mode under this key; only NavigationMode.New takes the
            // offline alert-and-back branch below.
            var navigationMode = (NavigationMode)parameters["__NavigationMode"];
            IsBusy = true;

            // Each key is optional; a missing key leaves the property at whatever value it already
            // held.
            if (parameters.ContainsKey("SeafarerID"))
                UserID = (string)parameters["SeafarerID"];
            if (parameters.ContainsKey("DisplayedName"))
                DisplayName = (string)parameters["DisplayedName"];
            if (parameters.ContainsKey("UserName"))
                UserNameLocal = (string)parameters["UserName"];
            if (parameters.ContainsKey("ProfilePicture"))
                ProfileImage = (string)parameters["ProfilePicture"];
            if (parameters.ContainsKey("CountryCode"))
                CountryCode = (string)parameters["CountryCode"];
            if (parameters.ContainsKey("IsApplicant"))
                IsApplicant = (bool)parameters["IsApplicant"];
            // The tab index is read only once IsApplicant has been set from the parameters, so the
            // two checks must stay in this order.
            if (IsApplicant && parameters.ContainsKey("ApplicantMainMenuTabIndex"))
                ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
            if (parameters.ContainsKey("DisplayID"))
                DisplayID = (string)parameters["DisplayID"];

            // messageAlert is the dismiss-button text for every alert shown below.
            string messageAlert = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            string messageConfirm = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            try
            {
                IsBusy = true;
                StackIsVisible = false;

                // Applicants get literal English labels, and only here is IsNotApplicant cleared.
                if (IsApplicant)
                {
                    IsNotApplicant = false;
                    lblEmail1Title = "E-mail:";
                    lblPhone1Title = "Landline Phone:";
                    lblMobilePhone1Title = "Mobile Phone:";
                }
                else
                {
                    lblEmail1Title = MessageHelperService.GetMessage("CONTACT_INFORMATION_LABEL_001");
                    lblPhone1Title = MessageHelperService.GetMessage("CONTACT_INFORMATION_LABEL_003");
                    lblMobilePhone1Title = MessageHelperService.GetMessage("CONTACT_INFORMATION_LABEL_008");
                }
                

                // Offline on a fresh navigation shows an error and goes back. Offline on a back
                // navigation (for example, returning from the edit page) matches neither branch,
                // so the record already shown stays unchanged. Connectivity may be checked twice.
                if (navigationMode == NavigationMode.New && !_networkConnectivity.CheckConnection())
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), messageAlert);
                    ExecuteBackCommand();
                }
                else if (_networkConnectivity.CheckConnection())
                {
                    // Countries are loaded before the contact record because every phone number
                    // below needs a dial code looked up by country id.
                    List<CountryEntity> countries = (await _commonServiceManager.GetCountries(UserNameLocal, null)).ToList();

                    if (IsApplicant)
                    {
                        // The new instance is replaced straight away by the manager's result.
                        ApplicantContactEntity applicantContactEntity = new ApplicantContactEntity();
                        applicantContactEntity = await _userProfileManager.GetApplicantContactInformation();

                        // Only an OK status fills ContactInfo; the other statuses leave it as it
                        // was and lead away from the page.
                        if (applicantContactEntity.StatusCode == (int)HttpStatusCodeEnum.OK)
                        {
                            ContactInfo = new ContactInfoEntity();
                            ContactInfo.Email1 = applicantContactEntity.Email;
                            ContactInfo.Phone1 = applicantContactEntity.Phone;
                            ContactInfo.MobilePhone1 = applicantContactEntity.MobilePhone;
                            ContactInfo.UserMobileCountryIdMobilePhone1 = applicantContactEntity.MobilePhoneCountryId;
                            ContactInfo.UserMobileCountryIdPhone1 = applicantContactEntity.PhoneCountryId;
                            ContactInfo.SkypeId = applicantContactEntity.SkypeId;

                            if (!string.IsNullOrWhiteSpace(ContactInfo.Phone1))
                            {
                                // FirstOrDefault on int? gives null when no country id matches,
                                // and string.Format writes null as nothing. With dial code 44 and
                                // cleaned digits "1234567" the result is "+441234567"; with no
                                // match it is "+1234567".
                                int? dialCode1 = countries.Where(c => c.CountryId == ContactInfo.UserMobileCountryIdPhone1)
                                .Select(d => d.DialCode)
                                .FirstOrDefault();
                                ContactInfo.Phone1 = string.Format("+{0}{1}", dialCode1, _stringHelper.RemoveSpecialCharacters(ContactInfo.Phone1));
                            }

                            if (!string.IsNullOrWhiteSpace(ContactInfo.MobilePhone1))
                            {
                                // The mobile number uses its own country id, which may differ from
                                // the landline's.
                                int? dialCode2 = countries.Where(c => c.CountryId == ContactInfo.UserMobileCountryIdMobilePhone1)
                                    .Select(d => d.DialCode).FirstOrDefault();
                                ContactInfo.MobilePhone1 = string.Format("+{0}{1}", dialCode2, _stringHelper.RemoveSpecialCharacters(ContactInfo.MobilePhone1));
                            }
                        }
                        else if (applicantContactEntity.StatusCode == (int)HttpStatusCodeEnum.NoContent)
                        {
                            // NoContent means no record exists: the busy flag is cleared before
                            // the alert, then the page goes back.
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), messageAlert);
                            ExecuteBackCommand();
                        }
                        else if (applicantContactEntity.StatusCode == (int)HttpStatusCodeEnum.Unauthorized)
                        {
                            // Unauthorized logs the user out and then marks the session as not
                            // authorized, in that order, instead of going back.
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), messageAlert);
                            await ExecuteLogOut();
                            SetNotAuthorized();
                        }
                        else
                        {
                            // Any other status shows the generic error also used for the offline
                            // case, then goes back.
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), messageAlert);
                            ExecuteBackCommand();
                        }
                    }
                    else
                    {
                        // Seafarer records carry two landline and two mobile numbers, each with
                        // its own country id, and are looked up by user name.
                        ContactInfoEntity contactInfo = await _userProfileManager.GetSeafarerContactInformation(UserNameLocal);
                        if (contactInfo.StatusCode == (int)HttpStatusCodeEnum.OK)
                        {
                            // The response object itself becomes ContactInfo, so its StatusCode
                            // and other fields stay on the bound record.
                            ContactInfo = contactInfo;

                            if (!string.IsNullOrWhiteSpace(ContactInfo.Phone1))
                            {
                                int? dialCode1 = countries.Where(c => c.CountryId == ContactInfo.UserMobileCountryIdPhone1)
                                    .Select(d => d.DialCode).FirstOrDefault();
                                ContactInfo.Phone1 = string.Format("+{0}{1}", dialCode1, _stringHelper.RemoveSpecialCharacters(ContactInfo.Phone1));

                            }

                            // Same dial-code formatting as Phone1, but keyed on the second phone's
                            // country id.
                            if (!string.IsNullOrWhiteSpace(ContactInfo.Phone2))
                            {
                                int? dialCode2 = countries.Where(c => c.CountryId == ContactInfo.UserMobileCountryIdPhone2)
                                    .Select(d => d.DialCode).FirstOrDefault();
                                ContactInfo.Phone2 = string.Format("+{0}{1}", dialCode2, _stringHelper.RemoveSpecialCharacters(ContactInfo.Phone2));

                            }

                            if (!string.IsNullOrWhiteSpace(ContactInfo.MobilePhone1))
                            {
                                int? dialCode3 = countries.Where(c => c.CountryId == ContactInfo.UserMobileCountryIdMobilePhone1)
                                    .Select(d => d.DialCode).FirstOrDefault();
                                ContactInfo.MobilePhone1 = string.Format("+{0}{1}", dialCode3, _stringHelper.RemoveSpecialCharacters(ContactInfo.MobilePhone1));

                            }

                            // The second mobile number is formatted only when present; a blank
                            // value is left as it is.
                            if (!string.IsNullOrWhiteSpace(ContactInfo.MobilePhone2))
                            {
                                int? dialCode4 = countries.Where(c => c.CountryId == ContactInfo.UserMobileCountryIdMobilePhone2)
                                    .Select(d => d.DialCode).FirstOrDefault();
                                ContactInfo.MobilePhone2 = string.Format("+{0}{1}", dialCode4, _stringHelper.RemoveSpecialCharacters(ContactInfo.MobilePhone2));

                            }
                        }
                        else if (contactInfo.StatusCode == (int)HttpStatusCodeEnum.NoContent)
                        {
                            // Same NoContent handling as the applicant branch: alert, then return
                            // to the previous page.
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), messageAlert);
                            ExecuteBackCommand();
                        }
                        else if (contactInfo.StatusCode == (int)HttpStatusCodeEnum.Unauthorized)
                        {
                            // Same logout sequence as the applicant branch: alert, log out, then
                            // mark as not authorized.
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), messageAlert);
                            await ExecuteLogOut();
                            SetNotAuthorized();
                        }
                        else
                        {
                            // Unexpected status: generic error alert, then return to the previous
                            // page.
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), messageAlert);
                            ExecuteBackCommand();
                        }
                    }
                    countries = null;
                }

            }
            finally
            {
                // Runs on every path, including after alerts and back navigation, so the content
                // stack is never left hidden.
                IsBusy = false;
                StackIsVisible = true;
            }
        }
        #endregion
    }
}
