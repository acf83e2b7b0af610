/*
 * Drives an edit form for one home-allotment allottee. On forward navigation it reads the allottee
 * context from the parameters and checks connectivity. It then loads the allottee and its lookup
 * lists, and fills the pickers, dial codes and form fields along one of two paths. The
 * self-allottee path pulls name, address and phones from a second manager call and turns off
 * fields that already hold profile values; the non-self path enables every field. All helpers read
 * the shared detailedEntity, and OrganizeItems must run first because later steps read the lists
 * it builds. Save, cancel and every load failure return to the previous page with the same seven
 * context values.
 */
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.CommonServices;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Entities.CommonEntities.Bank;
using MelviRix.Entities.CommonEntities.Currency;
using MelviRix.Entities.HomeAllotment.AddHomeAllottee;
using MelviRix.Entities.HomeAllotment.ManageHomeAllotment;
using MelviRix.Entities.HomeAllotment.ManageHomeAllotment.UpdateHomeAllottee;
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
    /// Bindable state for the edit page: Prism calls the navigation overrides below, and the view
    /// binds to the properties and commands. Most setters go through SetProperty, so bound controls
    /// refresh on change.
    /// </summary>
    public class HomeAllotmentEditViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {
        /// <summary>
        /// Starts true so the relationship picker is usable until the self-allottee path sets it to
        /// false.
        /// </summary>
        private bool _IsRelationshipPickerEnabled = true;
        private IPinStorage _pinStorage { get; }
        private IValueHelper _valueHelper { get; }
        private IHomeAllotmentManager _homeAllotmentManager { get; }
        private IStringHelper _stringHelper { get; }
        private IValidateService _validateService { get; }
        private INetworkConnectivity _networkConnectivity { get; }
        /// <summary>
        /// Index sentinel: a picker index above -1 counts as a selection and updates the paired
        /// label; -1 or lower leaves that label unchanged.
        /// </summary>
        private const int negCtr = -1;
        /// <summary>
        /// Order sent with the update: 1 when the page was opened for a primary allottee, 2
        /// otherwise (see OnNavigatedTo).
        /// </summary>
        private const int primaryOrder = 1;
        private const int secondaryOrder = 2;
        /// <summary>
        /// Used both to preselect a country and as the prefix split off stored phone numbers in
        /// OrganizeDialCodes. It is compared as a number against CountryEntity.DialCode and as text
        /// against DialCodesModel.DialCode.
        /// </summary>
        private const int defaultDialCode = 63;
        /// <summary>
        /// FamilyRelationshipID that the self-allottee path selects before it disables the
        /// relationship picker.
        /// </summary>
        private const int defaultSelfAllotteeID = 12;
        private int _Order;
        private int _HomeAllotmentID;
        private bool _IsBusy;
        private string _AmountBreakdown;
        private string _Username;
        private string _UserID;
        private string _DisplayName;
        private string _ProfileImage;
        private string _CountryCode;
        private bool _IsSelfAllotmentToggled;
        private string _lblSelfAllotment;
        private string _entryAmountBreakdown;
        private string _entryAccountNo;
        private bool _lblStreetAddressIsVisible;
        private bool _entryAddressIsVisible;
        private SmartObservableCollection<FamilyRelationshipEntity> _FamilyRelationships;
        private string _lblRelationship;
        private FamilyRelationshipEntity _SelectedFamilyRelationship;
        private int _SelectedFamilyRelationshipIndex;
        private bool _lblRelationshipIconIsVisible;
        private bool _IsPhoneEnabled;
        private bool _IsMobilePhoneEnabled;
        private SmartObservableCollection<DialCodesModel> _DialCodes;
        private int _SelectedDialCodePhoneIndex;
        private bool _IsPhonePickerEnabled;
        private bool _IsMobilePhonePickerEnabled;
        private string _entryPhone;
        private string _PhoneDialCode;
        private int _SelectedDialCodeMobilePhoneIndex;
        private string _MobilePhoneDialCode;
        private string _entryMobilePhone;
        private DialCodesModel _SelectedDialCodeMobilePhone;
        private DialCodesModel _SelectedDialCodePhone;
        private SmartObservableCollection<CountryEntity> _Countries;
        private string _lblCountry;
        private int _SelectedCountryIndex;
        private CountryEntity _SelectedCountry;
        private bool _IsCountryPickedEnabled;
        private SmartObservableCollection<BankEntity> _Banks;
        private string _lblBank;
        private int _SelectedBankIndex;
        private BankEntity _SelectedBank;
        private SmartObservableCollection<CurrenciesModel> _Currencies;
        private string _lblCurrency;
        private int _SelectedCurrencyIndex;
        private CurrenciesModel _SelectedCurrency;
        private HomeAllotmentUIAddModel _HomeAllotmentAddFields;
        /// <summary>
        /// Label colours start black; the organize helpers switch the country and dial-code labels
        /// to light grey, and the self path also greys the relationship label.
        /// </summary>
        private Color _lblRelationshipColor = Color.Black;
        private Color _lblCountryColor = Color.Black;
        private Color _PhoneDialCodeColor = Color.Black;
        private Color _MobilePhoneDialCodeColor = Color.Black;
        /// <summary>
        /// Last allottee payload from GetAllotteeItemsWithAllotteeID. Every organize helper reads
        /// it, and the self path overwrites its PhoneNumber and MobileNumber with profile values
        /// before the dial codes are split.
        /// </summary>
        private HomeAllotmentAllotteeItemEntity _detailedEntity;

        private DelegateCommand _BackCommand;
        private DelegateCommand _SaveCommand;
        private DelegateCommand _SelfAllotmentToggleCommand;

        /// <summary>
        /// Only stores the injected services, so properties stay empty until OnNavigatedTo loads
        /// data. An analytics event is sent every time an instance is constructed.
        /// </summary>
        public HomeAllotmentEditViewModel(INavigationService navigationService
            , IPageDialogService pageDialogService
            , IMessageHelper messageHelperService, INotificationManager notificationManager
            , IPinStorage pinStorage, IValueHelper valueHelper
            , IHomeAllotmentManager homeAllotmentManager
            , IStringHelper stringHelper, IValidateService validateService
            , INetworkConnectivity networkConnectivity) : base(navigationService, pageDialogService, messageHelperService, notificationManager)
        {
            _pinStorage = pinStorage;
            _valueHelper = valueHelper;
            _homeAllotmentManager = homeAllotmentManager;
            _stringHelper = stringHelper;
            _validateService = validateService;
            _networkConnectivity = networkConnectivity;
            Analytics.TrackEvent("Home Allotment Edit Page has been accessed");
        }

        #region -- Public Properties --
        /// <summary>
        /// Plain auto-property without change notification. It is read only to choose Order and to
        /// pass back on every return navigation.
        /// </summary>
        public bool IsPrimary { get; set; }

        public int Order
        {
            get { return _Order; }
            set { SetProperty(ref _Order, value); }
        }

        public int HomeAllotmentID
        {
            get { return _HomeAllotmentID; }
            set { SetProperty(ref _HomeAllotmentID, value); }
        }

        /// <summary>
        /// Set by every load and save. Finally blocks and the organize helpers clear it, and nested
        /// helpers can clear it before their caller has finished.
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty(ref _IsBusy, value); }
        }

        public string AmountBreakdown
        {
            get { return _AmountBreakdown; }
            set { SetProperty(ref _AmountBreakdown, value); }
        }

        public string Username
        {
            get { return _Username; }
            set { SetProperty(ref _Username, value); }
        }

        public string UserID
        {
            get { return _UserID; }
            set { SetProperty(ref _UserID, value); }
        }

        public string DisplayName
        {
            get { return _DisplayName; }
            set { SetProperty(ref _DisplayName, value); }
        }

        public string ProfileImage
        {
            get { return _ProfileImage; }
            set { SetProperty(ref _ProfileImage, value); }
        }

        public string CountryCode
        {
            get { return _CountryCode; }
            set { SetProperty(ref _CountryCode, value); }
        }

        /// <summary>
        /// Setting the toggle also recomputes lblSelfAllotment through the value helper, so code
        /// that sets this property keeps the label in step automatically.
        /// </summary>
        public bool IsSelfAllotmentToggled
        {
            get { return _IsSelfAllotmentToggled; }
            set
            {
                SetProperty(ref _IsSelfAllotmentToggled, value);
                lblSelfAllotment = _valueHelper.IsYesOrNo(_IsSelfAllotmentToggled);
            }
        }

        public string lblSelfAllotment
        {
            get { return _lblSelfAllotment; }
            set { SetProperty(ref _lblSelfAllotment, value); }
        }

        public string Icon { get { return "\xf110"; } }

        public string entryAmountBreakdown
        {
            get { return _entryAmountBreakdown; }
            set { SetProperty(ref _entryAmountBreakdown, value); }
        }

        public string entryAccountNo
        {
            get { return _entryAccountNo; }
            set { SetProperty(ref _entryAccountNo, value); }
        }

        public bool lblStreetAddressIsVisible
        {
            get { return _lblStreetAddressIsVisible; }
            set { SetProperty(ref _lblStreetAddressIsVisible, value); }
        }

        public bool entryAddressIsVisible
        {
            get { return _entryAddressIsVisible; }
            set { SetProperty(ref _entryAddressIsVisible, value); }
        }

        public SmartObservableCollection<FamilyRelationshipEntity> FamilyRelationships
        {
            get { return _FamilyRelationships; }
            set { SetProperty(ref _FamilyRelationships, value); }
        }

        public string lblRelationship
        {
            get { return _lblRelationship; }
            set { SetProperty(ref _lblRelationship, value); }
        }

        public FamilyRelationshipEntity SelectedFamilyRelationship
        {
            get { return _SelectedFamilyRelationship; }
            set
            {
                // Null assignments are ignored, so a FirstOrDefault lookup that finds nothing
                // keeps the previous selection instead of clearing it. The other Selected* object
                // properties follow the same rule.
                if (value != null)
                    SetProperty(ref _SelectedFamilyRelationship, value);
            }
        }

        public int SelectedFamilyRelationshipIndex
        {
            get { return _SelectedFamilyRelationshipIndex; }
            set
            {
                SetProperty(ref _SelectedFamilyRelationshipIndex, value);
                // The label is read from FamilyRelationships at the new index, so the collection
                // must already hold that index or the indexer throws. For example, index 2 in a
                // three-item list takes the third item's name. Save validation checks this label,
                // not SelectedFamilyRelationship.
                if (_SelectedFamilyRelationshipIndex > negCtr)
                    lblRelationship = FamilyRelationships[_SelectedFamilyRelationshipIndex].FamilyRelationship;
            }
        }

        public bool IsRelationshipPickerEnabled
        {
            get { return _IsRelationshipPickerEnabled; }
            set { SetProperty(ref _IsRelationshipPickerEnabled, value); }
        }

        public bool lblRelationshipIconIsVisible
        {
            get { return _lblRelationshipIconIsVisible; }
            set { SetProperty(ref _lblRelationshipIconIsVisible, value); }
        }

        public Color lblRelationshipColor
        {
            get { return _lblRelationshipColor; }
            set { SetProperty(ref _lblRelationshipColor, value); }
        }

        public bool IsPhoneEnabled
        {
            get { return _IsPhoneEnabled; }
            set { SetProperty(ref _IsPhoneEnabled, value); }
        }

        public bool IsMobilePhoneEnabled
        {
            get { return _IsMobilePhoneEnabled; }
            set { SetProperty(ref _IsMobilePhoneEnabled, value); }
        }

        public SmartObservableCollection<DialCodesModel> DialCodes
        {
            get { return _DialCodes; }
            set { SetProperty(ref _DialCodes, value); }
        }

        public int SelectedDialCodePhoneIndex
        {
            get { return _SelectedDialCodePhoneIndex; }
            set
            {
                SetProperty(ref _SelectedDialCodePhoneIndex, value);
                // This index points into DialCodes, not Countries. Countries without a dial code
                // are skipped when DialCodes is built, so positions in the two lists can differ.
                // If DialCodes[3].DialCode is "63", PhoneDialCode becomes "+63".
                if (_SelectedDialCodePhoneIndex > negCtr)
                    PhoneDialCode = "+" + DialCodes[_SelectedDialCodePhoneIndex].DialCode;
            }
        }

        public bool IsPhonePickerEnabled
        {
            get { return _IsPhonePickerEnabled; }
            set { SetProperty(ref _IsPhonePickerEnabled, value); }
        }

        public bool IsMobilePhonePickerEnabled
        {
            get { return _IsMobilePhonePickerEnabled; }
            set { SetProperty(ref _IsMobilePhonePickerEnabled, value); }
        }

        public string entryPhone
        {
            get { return _entryPhone; }
            set { SetProperty(ref _entryPhone, value); }
        }

        public string PhoneDialCode
        {
            get { return _PhoneDialCode; }
            set { SetProperty(ref _PhoneDialCode, value); }
        }

        public int SelectedDialCodeMobilePhoneIndex
        {
            get { return _SelectedDialCodeMobilePhoneIndex; }
            set
            {
                SetProperty(ref _SelectedDialCodeMobilePhoneIndex, value);
                // Works like the phone index but feeds MobilePhoneDialCode; both pickers share the
                // one DialCodes list.
                if (_SelectedDialCodeMobilePhoneIndex > negCtr)
                    MobilePhoneDialCode = "+" + DialCodes[_SelectedDialCodeMobilePhoneIndex].DialCode;
            }
        }

        public string MobilePhoneDialCode
        {
            get { return _MobilePhoneDialCode; }
            set { SetProperty(ref _MobilePhoneDialCode, value); }
        }

        public string entryMobilePhone
        {
            get { return _entryMobilePhone; }
            set { SetProperty(ref _entryMobilePhone, value); }
        }

        /// <summary>
        /// Its CountryId is sent as UserMobilePhoneCountryId on save.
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

        /// <summary>
        /// Its CountryId is sent as UserPhoneCountryId on save.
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

        public SmartObservableCollection<CountryEntity> Countries
        {
            get { return _Countries; }
            set { SetProperty(ref _Countries, value); }
        }

        public string lblCountry
        {
            get { return _lblCountry; }
            set { SetProperty(ref _lblCountry, value); }
        }

        public int SelectedCountryIndex
        {
            get { return _SelectedCountryIndex; }
            set
            {
                SetProperty(ref _SelectedCountryIndex, value);
                // Resolves lblCountry from Countries, which OrganizeItems sorts by name, so the
                // index follows that sorted order.
                if (_SelectedCountryIndex > negCtr)
                    lblCountry = Countries[_SelectedCountryIndex].CountryName;
            }
        }

        /// <summary>
        /// OrganizeItems sets it to the first country whose dial code is 63, and save sends its
        /// CountryId.
        /// </summary>
        public CountryEntity SelectedCountry
        {
            get { return _SelectedCountry; }
            set
            {
                if (value != null)
                    SetProperty(ref _SelectedCountry, value);
            }
        }

        /// <summary>
        /// The self-allottee path sets this to false.
        /// </summary>
        public bool IsCountryPickedEnabled
        {
            get { return _IsCountryPickedEnabled; }
            set { SetProperty(ref _IsCountryPickedEnabled, value); }
        }

        public Color lblCountryColor
        {
            get { return _lblCountryColor; }
            set { SetProperty(ref _lblCountryColor, value); }
        }

        public SmartObservableCollection<BankEntity> Banks
        {
            get { return _Banks; }
            set { SetProperty(ref _Banks, value); }
        }

        public string lblBank
        {
            get { return _lblBank; }
            set { SetProperty(ref _lblBank, value); }
        }

        public int SelectedBankIndex
        {
            get { return _SelectedBankIndex; }
            set
            {
                SetProperty(ref _SelectedBankIndex, value);
                // Reads lblBank from the Banks list that OrganizeItems sorts by name; save
                // proceeds only when lblBank is non-empty.
                if (_SelectedBankIndex > negCtr)
                    lblBank = Banks[_SelectedBankIndex].BankName;
            }
        }

        public BankEntity SelectedBank
        {
            get { return _SelectedBank; }
            set
            {
                if (value != null)
                    SetProperty(ref _SelectedBank, value);
            }
        }

        public SmartObservableCollection<CurrenciesModel> Currencies
        {
            get { return _Currencies; }
            set { SetProperty(ref _Currencies, value); }
        }

        public string lblCurrency
        {
            get { return _lblCurrency; }
            set { SetProperty(ref _lblCurrency, value); }
        }

        public int SelectedCurrencyIndex
        {
            get { return _SelectedCurrencyIndex; }
            set
            {
                SetProperty(ref _SelectedCurrencyIndex, value);
                // The label takes the bare currency code, not the display text built in
                // arrangeCurrencies. For example, an entry with CurrencyName "ABC (Name)" sets
                // lblCurrency to "ABC".
                if (_SelectedCurrencyIndex > negCtr)
                    lblCurrency = Currencies[_SelectedCurrencyIndex].CurrencyID;
            }
        }

        /// <summary>
        /// Save sends its CurrencyID as PaymentMode; OrganizeItems picks it by matching the stored
        /// PaymentMode.
        /// </summary>
        public CurrenciesModel SelectedCurrency
        {
            get { return _SelectedCurrency; }
            set
            {
                if (value != null)
                    SetProperty(ref _SelectedCurrency, value);
            }
        }

        /// <summary>
        /// Each organize path replaces this object whole. It carries both the name and address
        /// values and their per-field enabled flags.
        /// </summary>
        public HomeAllotmentUIAddModel HomeAllotmentAddFields
        {
            get { return _HomeAllotmentAddFields; }
            set { SetProperty(ref _HomeAllotmentAddFields, value); }
        }

        public Color PhoneDialCodeColor
        {
            get { return _PhoneDialCodeColor; }
            set { SetProperty(ref _PhoneDialCodeColor, value); }
        }

        public Color MobilePhoneDialCodeColor
        {
            get { return _MobilePhoneDialCodeColor; }
            set { SetProperty(ref _MobilePhoneDialCodeColor, value); }
        }

        public HomeAllotmentAllotteeItemEntity detailedEntity
        {
            get { return _detailedEntity; }
            set { SetProperty(ref _detailedEntity, value); }
        }

        public string TemplateTitle{ get{ return "EDIT HOME ALLOTMENT DETAILS";} }
        #endregion

        #region -- Command --

        /// <summary>
        /// Created on first access and reused afterwards; the other commands follow the same
        /// pattern.
        /// </summary>
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));
        async void ExecuteBackCommand()
        {
            // DisplayAlertAsync returns true only for the accept button, so YES leaves the page
            // and NO keeps the user on the form with edits intact.
            if (await PageDialogService.DisplayAlertAsync("SAVE CHANGES", "Are you sure you want to discard unsaved changes?", "YES", "NO"))
            {
                // Passes back the seven context values the page was opened with, so the previous
                // page can reload the same allottee. Every exit path in this class builds this
                // same set.
                var paramDetails = new NavigationParameters();
                paramDetails.Add("DisplayedName", DisplayName);
                paramDetails.Add("ProfilePicture", ProfileImage);
                paramDetails.Add("CountryCode", CountryCode);
                paramDetails.Add("SeafarerID", UserID);
                paramDetails.Add("UserName", Username);
                paramDetails.Add("HomeAllotmentID", HomeAllotmentID);
                paramDetails.Add("IsPrimary", IsPrimary);
                await NavigationService.GoBackAsync(paramDetails);
            }
        }

        public DelegateCommand SaveCommand => _SaveCommand ?? (_SaveCommand = new DelegateCommand(ExecuteSaveCommand));
        /// <summary>
        /// Validation runs in two stages and both must pass. If either fails, the command returns
        /// without a message and without calling the manager.
        /// </summary>
        async void ExecuteSaveCommand()
        {
            // An empty phone number is allowed; a non-empty one must pass the numeric check.
            if (_valueHelper.IsStringEmpty(entryPhone) || _validateService.ValidateIsNumeric(entryPhone))
            {
                // Requires both dial codes, first, middle and last name, currency, mobile phone,
                // bank, street address, city, account number, country and relationship labels. The
                // account number and mobile phone must be numeric and the amount a valid double.
                // Zip code and the landline number are optional.
                if (!_valueHelper.IsStringEmpty(PhoneDialCode) && !_valueHelper.IsStringEmpty(HomeAllotmentAddFields.FirstName) && !_valueHelper.IsStringEmpty(HomeAllotmentAddFields.LastName) && !_valueHelper.IsStringEmpty(HomeAllotmentAddFields.MiddleName) && !_valueHelper.IsStringEmpty(lblCurrency) && !_valueHelper.IsStringEmpty(MobilePhoneDialCode) && !_valueHelper.IsStringEmpty(entryMobilePhone) && !_valueHelper.IsStringEmpty(lblBank) && !_valueHelper.IsStringEmpty(HomeAllotmentAddFields.StreetAddress) && !_valueHelper.IsStringEmpty(HomeAllotmentAddFields.City) && !_valueHelper.IsStringEmpty(entryAccountNo) && _validateService.ValidateIsNumeric(entryAccountNo) && _validateService.ValidateIsNumeric(entryMobilePhone) && !_valueHelper.IsStringEmpty(entryAmountBreakdown.ToString()) && !_valueHelper.IsStringEmpty(lblCountry) && !_valueHelper.IsStringEmpty(lblRelationship) && _validateService.ValidateIsNumericDouble(entryAmountBreakdown))
                {
                    try
                    {
                        // Set before the model is built, so the finally block clears it even if
                        // building the model or the update call throws.
                        IsBusy = true;

                        // Reads the Selected* objects directly, so currency, relationship, both
                        // dial codes, country and bank need a non-null selection or a
                        // NullReferenceException is thrown; the checks above test only label
                        // strings. Phone and MobilePhone become empty strings when
                        // RemoveSpecialCharacters returns null.
                        var updateDetails = new HomeAllotmentUpdateModel()
                        {
                            Username = Username,
                            SeafarerHomeAllotmentId = HomeAllotmentID,
                            FirstName = HomeAllotmentAddFields.FirstName,
                            LastName = HomeAllotmentAddFields.LastName,
                            PaymentMode = SelectedCurrency.CurrencyID,
                            AmountBreakdown = Convert.ToDouble(entryAmountBreakdown),
                            IsSelfAllotee = IsSelfAllotmentToggled,
                            RelationId = SelectedFamilyRelationship.FamilyRelationshipID,
                            Middlename = HomeAllotmentAddFields.MiddleName,
                            UserPhoneCountryId = SelectedDialCodePhone.CountryId,
                            UserMobilePhoneCountryId = SelectedDialCodeMobilePhone.CountryId,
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

                        // There are three outcomes. CompleteDetailsRequired shows
                        // MESSAGE_ERROR_011 and returns to the previous page, Success confirms and
                        // returns, and any other status shows an error and keeps the form open.
                        var updateResult = await _homeAllotmentManager.UpdateAllottee(updateDetails);
                        if (updateResult.StatusCode == (int)HomeAllotmentUpdateResultEntity.HomeAllotmentUpdateResult.CompleteDetailsRequired)
                        {
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                            var paramDetails = new NavigationParameters();
                            paramDetails.Add("DisplayedName", DisplayName);
                            paramDetails.Add("ProfilePicture", ProfileImage);
                            paramDetails.Add("CountryCode", CountryCode);
                            paramDetails.Add("SeafarerID", UserID);
                            paramDetails.Add("UserName", Username);
                            paramDetails.Add("HomeAllotmentID", HomeAllotmentID);
                            paramDetails.Add("IsPrimary", IsPrimary);
                            await NavigationService.GoBackAsync(paramDetails);
                            IsBusy = false;
                        }
                        else if (updateResult.StatusCode == (int)HomeAllotmentUpdateResultEntity.HomeAllotmentUpdateResult.Success)
                        {
                            await PageDialogService.DisplayAlertAsync("Succesful", "Information saved", "OK");
                            var paramDetails = new NavigationParameters();
                            paramDetails.Add("DisplayedName", DisplayName);
                            paramDetails.Add("ProfilePicture", ProfileImage);
                            paramDetails.Add("CountryCode", CountryCode);
                            paramDetails.Add("SeafarerID", UserID);
                            paramDetails.Add("UserName", Username);
                            paramDetails.Add("HomeAllotmentID", HomeAllotmentID);
                            paramDetails.Add("IsPrimary", IsPrimary);
                            await NavigationService.GoBackAsync(paramDetails);
                        }
                        else
                        {
                            await PageDialogService.DisplayAlertAsync("Error", "Information not saved", "OK");
                        }
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
            }
        }

        public DelegateCommand SelfAllotmentToggleCommand => _SelfAllotmentToggleCommand ?? (_SelfAllotmentToggleCommand = new DelegateCommand(ExecuteSelfAllotmentToggleCommand));
        /// <summary>
        /// Reloads the allottee and rebuilds the form for the new toggle state, which resets the
        /// amount and account entries to stored values. The branch follows the current
        /// IsSelfAllotmentToggled value, not the stored IsSelfAllottee.
        /// </summary>
        async void ExecuteSelfAllotmentToggleCommand()
        {
            IsBusy = true;
            detailedEntity = await _homeAllotmentManager.GetAllotteeItemsWithAllotteeID(Username, HomeAllotmentID);
            // On ConnectionUnavailable it shows an alert and goes back with the same context as
            // ExecuteBackCommand.
            if (detailedEntity.StatusCode == (int)HomeAllotmentAllotteeItemEntity.HomeAllotmentAllotteeItemResult.ConnectionUnavailable)
            {
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                var paramDetails = new NavigationParameters();
                paramDetails.Add("DisplayedName", DisplayName);
                paramDetails.Add("ProfilePicture", ProfileImage);
                paramDetails.Add("CountryCode", CountryCode);
                paramDetails.Add("SeafarerID", UserID);
                paramDetails.Add("UserName", Username);
                paramDetails.Add("HomeAllotmentID", HomeAllotmentID);
                paramDetails.Add("IsPrimary", IsPrimary);
                await NavigationService.GoBackAsync(paramDetails);
                IsBusy = false;
            }
            else
            {
                // OrganizeItems must run first, because both branches read the FamilyRelationships
                // and Countries lists that it rebuilds.
                OrganizeItems();
                if (IsSelfAllotmentToggled)
                {
                    await OrganizeSelfAllotteeItem();
                }
                else
                {
                    OrganizeNotSelfAllotteeItem();
                }
                IsBusy = false;
            }
        }
        #endregion

        #region -- Private helpers --
        /// <summary>
        /// Builds display entries whose CurrencyName is "code (name)", e.g. code "ABC" with name
        /// "Name" gives "ABC (Name)", then sorts them by code. CurrencyID stays bare, because
        /// SelectedCurrencyIndex and the PaymentMode match both use it.
        /// </summary>
        private void arrangeCurrencies()
        {
            List<CurrenciesModel> arrangedCurrencies = new List<CurrenciesModel>();
            foreach (CurrencyEntity selectedInforEntityCurrency in detailedEntity.Currencies)
            {
                arrangedCurrencies.Add(new CurrenciesModel { CurrencyID = selectedInforEntityCurrency.CurrencyID, CurrencyName = selectedInforEntityCurrency.CurrencyID + " (" + selectedInforEntityCurrency.CurrencyName + ")" });
            }
            Currencies = new SmartObservableCollection<CurrenciesModel>(arrangedCurrencies.OrderBy(c => c.CurrencyID).ToList());
        }

        /// <summary>
        /// Fills the form from the user's own profile. The resulting toggle value is passed to the
        /// manager together with a null relationship ID.
        /// </summary>
        private async Task OrganizeSelfAllotteeItem()
        {
            int? familyRelationshipID = null;

            // IsSelfAllottee.Value throws InvalidOperationException when the payload leaves it
            // null. The stored flag can only switch the toggle on here; when it is false, the
            // toggle keeps its current value.
            if (detailedEntity.IsSelfAllottee.Value)
                IsSelfAllotmentToggled = detailedEntity.IsSelfAllottee.Value;

            // Second request, for profile-based details; only its name, address and phone values
            // are used below.
            HomeAllotmentSelfDetailedEntity selfDetailedEntity = await _homeAllotmentManager.GetAllotteeItemsWithoutAllotteeID(Username, familyRelationshipID, IsSelfAllotmentToggled);
            // On failure it alerts and goes back, as the other load paths do, and the caller
            // clears IsBusy again afterwards.
            if (selfDetailedEntity.StatusCode == (int)HomeAllotmentAllotteeItemEntity.HomeAllotmentAllotteeItemResult.ConnectionUnavailable)
            {
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                var paramDetails = new NavigationParameters();
                paramDetails.Add("DisplayedName", DisplayName);
                paramDetails.Add("ProfilePicture", ProfileImage);
                paramDetails.Add("CountryCode", CountryCode);
                paramDetails.Add("SeafarerID", UserID);
                paramDetails.Add("UserName", Username);
                paramDetails.Add("HomeAllotmentID", HomeAllotmentID);
                paramDetails.Add("IsPrimary", IsPrimary);
                await NavigationService.GoBackAsync(paramDetails);
                IsBusy = false;
            }
            else
            {
                // Only the two phone numbers are copied into detailedEntity. OrganizeDialCodes
                // reads them from there, so this copy must come before that call.
                detailedEntity.PhoneNumber = selfDetailedEntity.PhoneNumber;
                detailedEntity.MobileNumber = selfDetailedEntity.MobileNumber;
                OrganizeDialCodes();
                MobilePhoneDialCodeColor = Color.LightGray;
                PhoneDialCodeColor = Color.LightGray;
                lblCountryColor = Color.LightGray;
                // Each name, city and zip field is enabled only when its profile value is null,
                // empty or whitespace. The user can fill gaps, while fields with profile values
                // start disabled.
                HomeAllotmentAddFields = new HomeAllotmentUIAddModel()
                {
                    FirstName = selfDetailedEntity.FirstName,
                    LastName = selfDetailedEntity.LastName,
                    MiddleName = selfDetailedEntity.MiddleName,
                    ZipCode = selfDetailedEntity.ZipCode,
                    StreetAddress = selfDetailedEntity.StreetAddress,
                    City = selfDetailedEntity.City,
                    IsFirstNameEnabled = string.IsNullOrWhiteSpace(selfDetailedEntity.FirstName),
                    IsLastNameEnabled = string.IsNullOrWhiteSpace(selfDetailedEntity.LastName),
                    IsMiddleNameEnabled = string.IsNullOrWhiteSpace(selfDetailedEntity.MiddleName),
                    IsCityEnabled = string.IsNullOrWhiteSpace(selfDetailedEntity.City),
                    IsZipCodeEnabled = string.IsNullOrWhiteSpace(selfDetailedEntity.ZipCode),
                };

                // This checks the profile street address placed in the form. The address entry is
                // shown only when the profile has none.
                if (_valueHelper.IsStringEmpty(HomeAllotmentAddFields.StreetAddress))
                {
                    lblStreetAddressIsVisible = false;
                    HomeAllotmentAddFields.IsAddressEnabled = true;
                    entryAddressIsVisible = true;
                }
                else
                {
                    lblStreetAddressIsVisible = true;
                    entryAddressIsVisible = false;
                }

                // The phone entry stays enabled when either the local part or the dial code is
                // empty. Only when both are present are the entry and its picker disabled.
                if (_valueHelper.IsStringEmpty(entryPhone) || _valueHelper.IsStringEmpty(PhoneDialCode))
                    IsPhoneEnabled = true;
                else
                {
                    IsPhoneEnabled = false;
                    IsPhonePickerEnabled = false;
                }

                // Same rule as the landline, applied to the mobile entry and its picker.
                if (_valueHelper.IsStringEmpty(entryMobilePhone) || _valueHelper.IsStringEmpty(MobilePhoneDialCode))
                    IsMobilePhoneEnabled = true;
                else
                {
                    IsMobilePhoneEnabled = false;
                    IsMobilePhonePickerEnabled = false;
                }

                // Selects relationship ID 12. If the list lacks it, FirstOrDefault returns null,
                // which the setter ignores, so the earlier selection remains.
                SelectedFamilyRelationship = FamilyRelationships.Where(fr => fr.FamilyRelationshipID == defaultSelfAllotteeID).FirstOrDefault();
                IsRelationshipPickerEnabled = false;
                IsCountryPickedEnabled = false;
                lblRelationshipIconIsVisible = false;
                lblRelationshipColor = Color.LightGray;
            }
        }

        /// <summary>
        /// Shared first step for both fill paths: copies amount and account, rebuilds the sorted
        /// lookup lists, and picks the initial country, currency and bank. AmountBreakdown.Value
        /// throws when the stored amount is null.
        /// </summary>
        private void OrganizeItems()
        {
            entryAmountBreakdown = detailedEntity.AmountBreakdown.Value.ToString();
            entryAccountNo = detailedEntity.AccountNumber;

            FamilyRelationships = new SmartObservableCollection<FamilyRelationshipEntity>(detailedEntity.FamilyRelationships.OrderBy(f => f.FamilyRelationship));
            Countries = new SmartObservableCollection<CountryEntity>(detailedEntity.Countries.OrderBy(c => c.CountryName));
            Banks = new SmartObservableCollection<BankEntity>(detailedEntity.Banks.OrderBy(b => b.BankName));
            arrangeCurrencies();

            // The country is chosen by dial code 63, not from a country stored on the allottee.
            // The currency matches PaymentMode and the bank matches BankId, and a miss on any of
            // them keeps the previous selection because null is ignored.
            SelectedCountry = Countries.Where(c => c.DialCode == defaultDialCode).FirstOrDefault();
            SelectedCurrency = Currencies.Where(crc => crc.CurrencyID == detailedEntity.PaymentMode).FirstOrDefault();
            SelectedBank = Banks.Where(b => b.BankId == detailedEntity.BankId).FirstOrDefault();
        }

        /// <summary>
        /// Builds the dial-code list from Countries and splits each stored number into a dial code
        /// and a local part. A number counts as having the default code when "+63" appears in the
        /// plus-prefixed, stripped number; that prefix is then removed from the entry. Any other
        /// number keeps all its digits and is shown with the default code.
        /// </summary>
        private void OrganizeDialCodes()
        {
            DialCodes = new SmartObservableCollection<DialCodesModel>();
            string tempPhoneDialCode = string.Empty, tempMobilePhoneDialCode = string.Empty, tempCompletePhone = string.Empty, yserPhone = string.Empty;
            string tempCompleteMobilePhone = string.Empty, yserMobilePhone = string.Empty;

            // The number is stripped and prefixed with a plus. The stripped form is also what the
            // entry shows when the default prefix is not found.
            if (!string.IsNullOrWhiteSpace(detailedEntity.MobileNumber))
            {
                yserMobilePhone = _stringHelper.RemoveSpecialCharacters(detailedEntity.MobileNumber);
                tempCompleteMobilePhone = "+" + yserMobilePhone;
            }
            else
            {
                yserMobilePhone = _stringHelper.RemoveSpecialCharacters(detailedEntity.MobileNumber);
                tempCompleteMobilePhone = "+" + yserMobilePhone;
            }

            if (!string.IsNullOrWhiteSpace(detailedEntity.PhoneNumber))
            {
                yserPhone = _stringHelper.RemoveSpecialCharacters(detailedEntity.PhoneNumber);
                tempCompletePhone = "+" + yserPhone;
            }
            else
            {
                yserPhone = _stringHelper.RemoveSpecialCharacters(detailedEntity.PhoneNumber);
                tempCompletePhone = "+" + yserPhone;
            }

            // Countries without a DialCode are skipped, so DialCodes positions do not line up with
            // Countries. Each entry displays as "(+code name)", e.g. DialCode 63 with name "Name"
            // gives "(+63 Name)".
            foreach (CountryEntity country in Countries)
            {
                if (country.DialCode != null)
                    DialCodes.Add(new DialCodesModel
                    {
                        CountryId = country.CountryId,
                        DialCode = country.DialCode.ToString(),
                        DialCode_CountryName = string.Format("(+{0} {1})", country.DialCode, country.CountryName)
                    });
            }

            if (!string.IsNullOrWhiteSpace(detailedEntity.MobileNumber))
            {
                // Worked case: stripped "639171234567" becomes "+639171234567", which contains
                // "+63", so entryMobilePhone is "9171234567" and MobilePhoneDialCode is "+63".
                // Replace removes every "+63", not only the leading one.
                if (tempCompleteMobilePhone.Contains("+" + defaultDialCode))
                {
                    tempMobilePhoneDialCode = defaultDialCode.ToString();
                    entryMobilePhone = tempCompleteMobilePhone.Replace("+" + tempMobilePhoneDialCode, "");
                    SelectedDialCodeMobilePhone = DialCodes.Where(d => d.DialCode == tempMobilePhoneDialCode).FirstOrDefault();
                    MobilePhoneDialCode = "+" + tempMobilePhoneDialCode;
                }
                else
                {
                    // Looks up the default code in DialCodes. If no country has dial code 63, the
                    // lookup gives null and MobilePhoneDialCode becomes just "+", while the
                    // selection setter ignores the null.
                    tempMobilePhoneDialCode = DialCodes.Where(d => d.DialCode == defaultDialCode.ToString()).Select(d => d.DialCode).FirstOrDefault();
                    entryMobilePhone = yserMobilePhone;
                    SelectedDialCodeMobilePhone = DialCodes.Where(d => d.DialCode == defaultDialCode.ToString()).FirstOrDefault();
                    MobilePhoneDialCode = "+" + tempMobilePhoneDialCode;
                }
            }
            else
            {
                // With no stored mobile number, the entry gets the stripped empty value and the
                // default dial code is preselected.
                tempMobilePhoneDialCode = DialCodes.Where(d => d.DialCode == defaultDialCode.ToString()).Select(d => d.DialCode).FirstOrDefault();
                entryMobilePhone = yserMobilePhone;
                SelectedDialCodeMobilePhone = DialCodes.Where(d => d.DialCode == defaultDialCode.ToString()).FirstOrDefault();
                MobilePhoneDialCode = "+" + tempMobilePhoneDialCode;
            }

            // Same split as for the mobile number, applied to the landline number.
            if (!string.IsNullOrWhiteSpace(detailedEntity.PhoneNumber))
            {
                if (tempCompletePhone.Contains("+" + defaultDialCode))
                {
                    tempPhoneDialCode = defaultDialCode.ToString();
                    entryPhone = tempCompletePhone.Replace("+" + tempPhoneDialCode, "");
                    SelectedDialCodePhone = DialCodes.Where(d => d.DialCode == tempMobilePhoneDialCode).FirstOrDefault();
                    PhoneDialCode = "+" + tempPhoneDialCode;
                }
                else
                {
                    tempPhoneDialCode = DialCodes.Where(d => d.DialCode == defaultDialCode.ToString()).Select(d => d.DialCode).FirstOrDefault();
                    entryPhone = yserPhone;
                    SelectedDialCodePhone = DialCodes.Where(d => d.DialCode == defaultDialCode.ToString()).FirstOrDefault();
                    PhoneDialCode = "+" + tempPhoneDialCode;
                }
            }
            else
            {
                tempPhoneDialCode = DialCodes.Where(d => d.DialCode == defaultDialCode.ToString()).Select(d => d.DialCode).FirstOrDefault();
                entryPhone = yserPhone;
                SelectedDialCodePhone = DialCodes.Where(d => d.DialCode == defaultDialCode.ToString()).FirstOrDefault();
                PhoneDialCode = "+" + tempPhoneDialCode;
            }
        }

        /// <summary>
        /// Fill path for an allottee who is not the user: every field and the relationship picker
        /// are enabled, and the form is filled from the stored allottee. It sets and clears IsBusy
        /// itself, which also clears the flag its caller set.
        /// </summary>
        private void OrganizeNotSelfAllotteeItem()
        {
            IsBusy = true;
            OrganizeDialCodes();
            lblCountryColor = Color.LightGray;
            MobilePhoneDialCodeColor = Color.LightGray;
            PhoneDialCodeColor = Color.LightGray;
            entryAddressIsVisible = true;
            lblStreetAddressIsVisible = false;

            lblRelationshipIconIsVisible = true;
            lblRelationshipColor = Color.Black;
            IsRelationshipPickerEnabled = true;
            IsPhoneEnabled = true;
            IsMobilePhoneEnabled = true;

            HomeAllotmentAddFields = new HomeAllotmentUIAddModel()
            {
                FirstName = detailedEntity.FirstName,
                LastName = detailedEntity.LastName,
                MiddleName = detailedEntity.MiddleName,
                ZipCode = detailedEntity.ZipCode,
                StreetAddress = detailedEntity.StreetAddress,
                City = detailedEntity.City,
                IsLastNameEnabled = true,
                IsFirstNameEnabled = true,
                IsCityEnabled = true,
                IsAddressEnabled = true,
                IsMiddleNameEnabled = true,
                IsZipCodeEnabled = true
            };

            // When the stored record is not a self-allottee, its own relationship is selected and
            // the toggle is synced to false. The else branch is reached only from the toggle
            // command with the toggle off, and it preselects the first relationship in
            // alphabetical order.
            if (!detailedEntity.IsSelfAllottee.Value)
            {
                SelectedFamilyRelationship = FamilyRelationships.Where(fr => fr.FamilyRelationshipID == detailedEntity.FamilyRelationshipID).FirstOrDefault();
                IsSelfAllotmentToggled = detailedEntity.IsSelfAllottee.Value;
                lblSelfAllotment = _valueHelper.IsYesOrNo(IsSelfAllotmentToggled);
            }
            else
            {
                SelectedFamilyRelationship = FamilyRelationships.FirstOrDefault();
            }
            IsBusy = false;
        }
        #endregion

        #region -- Overrides --
        /// <summary>
        /// Adds nothing beyond the base behaviour.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public async override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Loads only on forward navigation; returning to this page from another page keeps the
            // current form state.
            if (NavigationMode == NavigationMode.Back)
                return;

            try
            {
                IsBusy = true;
                await Task.Delay(200);

                // Each value is read only when its key is present, and a missing key keeps the
                // current property value. UserName is the exception and falls back to the user ID
                // in pin storage. The casts throw if a key holds a value of another type.
                if (parameters.ContainsKey("SeafarerID")) { UserID = (string)parameters["SeafarerID"]; }
                if (parameters.ContainsKey("DisplayedName")) { DisplayName = (string)parameters["DisplayedName"]; }
                if (parameters.ContainsKey("ProfilePicture")) { ProfileImage = (string)parameters["ProfilePicture"]; }
                if (parameters.ContainsKey("CountryCode")) { CountryCode = (string)parameters["CountryCode"]; }
                if (parameters.ContainsKey("HomeAllotmentID")) { HomeAllotmentID = (int)parameters["HomeAllotmentID"]; }
                if (parameters.ContainsKey("UserName")) { Username = (string)parameters["UserName"]; } else { Username = _pinStorage.RetrieveUserID(); }
                if (parameters.ContainsKey("IsPrimary")) { IsPrimary = (bool)parameters["IsPrimary"]; }
                // For example, IsPrimary true gives Order 1, and false or absent gives 2.
                Order = IsPrimary ? primaryOrder : secondaryOrder;
                string msgTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                string msgDesc = MessageHelperService.GetMessage("MESSAGE_INFO_002");
                // With no connection, the user is alerted and sent back before any data is
                // requested.
                if (!_networkConnectivity.CheckConnection())
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(msgDesc, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), msgTitle);
                    var paramDetails = new NavigationParameters();
                    paramDetails.Add("DisplayedName", DisplayName);
                    paramDetails.Add("ProfilePicture", ProfileImage);
                    paramDetails.Add("CountryCode", CountryCode);
                    paramDetails.Add("SeafarerID", UserID);
                    paramDetails.Add("UserName", Username);
                    paramDetails.Add("HomeAllotmentID", HomeAllotmentID);
                    paramDetails.Add("IsPrimary", IsPrimary);
                    await NavigationService.GoBackAsync(paramDetails);
                }
                else
                {
                    // Connected: load the allottee and fill the form.
                    await OrganizeAllotteeItem();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Initial load: fetches the allottee by ID, then picks the fill path from the stored
        /// IsSelfAllottee flag. The toggle command instead uses the current toggle value.
        /// </summary>
        async Task OrganizeAllotteeItem()
        {
            IsBusy = true;
            detailedEntity = await _homeAllotmentManager.GetAllotteeItemsWithAllotteeID(Username, HomeAllotmentID);
            if (detailedEntity.StatusCode == (int)HomeAllotmentAllotteeItemEntity.HomeAllotmentAllotteeItemResult.ConnectionUnavailable)
            {
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                var paramDetails = new NavigationParameters();
                paramDetails.Add("DisplayedName", DisplayName);
                paramDetails.Add("ProfilePicture", ProfileImage);
                paramDetails.Add("CountryCode", CountryCode);
                paramDetails.Add("SeafarerID", UserID);
                paramDetails.Add("UserName", Username);
                paramDetails.Add("HomeAllotmentID", HomeAllotmentID);
                paramDetails.Add("IsPrimary", IsPrimary);
                await NavigationService.GoBackAsync(paramDetails);
                IsBusy = false;
            }
            else
            {
                OrganizeItems();
                if (detailedEntity.IsSelfAllottee.Value)
                {
                    await OrganizeSelfAllotteeItem();
                }
                else
                {
                    OrganizeNotSelfAllotteeItem();
                }
                IsBusy = false;
            }
        }

        /// <summary>
        /// Adds nothing beyond the base behaviour.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }
        #endregion
    }
}
