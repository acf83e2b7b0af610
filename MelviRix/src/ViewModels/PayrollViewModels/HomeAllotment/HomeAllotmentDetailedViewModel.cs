/*
 * Backs a Prism page that shows one home allotment record in detail and offers back, edit, delete
 * and copy actions. OnNavigatedTo copies the seafarer's identity values and the record key from
 * the navigation parameters into properties, then checks connectivity and fetches the detailed
 * entity through the home allotment manager. From that entity it builds display text:
 * dial-code-prefixed phone numbers, a yes/no label, a formatted amount, and relationship, bank and
 * country names looked up in lists the entity carries. The back, edit and delete commands send
 * those stored identity values on as navigation parameters, so they rely on OnNavigatedTo having
 * filled them. Loading and deleting treat manager status code 100 and 401 the same way: 100 shows
 * a message and goes back, and 401 shows a message and logs the user out.
 */
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.CommonServices;
using MelviRix.Common.CommonServices.Finder.CommonGenericFinder;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.HomeAllotment;
using MelviRix.Helpers;
using MelviRix.Helpers.StringFormatHelper;
using MelviRix.Helpers.ValueHelpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Managers.Payroll.HomeAllotment;
using MelviRix.Models.CommonModels;
using MelviRix.PushNotification.Services;
using MelviRix.ViewModels.Payroll.HomeAllotment;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MelviRix.ViewModels.PayrollViewModels.HomeAllotment
{
    /// <summary>
    /// Holds the identity of the seafarer being viewed so it can be handed back to the previous
    /// page or on to the edit page, plus the loaded entity and the display strings derived from it.
    /// </summary>
    public class HomeAllotmentDetailedViewModel : BaseViewModel, INavigationAware, IHomeAllotmentDetailedViewModel
    {
        /// <summary>
        /// Injected services kept for the load path in OnNavigatedTo and for the delete command;
        /// the base class keeps the shared ones such as navigation, dialogs and messages.
        /// </summary>
        private IPinStorage _pinStorage;
        private IStringFormatterHelper _stringFormatterHelper;
        private IValueHelper _valueHelper;
        private IHomeAllotmentManager _homeAllotmentManager;
        private IStringHelper _stringHelper;
        private INetworkConnectivity _networkConnectivity;
        private ICommonFinder _commonFinder;

        /// <summary>
        /// Raises change notification through SetProperty; it is read from and passed back under
        /// the "DisplayID" key.
        /// </summary>
        private string _DisplayID;
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }
        /// <summary>
        /// FirstName, LastName and IsPrimary are plain auto-properties with no change notification,
        /// so bindings are not told when they change; they only travel through navigation, and
        /// IsPrimary also sets IsDeleteVisible.
        /// </summary>
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool IsPrimary { get; set; }
        /// <summary>
        /// Together with Username, this is the key the manager uses to fetch and to delete the
        /// record.
        /// </summary>
        private int _HomeAllotmentID;
        public int HomeAllotmentID
        {
            get { return _HomeAllotmentID; }
            set { SetProperty(ref _HomeAllotmentID, value); }
        }
        /// <summary>
        /// Display text for the entity's amount, or a single space when the helper reports the
        /// amount as null or default.
        /// </summary>
        private string _AmountBreakdown;
        public string AmountBreakdown
        {
            get { return _AmountBreakdown; }
            set { SetProperty(ref _AmountBreakdown, value); }
        }
        /// <summary>
        /// Received under "PageNavigation" and sent back under the same key by the back command
        /// only.
        /// </summary>
        public string Page { get; set; }
        /// <summary>
        /// Set first from navigation parameters, then overwritten after a successful load with the
        /// name the finder resolves from the entity.
        /// </summary>
        private string _Relationship;
        public string Relationship
        {
            get { return _Relationship; }
            set { SetProperty(ref _Relationship, value); }
        }
        /// <summary>
        /// Yes/no text for the self-allotee flag, or a single space when that flag is null.
        /// </summary>
        private string _lblSelfAllotment;
        public string lblSelfAllotment
        {
            get { return _lblSelfAllotment; }
            set { SetProperty(ref _lblSelfAllotment, value); }
        }
        private string _UserID;
        public string UserID
        {
            get { return _UserID; }
            set { SetProperty(ref _UserID, value); }
        }
        private string _DisplayName;
        public string DisplayName
        {
            get { return _DisplayName; }
            set { SetProperty(ref _DisplayName, value); }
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
        private string _Username;
        public string Username
        {
            get { return _Username; }
            set { SetProperty(ref _Username, value); }
        }
        /// <summary>
        /// Set to false when loading starts and back to true in OnNavigatedTo's finally block,
        /// whether loading succeeded, failed or was skipped offline.
        /// </summary>
        private bool _HomeAllotmentDetailIsVisble;
        public bool HomeAllotmentDetailIsVisble
        {
            get { return _HomeAllotmentDetailIsVisble; }
            set { SetProperty(ref _HomeAllotmentDetailIsVisble, value); }
        }
        /// <summary>
        /// Result of the manager's detail call; besides the record fields it carries StatusCode and
        /// the country, bank and relationship lookup lists used to build the display text.
        /// </summary>
        private HomeAllotmentDetailedEntity _HomeAllotmentDetailedEntity;
        public HomeAllotmentDetailedEntity HomeAllotmentDetailedEntity
        {
            get { return _HomeAllotmentDetailedEntity; }
            set { SetProperty(ref _HomeAllotmentDetailedEntity, value); }
        }
        /// <summary>
        /// Bank and Country hold names resolved by the finder from the entity's Banks and Countries
        /// lists by id.
        /// </summary>
        private string _Bank;
        public string Bank
        {
            get { return _Bank; }
            set { SetProperty(ref _Bank, value); }
        }
        private string _Country;
        public string Country
        {
            get { return _Country; }
            set { SetProperty(ref _Country, value); }
        }
        /// <summary>
        /// Inverse of IsPrimary, so a primary allotment cannot be deleted from this page.
        /// </summary>
        private bool _IsDeleteVisible;
        public bool IsDeleteVisible
        {
            get { return _IsDeleteVisible; }
            set { SetProperty(ref _IsDeleteVisible, value); }
        }

        /// <summary>
        /// Services shared with other pages go to the base constructor; the ones only this page
        /// uses are stored in fields. An analytics event is recorded every time the view model is
        /// constructed.
        /// </summary>
        public HomeAllotmentDetailedViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IMessageHelper messageHelperService, INotificationManager notificationManager, IPinStorage pinStorage,
            IStringHelper stringHelper, IStringFormatterHelper stringFormatterHelper, IValueHelper valueHelper,
            IHomeAllotmentManager homeAllotmentManager, INetworkConnectivity networkConnectivity,
            ICommonFinder commonFinder, IConversationManager conversationManager,
            IAnnouncementManager announcementManager, ISettings settings,
            INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService,
            Common.FileServices.IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager,
                  conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService,
                  pageTimeoutService, picture)
        {
            _pinStorage = pinStorage;
            _stringFormatterHelper = stringFormatterHelper;
            _valueHelper = valueHelper;
            _homeAllotmentManager = homeAllotmentManager;
            _stringHelper = stringHelper;
            _networkConnectivity = networkConnectivity;
            _commonFinder = commonFinder;

            Analytics.TrackEvent("Home Allotment Detailed Page has been accessed");
        }

        #region -- TemplatePopUp implementation --
        /// <summary>
        /// Localized title looked up by message key each time the property is read.
        /// </summary>
        public string TemplateTitle => MessageHelperService.GetMessage("HOME_ALLOTMENT_VIEW_TITLE_001");
        /// <summary>
        /// Single-character string shown as the back button's text.
        /// </summary>
        public string TemplateBackButton => "\uF111";

        DelegateCommand _backCommand;
        /// <summary>
        /// Each command is created on first access and the same instance is reused afterwards.
        /// </summary>
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));
        /// <summary>
        /// Sends the stored identity values back to the previous page under the same keys
        /// OnNavigatedTo reads, including "PageNavigation", so a page that sent them gets them
        /// back.
        /// </summary>
        async void ExecuteBackCommand()
        {
            var parameters = new NavigationParameters();
            parameters.Add("UserName", this.Username);
            parameters.Add("SeafarerID", this.UserID);
            parameters.Add("DisplayedName", this.DisplayName);
            parameters.Add("ProfilePicture", this.ProfileImage);
            parameters.Add("CountryCode", this.CountryCode);
            parameters.Add("DisplayID", this.DisplayID);
            parameters.Add("FirstName", this.FirstName);
            parameters.Add("LastName", this.LastName);
            parameters.Add("PageNavigation", this.Page);
            await NavigationService.GoBackAsync(parameters);
        }

        DelegateCommand _DeleteCommand;
        public DelegateCommand DeleteCommand =>
            _DeleteCommand ?? (_DeleteCommand = new DelegateCommand(ExecuteDeleteCommand));
        /// <summary>
        /// Asks for confirmation with an empty title and localized message and button texts;
        /// DisplayAlertAsync returns true only when the accept button (the first one) is chosen.
        /// </summary>
        async void ExecuteDeleteCommand()
        {
            bool answer = await PageDialogService.DisplayAlertAsync(
                "",
                MessageHelperService.GetMessage("HOME_ALLOTMENT_VIEW_ALERT_001"),
                MessageHelperService.GetMessage("HOME_ALLOTMENT_VIEW_ALERT_002"),
                MessageHelperService.GetMessage("HOME_ALLOTMENT_VIEW_ALERT_003")
            );

            if (answer)
            {
                // Busy is raised before the manager call, and each of the three result branches
                // below lowers it.
                IsBusy = true;

                //Calling Manager
                var result = await _homeAllotmentManager.DeleteAllottee(this.Username, this.HomeAllotmentID);

                // Status 100 shows a message, then goes back without parameters, and only after
                // that clears the busy flag.
                if (result.StatusCode == 100)
                {
                    await PageDialogService.DisplayAlertAsync(
                        string.Empty,
                        MessageHelperService.GetMessage("MESSAGE_ERROR_011"),
                        MessageHelperService.GetMessage("MESSAGE_INFO_001"));

                    await NavigationService.GoBackAsync();

                    IsBusy = false;
                }
                else if (result.StatusCode == 401)
                {
                    // Busy is cleared before the alert here, then the base logout runs and the
                    // page is marked as not authorized.
                    IsBusy = false;

                    await PageDialogService.DisplayAlertAsync(
                       string.Empty,
                       MessageHelperService.GetMessage("MESSAGE_ERROR_014"),
                       MessageHelperService.GetMessage("MESSAGE_INFO_001"));

                    await ExecuteLogOut();
                    SetNotAuthorized();
                }
                else
                {
                    // Any other status goes back with the identity values; unlike the back
                    // command, "PageNavigation" is not included.
                    var parameters = new NavigationParameters();
                    parameters.Add("DisplayedName", this.DisplayName);
                    parameters.Add("ProfilePicture", this.ProfileImage);
                    parameters.Add("CountryCode", this.CountryCode);
                    parameters.Add("SeafarerID", this.UserID);
                    parameters.Add("UserName", this.Username);
                    parameters.Add("DisplayID", this.DisplayID);
                    parameters.Add("FirstName", this.FirstName);
                    parameters.Add("LastName", this.LastName);

                    IsBusy = false;
                    await NavigationService.GoBackAsync(parameters);
                }
            }
        }
        DelegateCommand _EditCommand;
        public DelegateCommand EditCommand =>
            _EditCommand ?? (_EditCommand = new DelegateCommand(ExecuteEditCommand));
        /// <summary>
        /// Raises busy, waits 500 ms, then opens the edit page with the record key and IsPrimary as
        /// well as the identity values; the finally block clears busy even if navigation throws.
        /// </summary>
        async void ExecuteEditCommand()
        {
            try
            {
                IsBusy = true;
                await Task.Delay(500);
                var parameters = new NavigationParameters();
                    parameters.Add("UserName", this.Username);
                    parameters.Add("SeafarerID", this.UserID);
                    parameters.Add("DisplayedName", this.DisplayName);
                    parameters.Add("ProfilePicture", this.ProfileImage);
                    parameters.Add("CountryCode", this.CountryCode);
                    parameters.Add("HomeAllotmentID", this.HomeAllotmentID);
                    parameters.Add("IsPrimary", this.IsPrimary);
                    parameters.Add("DisplayID", this.DisplayID);                

                await NavigationService.NavigateAsync("HomeAllotmentEditView", parameters);             

            }
            finally
            {
                IsBusy = false;
            }
           

        }
        #endregion

        private DelegateCommand<string> _CopyPopUpMenuCommand;
        public DelegateCommand<string> CopyPopUpMenuCommand =>
            _CopyPopUpMenuCommand ?? (_CopyPopUpMenuCommand = new DelegateCommand<string>(ExecuteCopyPopUpMenuCommand, CanExecuteCopyPopUpMenuCommand));

        /// <summary>
        /// Allows the command only for a non-blank argument: null, empty or whitespace-only text
        /// returns false.
        /// </summary>
        private bool CanExecuteCopyPopUpMenuCommand(string arg)
        {
            if (!string.IsNullOrWhiteSpace(arg))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks the value again and does nothing for blank input; otherwise it opens the copy
        /// popup with the value under the "ItemToBeCopied" key.
        /// </summary>
        private async void ExecuteCopyPopUpMenuCommand(string value)
        {
            var parameters = new NavigationParameters();
            if (!string.IsNullOrWhiteSpace(value))
            {
                parameters.Add("ItemToBeCopied", value);
                await NavigationService.PushPopupPageAsync("CopyMenuNumberPopUp", parameters);
            }

        }

        #region -- SOLTAZO Methods --
        /// <summary>
        /// Only defers to the base class.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }
        /// <summary>
        /// Each key is copied only when present, so an absent key leaves the property's previous
        /// value. Each cast expects an exact type (HomeAllotmentID must be int, IsPrimary bool),
        /// and a mismatch throws out of this async void method after finally runs.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                IsBusy = true;

                HomeAllotmentDetailIsVisble = false;
                // These two localized strings are fetched up front and used as the button text and
                // title of the offline alert.
                string CallingAlert = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                var error = MessageHelperService.GetMessage("MESSAGE_INFO_002");

                if (parameters.ContainsKey("SeafarerID"))
                    this.UserID = (string)parameters["SeafarerID"];
                if (parameters.ContainsKey("DisplayedName"))
                    this.DisplayName = (string)parameters["DisplayedName"];
                if (parameters.ContainsKey("ProfilePicture"))
                    this.ProfileImage = (string)parameters["ProfilePicture"];
                if (parameters.ContainsKey("CountryCode"))
                    this.CountryCode = (string)parameters["CountryCode"];
                if (parameters.ContainsKey("HomeAllotmentID"))
                    this.HomeAllotmentID = (int)parameters["HomeAllotmentID"];
                if (parameters.ContainsKey("Relationship"))
                    this.Relationship = (string)parameters["Relationship"];
                if (parameters.ContainsKey("UserName"))
                    this.Username = (string)parameters["UserName"];
                if (parameters.ContainsKey("DisplayID"))
                    this.DisplayID = (string)parameters["DisplayID"];
                if (parameters.ContainsKey("IsPrimary"))
                    this.IsPrimary = (bool)parameters["IsPrimary"];
                if (parameters.ContainsKey("PageNavigation"))
                    this.Page = (string)parameters["PageNavigation"];
                if (parameters.ContainsKey("FirstName"))
                    this.FirstName = (string)parameters["FirstName"];
                if (parameters.ContainsKey("LastName"))
                    this.LastName = (string)parameters["LastName"];

                // For example, IsPrimary true gives IsDeleteVisible false; false, the default when
                // the key is absent, shows delete.
                this.IsDeleteVisible = this.IsPrimary == true ? false : true;

                //check network connection
                if (!_networkConnectivity.CheckConnection())
                {
                    // Offline: the alert is shown and then the back command starts; because it is
                    // async void it is not awaited, so the finally block runs right after it
                    // begins.
                    IsBusy = false;

                    await PageDialogService.DisplayAlertAsync(
                        error,
                        MessageHelperService.GetMessage("MESSAGE_ERROR_010"),
                        CallingAlert);
                    ExecuteBackCommand();
                }
                else
                {
                    NavigationMode mode = (NavigationMode)parameters["__NavigationMode"];
                    // Both arguments come from the navigation parameters above; if a key was
                    // absent, the property's previous or default value is used.
                    this.HomeAllotmentDetailedEntity = await _homeAllotmentManager.HomeAllotmentDetailed(this.Username, this.HomeAllotmentID);


                    // Same status handling as the delete command: 100 means show a message and go
                    // back, and 401 means log out.
                    if (this.HomeAllotmentDetailedEntity.StatusCode == 100)
                    {
                        await PageDialogService.DisplayAlertAsync(
                            string.Empty,
                            MessageHelperService.GetMessage("MESSAGE_ERROR_011"),
                            MessageHelperService.GetMessage("MESSAGE_INFO_001"));

                        await NavigationService.GoBackAsync();

                        IsBusy = false;
                    }
                    else if (this.HomeAllotmentDetailedEntity.StatusCode == 401)
                    {
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(
                           string.Empty,
                           MessageHelperService.GetMessage("MESSAGE_ERROR_014"),
                           MessageHelperService.GetMessage("MESSAGE_INFO_001"));

                        await ExecuteLogOut();
                        SetNotAuthorized();
                    }
                    else
                    {
                        // Builds the dial code list from the entity's own Countries list; the
                        // phone and mobile lookups below both use it.
                        var organizeDialcode = new OrganizeDialCode();
                        var countryEntities = new SmartObservableCollection<Entities.SeafarerProfile.CountryEntity>(this.HomeAllotmentDetailedEntity.Countries);
                        var dialcodes = organizeDialcode.OrganizeDialCodes(countryEntities);
                        // With a phone country id, the dial code whose CountryId matches is
                        // inserted. For example, dial code "63" and a stripped number "5551234"
                        // give "+635551234". If nothing matches, FirstOrDefault gives null, which
                        // concatenates as empty, giving "+5551234". If the stripped number is
                        // empty, the result is an empty string.
                        if (this.HomeAllotmentDetailedEntity.PhoneCountryId != null)
                        {
                            var CountryCode = dialcodes.Where(c => c.CountryId == this.HomeAllotmentDetailedEntity.PhoneCountryId).Select(d => d.DialCode).FirstOrDefault();
                            this.HomeAllotmentDetailedEntity.PhoneNumber = !_valueHelper.IsStringEmpty(_stringHelper.RemoveSpecialCharacters(this.HomeAllotmentDetailedEntity.PhoneNumber)) ? "+" + CountryCode + _stringHelper.RemoveSpecialCharacters(this.HomeAllotmentDetailedEntity.PhoneNumber) : string.Empty;
                        }
                        else
                        {
                            // Without a country id, the stripped number only gets a "+" prefix, or
                            // becomes empty if nothing is left after stripping.
                            this.HomeAllotmentDetailedEntity.PhoneNumber = !_valueHelper.IsStringEmpty(_stringHelper.RemoveSpecialCharacters(this.HomeAllotmentDetailedEntity.PhoneNumber)) ? "+" + _stringHelper.RemoveSpecialCharacters(this.HomeAllotmentDetailedEntity.PhoneNumber) : string.Empty;

                        }

                        // Mobile number follows the same rules as the phone number, using
                        // MobilePhoneCountryId.
                        if (this.HomeAllotmentDetailedEntity.MobilePhoneCountryId != null)
                        {
                            var CountryCode = dialcodes.Where(c => c.CountryId == this.HomeAllotmentDetailedEntity.MobilePhoneCountryId).Select(d => d.DialCode).FirstOrDefault();
                            this.HomeAllotmentDetailedEntity.MobileNumber = !_valueHelper.IsStringEmpty(_stringHelper.RemoveSpecialCharacters(this.HomeAllotmentDetailedEntity.MobileNumber)) ? "+" + CountryCode + _stringHelper.RemoveSpecialCharacters(this.HomeAllotmentDetailedEntity.MobileNumber) : string.Empty;
                        }
                        else
                        {
                            this.HomeAllotmentDetailedEntity.MobileNumber = !_valueHelper.IsStringEmpty(_stringHelper.RemoveSpecialCharacters(this.HomeAllotmentDetailedEntity.MobileNumber)) ? "+" + _stringHelper.RemoveSpecialCharacters(this.HomeAllotmentDetailedEntity.MobileNumber) : string.Empty;

                        }


                        // A single space rather than an empty string is used when the flag is
                        // null, the same as for the amount below.
                        this.lblSelfAllotment = this.HomeAllotmentDetailedEntity.IsSelfAllotee == null ? " " : _valueHelper.IsYesOrNoNullable(this.HomeAllotmentDetailedEntity.IsSelfAllotee);
                        // AmountBreakdown is read through .Value, so the null-or-default check
                        // must come first.
                        this.AmountBreakdown = _valueHelper.IsNullOrDefault(this.HomeAllotmentDetailedEntity.AmountBreakdown) ? " " : _stringFormatterHelper.FormatWithDecimalPlaces(this.HomeAllotmentDetailedEntity.AmountBreakdown.Value);

                        // Replaces any Relationship passed in the navigation parameters with the
                        // name resolved from the entity's FamilyRelationships list by id.
                        this.Relationship = _commonFinder.GetItemFamilyRelationshipNameWithIdIfNotNull
                        (this.HomeAllotmentDetailedEntity.FamilyRelationships,
                            this.HomeAllotmentDetailedEntity.FamilyRelationshipID);

                        this.Bank = _commonFinder.GetItemBankNameWithIdIfNotNull
                        (this.HomeAllotmentDetailedEntity.Banks,
                            this.HomeAllotmentDetailedEntity.BankId);

                        this.Country = _commonFinder.GetItemCountryItemWithIdIfNotNull
                        (this.HomeAllotmentDetailedEntity.Countries,
                            this.HomeAllotmentDetailedEntity.CountryId);
                    }

                }

            }

            finally
            {
                // Runs on every exit path, including the offline, status 100 and 401 branches, so
                // the busy indicator is cleared and the detail section is shown in all of them.
                IsBusy = false;
                HomeAllotmentDetailIsVisble = true;
            }

        }
        /// <summary>
        /// Only defers to the base class; all loading happens in OnNavigatedTo.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }

        #endregion
    }
}
