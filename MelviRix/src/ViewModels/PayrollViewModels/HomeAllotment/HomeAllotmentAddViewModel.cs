/*
 * Drives the page where a seafarer adds a home allotment recipient. It collects the form, checks
 * it and sends it to the home allotment manager. On a fresh navigation, OnNavigatedTo reads the
 * profile parameters, resets the mode and amount fields, checks connectivity and runs
 * InitializeItems. InitializeItems first loads lookup lists and details through OrganizeItems,
 * then fills the form for the current mode; the self-allotment toggle repeats that sequence.
 * Picker indexes drive the label texts that save validates, while the selected-item properties
 * supply the IDs that save sends. All four paths that navigate back pass the same five profile
 * parameters.
 */
using MelviRix.Common.CommonServices;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Entities.CommonEntities.Bank;
using MelviRix.Entities.CommonEntities.Currency;
using MelviRix.Entities.HomeAllotment.AddHomeAllottee;
using MelviRix.Entities.Models.HomeAllotment;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Helpers;
using MelviRix.Helpers.ValueHelpers;
using MelviRix.Managers.Notification;
using MelviRix.Managers.Payroll.HomeAllotment;
using MelviRix.Models.CommonModels;
using MelviRix.Models.HomeAllotment;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MelviRix.ViewModels.PayrollViewModels.HomeAllotment
{
    /// <summary>
    /// Screen for adding a home allotment recipient. Self-allotment pre-fills the seafarer's own
    /// profile and locks the fields that already have values. Other recipients start from a blank
    /// form.
    /// </summary>
    public class HomeAllotmentAddViewModel : BaseViewModel, INavigationAware
    {
        // Services
        private readonly IPinStorage _pinStorage;
        private readonly IValueHelper _valueHelper;
        private readonly IHomeAllotmentManager _homeAllotmentManager;
        private readonly IStringHelper _stringHelper;
        private readonly IValidateService _validateService;
        private readonly INetworkConnectivity _networkConnectivity;


        /// <summary>
        /// Comes from the IsPrimary navigation parameter. On each fresh visit it decides the Order
        /// value sent with the new allottee.
        /// </summary>
        public bool IsPrimary { get; set; }
        /// <summary>
        /// Set to 1 when IsPrimary is true and to 2 otherwise. It is recomputed on every fresh
        /// navigation and copied as-is into the save model.
        /// </summary>
        public int Order { get; set; }

        // Constants
        private const int defaultSelfAllotteeID = 12;
        /// <summary>
        /// Compared with CurrencyID, not with the display name, when OrganizeItems preselects the
        /// default currency.
        /// </summary>
        private const string defaultPaymentModeType = "USD";
        private const string defaultCountry = "Philippines";
        /// <summary>
        /// The two Order values: primary allottees get primaryOrder and all others get
        /// secondaryOrder.
        /// </summary>
        private const int primaryOrder = 1;
        private const int secondaryOrder = 2;
        private const int negCtr = -1;
        /// <summary>
        /// Used in three ways: as the dial code that picks the default country, as the dial code
        /// both phone pickers default to, and as the prefix stripped from stored numbers in
        /// OrganizeDialCodes.
        /// </summary>
        private const int defaultDialCode = 63;

        //Parameter
        private int? allotteeID;

        /// <summary>
        /// Stores the page-specific services and passes the four shared services to the base view
        /// model. No data is loaded here, because loading waits for OnNavigatedTo, which has the
        /// username needed for the lookup request.
        /// </summary>
        public HomeAllotmentAddViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            IPinStorage pinStorage,
            IValueHelper valueHelper,
            IHomeAllotmentManager homeAllotmentManager,
            IStringHelper stringHelper,
            IValidateService validateService,
            INetworkConnectivity networkConnectivity) : base
                (navigationService, pageDialogService, messageHelperService, notificationManager)
        {
            _pinStorage = pinStorage;
            _valueHelper = valueHelper;
            _homeAllotmentManager = homeAllotmentManager;
            _stringHelper = stringHelper;
            _validateService = validateService;
            _networkConnectivity = networkConnectivity;

            // Records an App Center analytics event each time an instance is constructed.
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Home Allotment Add Page has been accessed");

        }

        #region -- Public properties --
        private bool _IsBusy;
        /// <summary>
        /// Raised while the page loads or saves. The fill helpers set and clear it themselves, so
        /// it can drop to false before their caller finishes. Each caller's finally block then
        /// clears it again.
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty(ref _IsBusy, value); }
        }

        private string _Username;
        /// <summary>
        /// Received as the UserName parameter. It goes to the manager for the lookup request and
        /// into the saved model, and it is handed back under the same key when leaving.
        /// </summary>
        public string Username
        {
            get { return _Username; }
            set { SetProperty(ref _Username, value); }
        }

        private string _UserID;
        /// <summary>
        /// Received under the SeafarerID key and returned under that same key on every navigation
        /// back. It is not sent with the saved allottee.
        /// </summary>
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

        private bool _IsSelfAllotmentToggled;
        /// <summary>
        /// The toggle command reads this value after it has changed. It must therefore be updated
        /// before SelfAllotmentToggleCommand runs, or the reload would fetch and fill the previous
        /// mode.
        /// </summary>
        public bool IsSelfAllotmentToggled
        {
            get { return _IsSelfAllotmentToggled; }
            set
            {
                SetProperty(ref _IsSelfAllotmentToggled, value);
                // Keeps the yes/no label in step with the toggle on every assignment, including
                // the reset on navigation.
                lblSelfAllotment = _valueHelper.IsYesOrNo(_IsSelfAllotmentToggled);
            }
        }

        private string _lblSelfAllotment;
        /// <summary>
        /// Holds the text returned by IValueHelper.IsYesOrNo. Only the toggle setter writes it.
        /// </summary>
        public string lblSelfAllotment
        {
            get { return _lblSelfAllotment; }
            set { SetProperty(ref _lblSelfAllotment, value); }
        }

        /// <summary>
        /// Icon glyph shown by the page; it is a fixed code point.
        /// </summary>
        public string Icon => "\uf110";

        private string _entryAmountBreakdown;
        public string entryAmountBreakdown
        {
            get { return _entryAmountBreakdown; }
            set { SetProperty(ref _entryAmountBreakdown, value); }
        }

        private string _entryAccountNo;
        /// <summary>
        /// Save requires the account number to be non-empty and numeric. Unlike the phone numbers,
        /// it is sent exactly as typed, without removing special characters.
        /// </summary>
        public string entryAccountNo
        {
            get { return _entryAccountNo; }
            set { SetProperty(ref _entryAccountNo, value); }
        }

        private bool _entryAddressIsVisible;
        /// <summary>
        /// Paired with lblStreetAddressIsVisible. Both fill methods always set the two flags to
        /// opposite values, so either the editable entry or the read-only label is shown, never
        /// both.
        /// </summary>
        public bool entryAddressIsVisible
        {
            get { return _entryAddressIsVisible; }
            set { SetProperty(ref _entryAddressIsVisible, value); }
        }

        private bool _lblStreetAddressIsVisible;
        public bool lblStreetAddressIsVisible
        {
            get { return _lblStreetAddressIsVisible; }
            set { SetProperty(ref _lblStreetAddressIsVisible, value); }
        }

        private SmartObservableCollection<FamilyRelationshipEntity> _FamilyRelationships;
        /// <summary>
        /// Stays null until OrganizeItems succeeds. SelectedFamilyRelationshipIndex indexes into
        /// this list, so setting a non-negative index before the list exists throws.
        /// </summary>
        public SmartObservableCollection<FamilyRelationshipEntity> FamilyRelationships
        {
            get { return _FamilyRelationships; }
            set { SetProperty(ref _FamilyRelationships, value); }
        }

        private bool _lblRelationshipIconIsVisible = true;
        /// <summary>
        /// Starts visible. Self mode hides it and greys the relationship label; other-recipient
        /// mode shows it again in black.
        /// </summary>
        public bool lblRelationshipIconIsVisible
        {
            get => _lblRelationshipIconIsVisible;
            set { SetProperty(ref _lblRelationshipIconIsVisible, value); }
        }

        private Color _lblRelationshipColor = Color.Black;
        public Color lblRelationshipColor
        {
            get => _lblRelationshipColor;
            set { SetProperty(ref _lblRelationshipColor, value); }
        }

        private string _lblRelationship;
        /// <summary>
        /// Only the index setter writes this label, and save requires it to be non-empty. Assigning
        /// SelectedFamilyRelationship directly, as both fill methods do, does not update it.
        /// </summary>
        public string lblRelationship
        {
            get { return _lblRelationship; }
            set { SetProperty(ref _lblRelationship, value); }
        }

        private FamilyRelationshipEntity _SelectedFamilyRelationship;
        /// <summary>
        /// Its FamilyRelationshipID is what save sends as RelationId. The label above is only used
        /// for the non-empty check.
        /// </summary>
        public FamilyRelationshipEntity SelectedFamilyRelationship
        {
            get { return _SelectedFamilyRelationship; }
            // Null is ignored, so the nulls assigned in the toggle command leave the previous
            // selection in place until OrganizeItems picks new defaults.
            set { if (value != null) SetProperty(ref _SelectedFamilyRelationship, value); }
        }

        private int _SelectedFamilyRelationshipIndex;
        public int SelectedFamilyRelationshipIndex
        {
            get { return _SelectedFamilyRelationshipIndex; }
            set
            {
                SetProperty(ref _SelectedFamilyRelationshipIndex, value);
                // An index of -1 means no selection. The label then keeps its last value rather
                // than clearing.
                if (_SelectedFamilyRelationshipIndex > -1)
                    lblRelationship = FamilyRelationships[_SelectedFamilyRelationshipIndex].FamilyRelationship;
            }
        }

        private bool _IsRelationshipPickerEnabled;
        /// <summary>
        /// False in self mode, so the relationship stays fixed; true for other recipients.
        /// </summary>
        public bool IsRelationshipPickerEnabled
        {
            get { return _IsRelationshipPickerEnabled; }
            set { SetProperty(ref _IsRelationshipPickerEnabled, value); }
        }

        private bool _IsPhoneEnabled;
        /// <summary>
        /// In self mode this is true only when the profile landline or its dial code came out
        /// empty, so existing numbers cannot be edited. For other recipients it is always true.
        /// </summary>
        public bool IsPhoneEnabled
        {
            get { return _IsPhoneEnabled; }
            set { SetProperty(ref _IsPhoneEnabled, value); }
        }

        private bool _lblPhoneCountryOptionsIconIsVisible;
        /// <summary>
        /// Every fill path sets this to false, so the landline country icon is hidden in both
        /// modes.
        /// </summary>
        public bool lblPhoneCountryOptionsIconIsVisible
        {
            get => _lblPhoneCountryOptionsIconIsVisible;
            set { SetProperty(ref _lblPhoneCountryOptionsIconIsVisible, value); }
        }

        private Color _PhoneDialCodeColor = Color.Black;
        /// <summary>
        /// Starts black. In this class it is only ever changed to light gray: when a self-mode
        /// landline is locked, and in other-recipient mode.
        /// </summary>
        public Color PhoneDialCodeColor
        {
            get { return _PhoneDialCodeColor; }
            set { SetProperty(ref _PhoneDialCodeColor, value); }
        }

        private bool _lblMobilePhoneCountryOptionsIconIsVisible;
        /// <summary>
        /// Follows the same pattern as the landline icon flag: every fill path sets it to false.
        /// </summary>
        public bool lblMobilePhoneCountryOptionsIconIsVisible
        {
            get => _lblMobilePhoneCountryOptionsIconIsVisible;
            set { SetProperty(ref _lblMobilePhoneCountryOptionsIconIsVisible, value); }
        }

        private Color _MobilePhoneDialCodeColor = Color.Black;
        /// <summary>
        /// Starts black. It turns light gray when a self-mode mobile number is locked and in
        /// other-recipient mode.
        /// </summary>
        public Color MobilePhoneDialCodeColor
        {
            get => _MobilePhoneDialCodeColor;
            set { SetProperty(ref _MobilePhoneDialCodeColor, value); }
        }

        private bool _IsMobilePhoneEnabled;
        public bool IsMobilePhoneEnabled
        {
            get { return _IsMobilePhoneEnabled; }
            set { SetProperty(ref _IsMobilePhoneEnabled, value); }
        }

        private SmartObservableCollection<DialCodesModel> _DialCodes;
        /// <summary>
        /// Rebuilt by OrganizeDialCodes from Countries, keeping their order. The list is therefore
        /// sorted by country name, and the dial-code index setters read from it.
        /// </summary>
        public SmartObservableCollection<DialCodesModel> DialCodes
        {
            get { return _DialCodes; }
            set { SetProperty(ref _DialCodes, value); }
        }

        private int _SelectedDialCodePhoneIndex;
        /// <summary>
        /// For example, if DialCodes[4].DialCode is "63", index 4 sets PhoneDialCode to "+63".
        /// SelectedDialCodePhone, which save reads, is not changed by this setter.
        /// </summary>
        public int SelectedDialCodePhoneIndex
        {
            get { return _SelectedDialCodePhoneIndex; }
            set
            {
                SetProperty(ref _SelectedDialCodePhoneIndex, value);
                if (_SelectedDialCodePhoneIndex > -1)
                    PhoneDialCode = $"+{DialCodes[_SelectedDialCodePhoneIndex].DialCode}";
            }
        }

        private bool _IsPhonePickerEnabled;
        /// <summary>
        /// Disabled in self mode and enabled for other recipients. In self mode the landline dial
        /// code therefore stays at whatever OrganizeDialCodes chose.
        /// </summary>
        public bool IsPhonePickerEnabled
        {
            get { return _IsPhonePickerEnabled; }
            set { SetProperty(ref _IsPhonePickerEnabled, value); }
        }

        private bool _IsMobilePhonePickerEnabled;
        public bool IsMobilePhonePickerEnabled
        {
            get { return _IsMobilePhonePickerEnabled; }
            set { SetProperty(ref _IsMobilePhonePickerEnabled, value); }
        }

        private string _entryPhone;
        /// <summary>
        /// Optional local part of the landline. OrganizeDialCodes fills it from the profile, and
        /// other-recipient mode clears it. Save removes special characters before sending it.
        /// </summary>
        public string entryPhone
        {
            get { return _entryPhone; }
            set { SetProperty(ref _entryPhone, value); }
        }

        private string _PhoneDialCode;
        /// <summary>
        /// Display text such as "+63". Save requires it to be non-empty, even when the landline
        /// itself is blank, but the country actually sent comes from
        /// SelectedDialCodePhone.CountryId.
        /// </summary>
        public string PhoneDialCode
        {
            get { return _PhoneDialCode; }
            set { SetProperty(ref _PhoneDialCode, value); }
        }

        private int _SelectedDialCodeMobilePhoneIndex;
        /// <summary>
        /// Same mapping as the landline index: a valid index turns DialCodes[index].DialCode into
        /// "+code" in MobilePhoneDialCode.
        /// </summary>
        public int SelectedDialCodeMobilePhoneIndex
        {
            get { return _SelectedDialCodeMobilePhoneIndex; }
            set
            {
                SetProperty(ref _SelectedDialCodeMobilePhoneIndex, value);
                if (_SelectedDialCodeMobilePhoneIndex > -1)
                    MobilePhoneDialCode = $"+{DialCodes[_SelectedDialCodeMobilePhoneIndex].DialCode}";
            }
        }

        private string _MobilePhoneDialCode;
        /// <summary>
        /// The toggle empties it before reloading, and OrganizeDialCodes always sets it again. It
        /// becomes "+" alone when DialCodes has no "63" entry.
        /// </summary>
        public string MobilePhoneDialCode
        {
            get { return _MobilePhoneDialCode; }
            set { SetProperty(ref _MobilePhoneDialCode, value); }
        }

        private string _entryMobilePhone;
        /// <summary>
        /// Required for save and checked with ValidateIsNumeric. Special characters are removed
        /// before it is sent.
        /// </summary>
        public string entryMobilePhone
        {
            get { return _entryMobilePhone; }
            set { SetProperty(ref _entryMobilePhone, value); }
        }

        private DialCodesModel _SelectedDialCodeMobilePhone;
        /// <summary>
        /// Its CountryId is sent as UserMobilePhoneCountryId. Because null is ignored, an unmatched
        /// lookup in OrganizeDialCodes leaves the previous selection in place.
        /// </summary>
        public DialCodesModel SelectedDialCodeMobilePhone
        {
            get { return _SelectedDialCodeMobilePhone; }
            set
            {
                if (value != null)
                    SetProperty(ref _SelectedDialCodeMobilePhone, value);
            }
        }

        private DialCodesModel _SelectedDialCodePhone;
        /// <summary>
        /// Its CountryId is sent as UserPhoneCountryId even when the landline is blank. Null is
        /// ignored here too.
        /// </summary>
        public DialCodesModel SelectedDialCodePhone
        {
            get { return _SelectedDialCodePhone; }
            set
            {
                if (value != null)
                    SetProperty(ref _SelectedDialCodePhone, value);
            }
        }

        private SmartObservableCollection<CountryEntity> _Countries;
        /// <summary>
        /// Sorted by name in OrganizeItems. OrganizeDialCodes walks this list, so Countries must be
        /// set before it runs.
        /// </summary>
        public SmartObservableCollection<CountryEntity> Countries
        {
            get { return _Countries; }
            set { SetProperty(ref _Countries, value); }
        }

        private string _lblCountry;
        /// <summary>
        /// Only SelectedCountryIndex writes this label, and save requires it to be non-empty.
        /// </summary>
        public string lblCountry
        {
            get { return _lblCountry; }
            set { SetProperty(ref _lblCountry, value); }
        }

        private Color _lblCountryColor = Color.Black;
        public Color lblCountryColor
        {
            get => _lblCountryColor;
            set { SetProperty(ref _lblCountryColor, value); }
        }

        private bool _lblCountryOptionsIconIsVisible = true;
        public bool lblCountryOptionsIconIsVisible
        {
            get => _lblCountryOptionsIconIsVisible;
            set { SetProperty(ref _lblCountryOptionsIconIsVisible, value); }
        }

        private int _SelectedCountryIndex;
        /// <summary>
        /// Indexes into the name-sorted Countries, so the index must refer to that sorted order,
        /// not to the order of the server response.
        /// </summary>
        public int SelectedCountryIndex
        {
            get { return _SelectedCountryIndex; }
            set
            {
                SetProperty(ref _SelectedCountryIndex, value);
                if (_SelectedCountryIndex > -1)
                    lblCountry = Countries[_SelectedCountryIndex].CountryName;
            }
        }

        private CountryEntity _SelectedCountry;
        /// <summary>
        /// Unlike most selected-item properties, this setter accepts null. The toggle therefore
        /// really clears it, and OrganizeItems sets it again from the dial code match.
        /// </summary>
        public CountryEntity SelectedCountry
        {
            get { return _SelectedCountry; }
            set { SetProperty(ref _SelectedCountry, value); }
        }

        private bool _IsCountryPickedEnabled;
        /// <summary>
        /// False in self mode and true for other recipients. In both modes the country label is
        /// grey and its options icon is hidden.
        /// </summary>
        public bool IsCountryPickedEnabled
        {
            get { return _IsCountryPickedEnabled; }
            set { SetProperty(ref _IsCountryPickedEnabled, value); }
        }

        private SmartObservableCollection<BankEntity> _Banks;
        /// <summary>
        /// Replaced by OrganizeItems with the response's banks sorted by name.
        /// </summary>
        public SmartObservableCollection<BankEntity> Banks
        {
            get { return _Banks; }
            set { SetProperty(ref _Banks, value); }
        }

        private string _lblBank;
        /// <summary>
        /// The toggle empties it, and only SelectedBankIndex sets it again. Until a bank is picked
        /// by index, save's non-empty check fails.
        /// </summary>
        public string lblBank
        {
            get { return _lblBank; }
            set { SetProperty(ref _lblBank, value); }
        }

        private int _SelectedBankIndex;
        public int SelectedBankIndex
        {
            get { return _SelectedBankIndex; }
            set
            {
                SetProperty(ref _SelectedBankIndex, value);
                if (_SelectedBankIndex > -1)
                    lblBank = Banks[_SelectedBankIndex].BankName;
            }
        }

        private BankEntity _SelectedBank;
        /// <summary>
        /// Accepts null. OrganizeItems sets it to the first bank in name order, or to null when the
        /// response has no banks. Save sends its BankId.
        /// </summary>
        public BankEntity SelectedBank
        {
            get { return _SelectedBank; }
            set { SetProperty(ref _SelectedBank, value); }
        }

        private SmartObservableCollection<CurrenciesModel> _Currencies;
        /// <summary>
        /// Built by arrangeCurrencies and sorted by currency code.
        /// </summary>
        public SmartObservableCollection<CurrenciesModel> Currencies
        {
            get { return _Currencies; }
            set { SetProperty(ref _Currencies, value); }
        }

        private string _lblCurrency;
        /// <summary>
        /// Holds the bare CurrencyID of the picked entry, for example "USD", not the "USD (name)"
        /// display text.
        /// </summary>
        public string lblCurrency
        {
            get { return _lblCurrency; }
            set { SetProperty(ref _lblCurrency, value); }
        }

        private int _SelectedCurrencyIndex;
        public int SelectedCurrencyIndex
        {
            get { return _SelectedCurrencyIndex; }
            set
            {
                SetProperty(ref _SelectedCurrencyIndex, value);
                if (_SelectedCurrencyIndex > -1)
                    lblCurrency = Currencies[_SelectedCurrencyIndex].CurrencyID;
            }
        }

        private CurrenciesModel _SelectedCurrency;
        /// <summary>
        /// Null is ignored. OrganizeItems preselects the USD entry, and save sends its CurrencyID
        /// as PaymentMode.
        /// </summary>
        public CurrenciesModel SelectedCurrency
        {
            get { return _SelectedCurrency; }
            set { if (value != null) SetProperty(ref _SelectedCurrency, value); }
        }


        private HomeAllotmentUIAddModel _HomeAllotmentAddFields;
        /// <summary>
        /// Replaced as a whole by each fill method. Save reads the names, address, city and zip
        /// from it, and it also carries the per-field enabled flags that the fill methods set.
        /// </summary>
        public HomeAllotmentUIAddModel HomeAllotmentAddFields
        {
            get { return _HomeAllotmentAddFields; }
            set { SetProperty(ref _HomeAllotmentAddFields, value); }
        }

        private HomeAllotmentSelfDetailedEntity _detailedEntity;
        /// <summary>
        /// Latest manager response. arrangeCurrencies, OrganizeDialCodes and OrganizeAllotteeItem
        /// read it, so they depend on OrganizeItems having stored it first.
        /// </summary>
        public HomeAllotmentSelfDetailedEntity detailedEntity
        {
            get { return _detailedEntity; }
            set { SetProperty(ref _detailedEntity, value); }
        }

        /// <summary>
        /// Looked up again through the message helper on every read.
        /// </summary>
        public string TemplateTitle => this.MessageHelperService.GetMessage("HOME_ALLOTMENT_ADD_VIEW_TITLE_001");

        #endregion


        #region -- Public Commands --

        DelegateCommand _SelfAllotmentToggleCommand;
        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public DelegateCommand SelfAllotmentToggleCommand => _SelfAllotmentToggleCommand ?? (_SelfAllotmentToggleCommand = new DelegateCommand(ExecuteSelfAllotmentToggleCommand));
        /// <summary>
        /// Toggling clears the previous selections and labels, reloads the lookup lists for the new
        /// mode, and then fills the form for that mode. Lists must be loaded first, because the
        /// fill steps select from them.
        /// </summary>
        async void ExecuteSelfAllotmentToggleCommand()
        {
            // The setters that ignore null keep their old values here. Only SelectedBank and
            // SelectedCountry are actually cleared by these assignments.
            SelectedBank = null;
            SelectedCountry = null;
            SelectedCurrency = null;
            SelectedDialCodeMobilePhone = null;
            SelectedDialCodePhone = null;
            SelectedFamilyRelationship = null;
            // Emptied labels fail save's non-empty checks until the reload and the pickers set
            // them again.
            lblBank = string.Empty;
            MobilePhoneDialCode = string.Empty;
            PhoneDialCode = string.Empty;
            try
            {
                IsBusy = true;
                // OrganizeItems sends the new toggle value, so the lists and details it fetches
                // match the mode just chosen.
                await OrganizeItems();

                if (IsSelfAllotmentToggled)
                {
                    OrganizeAllotteeItem();
                }
                else
                {
                    OrganizeIsNotSelfAlotteeItems();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
        DelegateCommand _BackCommand;
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));
        /// <summary>
        /// Asks for confirmation before leaving. The profile values are passed back so the previous
        /// page can redisplay them.
        /// </summary>
        async void ExecuteBackCommand()
        {
            // DisplayAlertAsync with both accept and cancel texts returns true only for the accept
            // button. On cancel the page stays as it is.
            if (await this.PageDialogService.DisplayAlertAsync(
                this.MessageHelperService.GetMessage("HOME_ALLOTMENT_ADD_VIEW_DISPLAY_ALERT_001"),
                this.MessageHelperService.GetMessage("HOME_ALLOTMENT_ADD_VIEW_DISPLAY_ALERT_002"),
                this.MessageHelperService.GetMessage("HOME_ALLOTMENT_ADD_VIEW_DISPLAY_ALERT_003"),
                this.MessageHelperService.GetMessage("HOME_ALLOTMENT_ADD_VIEW_DISPLAY_ALERT_004")))
            {
                NavigationParameters navigationParameters = new NavigationParameters();
                navigationParameters.Add("DisplayedName", this.DisplayName);
                navigationParameters.Add("ProfilePicture", this.ProfileImage);
                navigationParameters.Add("CountryCode", this.CountryCode);
                navigationParameters.Add("SeafarerID", this.UserID);
                navigationParameters.Add("UserName", this.Username);
                // The previous page receives these values through its navigation parameters.
                await this.NavigationService.GoBackAsync(navigationParameters);
            }

        }

        DelegateCommand _SaveCommand;
        public DelegateCommand SaveCommand => _SaveCommand ?? (_SaveCommand = new DelegateCommand(ExecuteSaveCommand));
        /// <summary>
        /// Runs two silent checks, builds a HomeAllotmentAddModel from the entries and selected
        /// items, sends it once through AddAllottee, and then acts on the returned status.
        /// </summary>
        async void ExecuteSaveCommand()
        {
            try
            {
                // The landline is optional, but when it is entered it must be numeric, or save
                // stops here with no message.
                if (!_valueHelper.IsStringEmpty(entryPhone))
                {
                    if (!_validateService.ValidateIsNumeric(entryPhone))
                    {
                        return;
                    }
                }

                // Save needs every listed field non-empty, including middle name, both dial codes
                // and mobile number. The amount must parse as a double, and the account and mobile
                // numbers must be numeric. Otherwise the method returns with no message and
                // nothing is sent.
                if ((!_valueHelper.IsStringEmpty(PhoneDialCode) && (
                    !_valueHelper.IsStringEmpty(HomeAllotmentAddFields.FirstName) && !_valueHelper.IsStringEmpty(HomeAllotmentAddFields.LastName) && !_valueHelper.IsStringEmpty(HomeAllotmentAddFields.MiddleName) &&
                    !_valueHelper.IsStringEmpty(lblCurrency) && !_valueHelper.IsStringEmpty(MobilePhoneDialCode) && !_valueHelper.IsStringEmpty(entryMobilePhone) &&
                    !_valueHelper.IsStringEmpty(lblBank) && !_valueHelper.IsStringEmpty(HomeAllotmentAddFields.StreetAddress) && !_valueHelper.IsStringEmpty(HomeAllotmentAddFields.City) &&
                    !_valueHelper.IsStringEmpty(entryAccountNo) && !_valueHelper.IsStringEmpty(entryAmountBreakdown) && !_valueHelper.IsStringEmpty(lblCountry) &&
                    !_valueHelper.IsStringEmpty(lblRelationship) && _validateService.ValidateIsNumericDouble(entryAmountBreakdown)
                    && _validateService.ValidateIsNumeric(entryAccountNo) && _validateService.ValidateIsNumeric(entryMobilePhone))))
                {
                    // The checks above read the label texts, but the model reads the selected
                    // items. A label and its selection therefore have to agree, or the wrong ID is
                    // sent. Phone and mobile numbers are stripped of special characters, and a
                    // null result becomes an empty string. allotteeID goes out as
                    // SeafarerHomeAllotmentId.
                    IsBusy = true;

                    // This reads members of the selected currency, relationship, dial codes,
                    // country and bank. A null selection throws here. The finally block still
                    // clears IsBusy.
                    var entity = new HomeAllotmentAddModel
                    {
                        Username = this.Username,
                        SeafarerHomeAllotmentId = allotteeID,
                        FirstName = HomeAllotmentAddFields.FirstName,
                        LastName = HomeAllotmentAddFields.LastName,
                        PaymentMode = SelectedCurrency.CurrencyID,
                        AmountBreakdown = Convert.ToDouble(entryAmountBreakdown),
                        IsSelfAllotee = IsSelfAllotmentToggled,
                        RelationId = SelectedFamilyRelationship.FamilyRelationshipID,
                        Middlename = HomeAllotmentAddFields.MiddleName,
                        UserMobilePhoneCountryId = SelectedDialCodeMobilePhone.CountryId,
                        UserPhoneCountryId = SelectedDialCodePhone.CountryId,
                        Phone = _stringHelper.RemoveSpecialCharacters(entryPhone) ?? "",
                        MobilePhone = _stringHelper.RemoveSpecialCharacters(entryMobilePhone) ?? "",
                        StreetAddress = HomeAllotmentAddFields.StreetAddress,
                        City = HomeAllotmentAddFields.City,
                        ZipCode = HomeAllotmentAddFields.ZipCode,
                        CountryId = SelectedCountry.CountryId,
                        BankId = SelectedBank.BankId,
                        AccountNo = entryAccountNo,
                        Order = Order
                    };

                    var result = await _homeAllotmentManager.AddAllottee(entity);
                    // Only Success and ExceedLimit leave the page. Any other status shows an error
                    // and keeps the form, so the user can retry.
                    if (result.StatusCode == StatusCode.Success)
                    {
                        // The success alert uses MESSAGE_ERROR_011 with MESSAGE_INFO_001, the same
                        // pair OrganizeItems shows when loading fails.
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                        var navigationParameters = new NavigationParameters();
                        navigationParameters.Add("DisplayedName", this.DisplayName);
                        navigationParameters.Add("ProfilePicture", this.ProfileImage);
                        navigationParameters.Add("CountryCode", this.CountryCode);
                        navigationParameters.Add("SeafarerID", this.UserID);
                        navigationParameters.Add("UserName", this.Username);
                        await this.NavigationService.GoBackAsync(navigationParameters);
                        IsBusy = false;
                    }
                    else if (result.StatusCode == StatusCode.ExceedLimit)
                    {
                        // ExceedLimit also leaves the page after its alert, carrying the same five
                        // parameters as a successful save.
                        await PageDialogService.DisplayAlertAsync(
                        this.MessageHelperService.GetMessage("HOME_ALLOTMENT_ADD_VIEW_DISPLAY_ALERT_005"),
                        this.MessageHelperService.GetMessage("HOME_ALLOTMENT_ADD_VIEW_DISPLAY_ALERT_006"),
                        this.MessageHelperService.GetMessage("HOME_ALLOTMENT_ADD_VIEW_DISPLAY_ALERT_008"));

                        var navigationParameters = new NavigationParameters();
                        navigationParameters.Add("DisplayedName", this.DisplayName);
                        navigationParameters.Add("ProfilePicture", this.ProfileImage);
                        navigationParameters.Add("CountryCode", this.CountryCode);
                        navigationParameters.Add("SeafarerID", this.UserID);
                        navigationParameters.Add("UserName", this.Username);
                        await this.NavigationService.GoBackAsync(navigationParameters);
                    }
                    else
                    {
                        await PageDialogService.DisplayAlertAsync(
                        this.MessageHelperService.GetMessage("HOME_ALLOTMENT_ADD_VIEW_DISPLAY_ALERT_009"),
                        this.MessageHelperService.GetMessage("HOME_ALLOTMENT_ADD_VIEW_DISPLAY_ALERT_007"),
                        this.MessageHelperService.GetMessage("HOME_ALLOTMENT_ADD_VIEW_DISPLAY_ALERT_008"));
                    }
                }
            }
            finally
            {
                // Clears IsBusy on every exit: the silent validation returns, each status branch,
                // and any exception thrown while the model is built or sent.
                IsBusy = false;
            }
        }
        #endregion


        #region -- Private helpers --

        /// <summary>
        /// Currency labels read like "USD (name)". The list is sorted by code, so picker indexes
        /// refer to the sorted order.
        /// </summary>
        private void arrangeCurrencies()
        {
            List<CurrenciesModel> currencies = new List<CurrenciesModel>();

            // Expects a currency list in the response; a null list throws here. It is only called
            // after a Success status.
            foreach (var currency in detailedEntity.Currencies)
            {
                // CurrencyID stays bare, so the later match against defaultPaymentModeType and the
                // lblCurrency text both use the plain code.
                currencies.Add(new CurrenciesModel { CurrencyID = currency.CurrencyID, CurrencyName = $"{currency.CurrencyID} ({currency.CurrencyName})" });
            }

            // OrderBy on strings uses the default comparer, which compares by the current culture.
            Currencies = new SmartObservableCollection<CurrenciesModel>(currencies.OrderBy(c => c.CurrencyID).ToList());

        }

        /// <summary>
        /// Loads the lookup lists and the seafarer's details for the current mode and allottee. The
        /// lists are sorted by name, so every picker index refers to sorted order.
        /// </summary>
        async Task OrganizeItems()
        {
            // The request carries the username, the allottee ID and the mode, so each toggle
            // fetches a fresh set of lists and profile details for that mode.
            var currentAllotteeList = await _homeAllotmentManager.GetAllotteeItemsWithoutAllotteeID(this.Username, this.allotteeID, this.IsSelfAllotmentToggled);
            this.detailedEntity = currentAllotteeList;
            // On a failed status no list is rebuilt. The method alerts, navigates back with the
            // profile parameters and leaves every collection as it was.
            if (detailedEntity.StatusCode != StatusCode.Success)
            {
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("DisplayedName", this.DisplayName);
                navigationParameters.Add("ProfilePicture", this.ProfileImage);
                navigationParameters.Add("CountryCode", this.CountryCode);
                navigationParameters.Add("SeafarerID", this.UserID);
                navigationParameters.Add("UserName", this.Username);
                await this.NavigationService.GoBackAsync(navigationParameters);
                IsBusy = false;
            }
            else
            {
                // Each rebuild replaces the previous collection. The index properties keep their
                // old numbers, which now point into the new lists.
                FamilyRelationships = new SmartObservableCollection<FamilyRelationshipEntity>(detailedEntity.FamilyRelationships.OrderBy(f => f.FamilyRelationship));

                Countries = new SmartObservableCollection<CountryEntity>(detailedEntity.Countries.OrderBy(c => c.CountryName));

                Banks = new SmartObservableCollection<BankEntity>(detailedEntity.Banks.OrderBy(b => b.BankName));

                arrangeCurrencies();

                // Dial codes are built from Countries, so this must run after Countries is set.
                OrganizeDialCodes();


                // The default country is the first one with dial code 63. If none matches, it is
                // null.
                SelectedCountry = Countries.Where(c => c.DialCode == defaultDialCode).FirstOrDefault();
                // The alphabetically first bank becomes the default, or null when the response
                // lists none.
                SelectedBank = Banks.FirstOrDefault();
                // The default currency is USD. If the list lacks it, the selection is left null.
                SelectedCurrency = Currencies.Where(crc => crc.CurrencyID == defaultPaymentModeType).FirstOrDefault();
            }
        }

        /// <summary>
        /// This runs on first navigation. The toggle command repeats the same sequence when the
        /// mode changes.
        /// </summary>
        async Task InitializeItems()
        {
            await OrganizeItems();

            if (IsSelfAllotmentToggled)
            {
                OrganizeAllotteeItem();
            }
            else
            {
                OrganizeIsNotSelfAlotteeItems();
            }
        }

        /// <summary>
        /// Each name, city and zip field is editable only when the profile value is blank, so
        /// existing profile data cannot be changed here.
        /// </summary>
        private void OrganizeAllotteeItem()
        {
            // IsBusy is cleared at the end of this method even while its caller is still running.
            // The caller's finally block clears it again.
            IsBusy = true;
            HomeAllotmentAddFields = new HomeAllotmentUIAddModel
            {
                FirstName = this.detailedEntity.FirstName,
                MiddleName = this.detailedEntity.MiddleName,
                LastName = this.detailedEntity.LastName,
                StreetAddress = this.detailedEntity.StreetAddress,
                City = this.detailedEntity.City,
                ZipCode = this.detailedEntity.ZipCode,
                IsFirstNameEnabled = string.IsNullOrWhiteSpace(this.detailedEntity.FirstName),
                IsLastNameEnabled = string.IsNullOrWhiteSpace(this.detailedEntity.LastName),
                IsMiddleNameEnabled = string.IsNullOrWhiteSpace(this.detailedEntity.MiddleName),
                IsCityEnabled = string.IsNullOrWhiteSpace(this.detailedEntity.City),
                IsZipCodeEnabled = string.IsNullOrWhiteSpace(this.detailedEntity.ZipCode)
            };

            // A blank street address is shown as an editable entry. Otherwise it is shown as a
            // read-only label.
            if (_valueHelper.IsStringEmpty(HomeAllotmentAddFields.StreetAddress))
            {
                lblStreetAddressIsVisible = false;
                // IsAddressEnabled is set only in this branch in self mode. When the read-only
                // label is shown, the flag keeps whatever value the new model started with.
                HomeAllotmentAddFields.IsAddressEnabled = true;
                entryAddressIsVisible = true;
            }
            else
            {
                lblStreetAddressIsVisible = true;
                entryAddressIsVisible = false;
            }

            // This relies on OrganizeDialCodes having already filled the phone entry and dial code
            // from the profile.
            if (_valueHelper.IsStringEmpty(entryPhone) || _valueHelper.IsStringEmpty(PhoneDialCode))
            {
                IsPhoneEnabled = true;
                lblPhoneCountryOptionsIconIsVisible = false;
            }
            else
            {
                IsPhoneEnabled = false;
                PhoneDialCodeColor = Color.LightGray;
                lblPhoneCountryOptionsIconIsVisible = false;
            }

            if (_valueHelper.IsStringEmpty(entryMobilePhone) || _valueHelper.IsStringEmpty(MobilePhoneDialCode))
            {
                IsMobilePhoneEnabled = true;
                lblMobilePhoneCountryOptionsIconIsVisible = false;
            }
            else
            {
                IsMobilePhoneEnabled = false;
                MobilePhoneDialCodeColor = Color.LightGray;
                lblMobilePhoneCountryOptionsIconIsVisible = false;
            }

            // The self relationship is fixed to ID 12, and its picker is disabled. If no
            // relationship has that ID, the selection stays as it was.
            SelectedFamilyRelationship = FamilyRelationships.Where(fr => fr.FamilyRelationshipID == defaultSelfAllotteeID).FirstOrDefault();

            // Every picker is locked in self mode, whether or not the profile supplied a value. An
            // empty profile number can be typed, but its dial code stays at the default that
            // OrganizeDialCodes chose.
            IsRelationshipPickerEnabled = false;

            IsPhonePickerEnabled = false;
            IsMobilePhonePickerEnabled = false;
            IsCountryPickedEnabled = false;
            lblCountryOptionsIconIsVisible = false;
            lblCountryColor = Color.LightGray;

            lblRelationshipIconIsVisible = false;
            lblRelationshipColor = Color.LightGray;

            IsBusy = false;

        }
        /// <summary>
        /// Clears every field for a recipient other than the seafarer and unlocks the name, address,
        /// relationship, dial code and country inputs.
        /// </summary>
        private void OrganizeIsNotSelfAlotteeItems()
        {
            // Raised and cleared inside this method, like in OrganizeAllotteeItem, so the caller's
            // busy state briefly drops before its finally block runs.
            IsBusy = true;
            HomeAllotmentAddFields = new HomeAllotmentUIAddModel
            {
                FirstName = string.Empty,
                MiddleName = string.Empty,
                LastName = string.Empty,
                StreetAddress = string.Empty,
                City = string.Empty,
                ZipCode = string.Empty,
                IsFirstNameEnabled = true,
                IsAddressEnabled = true,
                IsCityEnabled = true,
                IsLastNameEnabled = true,
                IsMiddleNameEnabled = true,
                IsZipCodeEnabled = true,
            };

            lblStreetAddressIsVisible = false;
            entryAddressIsVisible = true;

            IsRelationshipPickerEnabled = true;
            IsPhonePickerEnabled = true;
            IsMobilePhonePickerEnabled = true;

            IsCountryPickedEnabled = true;


            IsMobilePhoneEnabled = true;
            IsPhoneEnabled = true;
            // The pre-filled profile numbers from OrganizeDialCodes are cleared, because they
            // belong to the seafarer. The dial codes keep the default the pickers show.
            entryPhone = string.Empty;
            entryMobilePhone = string.Empty;
            PhoneDialCodeColor = Color.LightGray;
            lblPhoneCountryOptionsIconIsVisible = false;
            MobilePhoneDialCodeColor = Color.LightGray;
            lblMobilePhoneCountryOptionsIconIsVisible = false;


            lblRelationshipColor = Color.Black;
            lblRelationshipIconIsVisible = true;
            lblCountryColor = Color.LightGray;
            lblCountryOptionsIconIsVisible = false;

            // FamilyRelationships is null only if the lookup never loaded. In that case no default
            // relationship is chosen.
            if (this.FamilyRelationships != null)
            {
                // The first relationship in name order becomes the default. Null is ignored by the
                // setter, so an empty list keeps the previous selection.
                SelectedFamilyRelationship = FamilyRelationships.FirstOrDefault();
            }

            IsBusy = false;
        }

        /// <summary>
        /// Rebuilds the dial code list and splits the profile's mobile and landline numbers into a
        /// dial code and a local part.
        /// </summary>
        private void OrganizeDialCodes()
        {
            // Starts from a new empty list on each call, so repeated toggles rebuild the dial
            // codes instead of adding duplicates.
            DialCodes = new SmartObservableCollection<DialCodesModel>();

            string tempPhoneDialCode = string.Empty;
            string tempMobilePhoneDialCode = string.Empty;
            string fullMobileNumber = string.Empty;
            string fullPhoneNumber = string.Empty;

            string pureMobilePhoneNum = string.Empty;
            string purePhoneNum = string.Empty;
            // The mobile number is cleaned with RemoveSpecialCharacters and given a leading "+" in
            // both branches, whether or not the stored value is blank.
            if (!string.IsNullOrWhiteSpace(detailedEntity.MobileNumber))
            {
                pureMobilePhoneNum = _stringHelper.RemoveSpecialCharacters(detailedEntity.MobileNumber);
                fullMobileNumber = $"+{pureMobilePhoneNum}";
            }
            else
            {
                pureMobilePhoneNum = _stringHelper.RemoveSpecialCharacters(detailedEntity.MobileNumber);
                fullMobileNumber = $"+{pureMobilePhoneNum}";
            }

            if (!string.IsNullOrWhiteSpace(detailedEntity.PhoneNumber))
            {
                purePhoneNum = _stringHelper.RemoveSpecialCharacters(detailedEntity.PhoneNumber);
                fullPhoneNumber = $"+{purePhoneNum}";
            }
            else
            {
                purePhoneNum = _stringHelper.RemoveSpecialCharacters(detailedEntity.PhoneNumber);
                fullPhoneNumber = $"+{purePhoneNum}";
            }

            foreach (var c in Countries)
            {
                // Countries without a dial code are skipped. DialCodes is therefore a filtered
                // list whose indexes can differ from those in Countries.
                if (c.DialCode.HasValue)
                {
                    // For example, a country with dial code 7 gives DialCode "7" and the display
                    // text "(+7 CountryName)". The CountryId is kept so save can send it.
                    DialCodes.Add(new DialCodesModel { CountryId = c.CountryId, DialCode = c.DialCode.ToString(), DialCode_CountryName = $"(+{c.DialCode} {c.CountryName})" });
                }
            }

            if (!string.IsNullOrWhiteSpace(detailedEntity.MobileNumber))
            {
                // A stored "+63 912-345" becomes "63912345", then "+63912345". The matched prefix
                // is removed, leaving "912345", and dial code +63 is selected.
                if (fullMobileNumber.Contains($"+{defaultDialCode}"))
                {
                    tempMobilePhoneDialCode = $"{defaultDialCode}";
                    entryMobilePhone = fullMobileNumber.Replace("+" + tempMobilePhoneDialCode, "");
                    // When DialCodes has no "63" entry, FirstOrDefault returns null, and the
                    // setter then keeps the previous mobile dial code selection.
                    SelectedDialCodeMobilePhone = DialCodes.Where(d => d.DialCode == tempMobilePhoneDialCode).FirstOrDefault();
                    MobilePhoneDialCode = $"+{tempMobilePhoneDialCode}";
                }
                else
                {
                    // A number without the +63 prefix is shown as its full digit string, and the
                    // dial code still defaults to +63, or to "+" alone if the list has no 63
                    // entry.
                    tempMobilePhoneDialCode = DialCodes.Where(d => d.DialCode == $"{defaultDialCode}").Select(d => d.DialCode).FirstOrDefault();
                    entryMobilePhone = pureMobilePhoneNum;
                    SelectedDialCodeMobilePhone = DialCodes.Where(d => d.DialCode == $"{defaultDialCode}").FirstOrDefault();
                    MobilePhoneDialCode = $"+{tempMobilePhoneDialCode}";
                }
            }
            else
            {
                // With no stored number, the entry gets the cleaned value of the empty field, and
                // the dial code defaults to +63.
                tempMobilePhoneDialCode = DialCodes.Where(d => d.DialCode == $"{defaultDialCode}").Select(d => d.DialCode).FirstOrDefault();
                entryMobilePhone = pureMobilePhoneNum;
                SelectedDialCodeMobilePhone = DialCodes.Where(d => d.DialCode == $"{defaultDialCode}").FirstOrDefault();
                MobilePhoneDialCode = $"+{tempMobilePhoneDialCode}";
            }



            // The landline follows the same rules as the mobile number above.
            if (!string.IsNullOrWhiteSpace(detailedEntity.PhoneNumber))
            {
                if (fullPhoneNumber.Contains($"+{defaultDialCode}"))
                {
                    tempPhoneDialCode = $"{defaultDialCode}";
                    entryPhone = fullPhoneNumber.Replace("+" + tempPhoneDialCode, "");
                    SelectedDialCodePhone = DialCodes.Where(d => d.DialCode == tempMobilePhoneDialCode).FirstOrDefault();
                    PhoneDialCode = $"+{tempPhoneDialCode}";
                }
                else
                {
                    tempPhoneDialCode = DialCodes.Where(d => d.DialCode == $"{defaultDialCode}").Select(d => d.DialCode).FirstOrDefault();
                    entryPhone = purePhoneNum;
                    SelectedDialCodePhone = DialCodes.Where(d => d.DialCode == $"{defaultDialCode}").FirstOrDefault();
                    PhoneDialCode = $"+{tempPhoneDialCode}";
                }
            }
            else
            {
                tempPhoneDialCode = DialCodes.Where(d => d.DialCode == $"{defaultDialCode}").Select(d => d.DialCode).FirstOrDefault();
                entryPhone = purePhoneNum;
                SelectedDialCodePhone = DialCodes.Where(d => d.DialCode == $"{defaultDialCode}").FirstOrDefault();
                PhoneDialCode = $"+{tempPhoneDialCode}";
            }
        }

        #endregion



        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Prism calls this on every arrival. The reset, the parameter reads and the loading all
        /// sit inside the non-Back check and a try/finally that clears IsBusy.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Returning from a page pushed on top keeps the form as the user left it. Only a fresh
            // navigation resets and reloads it.
            if (this.NavigationMode != NavigationMode.Back)
            {
                try
                {
                    IsBusy = true;

                    // IsBusy is raised before this 200 ms pause, so the busy state shows during
                    // the wait.
                    await Task.Delay(200);
                    var displayAlert = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                    var displayAlertDesc = MessageHelperService.GetMessage("MESSAGE_INFO_002");
                    if (parameters.ContainsKey("SeafarerID"))
                    {
                        // Each cast assumes the value was added as a string. A value of another
                        // type throws InvalidCastException and skips the rest of the setup.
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
                        Username = (string)parameters["UserName"];
                    }
                    // IsPrimary keeps its previous value when the parameter is absent.
                    if (parameters.ContainsKey("IsPrimary"))
                    {
                        IsPrimary = (bool)parameters["IsPrimary"];
                    }

                    // For example, IsPrimary true gives Order 1, and false gives Order 2,
                    // including when the parameter never arrived and the property kept its
                    // default.
                    Order = IsPrimary ? primaryOrder : secondaryOrder;
                    // Every fresh visit starts in other-recipient mode with an empty account
                    // number and amount.
                    IsSelfAllotmentToggled = false;
                    // Account number and amount are not part of the lookup fill, so they are
                    // cleared here for each fresh visit.
                    entryAccountNo = string.Empty;
                    entryAmountBreakdown = string.Empty;
                    // With no connection, an alert is shown, then the same leave-confirmation as
                    // the back button, and nothing is loaded.
                    if (!_networkConnectivity.CheckConnection())
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(displayAlertDesc, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), displayAlert);
                        // ExecuteBackCommand is async void and is not awaited. This method returns
                        // and its finally block runs while the confirmation is still open. If the
                        // user cancels, the page stays with nothing loaded.
                        ExecuteBackCommand();
                        return;
                    }

                    // Assigning IsSelfAllotmentToggled above does not run the toggle command, so
                    // this call does the loading, in other-recipient mode.
                    await InitializeItems();
                }
                finally
                {
                    IsBusy = false;
                }
            }

        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }
    }
}
