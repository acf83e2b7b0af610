/*
 * Drives a contact-details edit screen for two kinds of profile, seafarers and applicants, chosen
 * by the IsApplicant navigation parameter. On a forward arrival, OnNavigatedTo reads the
 * navigation parameters, sets the label texts, checks the connection and loads the record through
 * the profile manager. The Initialize methods then build a dial code list from the country list
 * and push the stored numbers and country ids into the bound entry and dial code properties. Every
 * phone entry and dial code setter reruns that field's validator, which leaves error flags and
 * colours that the save methods read. The country code popup hands its choice back through a back
 * navigation whose parameters send it to a single field, and a save may store the local user again
 * under the new e-mail before navigating back or on to the address screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

using FFImageLoading.Forms;
using Prism;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using MelviRix.Common.CommonServices;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.Settings;
using MelviRix.Common.Utilities;
using MelviRix.Entities;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantContactInformation;
using MelviRix.Entities.Models.Logging.Applicant;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Entities.SeafarerProfile.ContactInformation;
using MelviRix.Helpers;
using MelviRix.Managers.CommonService;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.UserProfile;
using MelviRix.Managers.Notification;
using MelviRix.Managers;
using MelviRix.Models.CommonModels;
using MelviRix.PushNotification.Services;
using System.Reactive.Linq;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.FileServices;

namespace MelviRix.ViewModels.ProfileViewModels.ContactInformationViewModels
{
    /// <summary>
    /// View model for editing seafarer or applicant contact details: it loads the data and dial
    /// codes, checks the phone fields as they are typed, and saves through the profile manager.
    /// </summary>
    public class ContactInformationEditViewModel : BaseViewModel
    {
        /// <summary>
        /// These services are handed in by the constructor and kept for the load, validation and
        /// save paths. _pinStorage and _settings are also passed to the base class, but this class
        /// reads them only through these fields.
        /// </summary>
        private IUserProfileManager _userProfileManager;
        private IPinStorage _pinStorage;
        private ICommonServiceManager _commonServiceManager;
        private IStringHelper _stringHelper;
        private IValidateService _validateService;
        private INetworkConnectivity _networkConnectivity;
        private ISettings _settings;
        private RegexHelper regexHelper;
        /// <summary>
        /// Snapshot of the applicant's contact text as loaded. This class sets it only at the end
        /// of InitializeApplicantDetails and sends it unchanged as PreviousContactInfoValue when an
        /// applicant saves. The seafarer path never sets it.
        /// </summary>
        public ApplicantContactInformationValue PreviousValue { get; set; }
        private string _DisplayID;
        /// <summary>
        /// Received on arrival and handed back unchanged in every navigation this page starts, both
        /// the back navigation and the move on to the address screen.
        /// </summary>
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }
        private int _ApplicantMainMenuTabIndex;
        /// <summary>
        /// Read only when IsApplicant is true on a forward arrival, and returned only on the
        /// applicant back navigation, so a seafarer flow never carries it on.
        /// </summary>
        public int ApplicantMainMenuTabIndex
        {
            get { return _ApplicantMainMenuTabIndex; }
            set { SetProperty(ref _ApplicantMainMenuTabIndex, value); }
        }
        private string _lblEmail1Title;
        /// <summary>
        /// These captions are filled by OnNavigatedTo, either with fixed applicant texts or with
        /// seafarer texts from the message service. They stay null until that forward arrival has
        /// run.
        /// </summary>
        public string lblEmail1Title
        {
            get { return _lblEmail1Title; }
            set { SetProperty(ref _lblEmail1Title, value); }
        }
        private string _lblPhone1Title;
        public string lblPhone1Title
        {
            get { return _lblPhone1Title; }
            set { SetProperty(ref _lblPhone1Title, value); }
        }
        private string _lblMobilePhone1Title;
        public string lblMobilePhone1Title
        {
            get { return _lblMobilePhone1Title; }
            set { SetProperty(ref _lblMobilePhone1Title, value); }
        }
        private bool _IsNotApplicant;
        /// <summary>
        /// OnNavigatedTo sets this to true first and clears it again for applicants. After a
        /// forward arrival it is therefore the opposite of IsApplicant, for bindings that need the
        /// negated value.
        /// </summary>
        public bool IsNotApplicant
        {
            get { return _IsNotApplicant; }
            set { SetProperty(ref _IsNotApplicant, value); }
        }
        private bool _IsApplicant;
        /// <summary>
        /// Selects the flow: applicant loading and labels, saving only Phone1 and Mobile Phone1,
        /// and the applicant wording in the validator messages. It is set only from the IsApplicant
        /// parameter and otherwise keeps its default of false.
        /// </summary>
        public bool IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
        }
        private bool _IsFromForceUpdateContactInfo;
        /// <summary>
        /// When true, a successful save moves on to EditAddressInformation instead of going back,
        /// and the flag is passed to that page.
        /// </summary>
        public bool IsFromForceUpdateContactInfo
        {
            get { return _IsFromForceUpdateContactInfo; }
            set { SetProperty(ref _IsFromForceUpdateContactInfo, value); }
        }

        private bool _IsBackVisible = true;
        /// <summary>
        /// Starts true and is turned off only on a forced-update arrival. BackCommand does not
        /// check this value itself.
        /// </summary>
        public bool IsBackVisible
        {
            get { return _IsBackVisible; }
            set { SetProperty(ref _IsBackVisible, value); }
        }
        private ContactInfoEntity _ContactInfo;
        /// <summary>
        /// Holds the e-mail, Skype and stored phone values. For applicants it is a
        /// ContactInfoEntity built from the applicant record. The save methods read Email1, Email2
        /// and SkypeId from it, but the phone numbers they send come from the entry properties.
        /// </summary>
        public ContactInfoEntity ContactInfo
        {
            get { return _ContactInfo; }
            set { SetProperty(ref _ContactInfo, value); }
        }

        private string _UserID;
        /// <summary>
        /// Filled from the SeafarerID parameter and returned under that same key on navigation.
        /// After a save that stores the local user again, it is also written to settings as
        /// SeafarerID.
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

        private string _Username;
        /// <summary>
        /// The profile's login name. It keys the seafarer contact lookup and the country lookup,
        /// and it is compared with the stored user id after a save. A successful save replaces it
        /// with the new Email1.
        /// </summary>
        public string Username
        {
            get { return _Username; }
            set { SetProperty(ref _Username, value); }
        }

        private string _ProfileImage;
        /// <summary>
        /// Passed through navigation unchanged, except that UpdateProfilePictureFileName replaces
        /// it with the returned URL when that call succeeds.
        /// </summary>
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
        private bool _noRecordIsVisible;
        /// <summary>
        /// Cleared at the start of loading and set to true by the finally block of every forward
        /// arrival, whether the load succeeded or not.
        /// </summary>
        public bool NoRecordIsVisible
        {
            get { return _noRecordIsVisible; }
            set { SetProperty(ref _noRecordIsVisible, value); }
        }
        public string Icon => "\uF110";
        private SmartObservableCollection<CountryEntity> _Countries;
        /// <summary>
        /// Copy of the country list from the common service, sorted by name. The dial codes are
        /// built from this collection.
        /// </summary>
        public SmartObservableCollection<CountryEntity> Countries
        {
            get { return _Countries; }
            set { SetProperty(ref _Countries, value); }
        }
        private List<DialCodesModel> _DialCodes;
        /// <summary>
        /// Used to map a stored country id to a dial code entry. For applicants its first item is
        /// the None entry. The same list object is put into DialCodesList, so the popup and the
        /// lookups share one list.
        /// </summary>
        public List<DialCodesModel> DialCodes
        {
            get { return _DialCodes; }
            set { SetProperty(ref _DialCodes, value); }
        }
        /// <summary>
        /// The message and colours are reset first; a landline with a dial code needs a number, and
        /// a landline with no dial code must stay empty.
        /// </summary>
        private void ValidatePhone1()
        {
            IsPhone1Error = false;
            PickerPhone1Color = Color.FromHex("#8E8E8E");
            Phone1Color = Color.FromHex("#8E8E8E");
            // The dial code decides the branch. When a dial code is set, a number is required;
            // when none is set, any text in the number is an error, so a landline needs both parts
            // or neither. For example, dial code "+63" with entry "" gives the required message,
            // and no dial code with entry "12345" gives the valid-landline message.
            var isPhone1Filled = !string.IsNullOrWhiteSpace(Phone1DialCode);
            if (isPhone1Filled)
            {
                if (string.IsNullOrWhiteSpace(entryPhone1))
                {
                    IsPhone1Error = true;
                    if (IsApplicant)
                    {
                        Phone1TextError = "Please enter a Landline Phone.";
                    }
                    else
                    {
                        Phone1TextError = "Please enter a Phone1.";
                    }
                    PickerPhone1Color = Color.Red;
                    Phone1Color = Color.Red;
                }
                else
                {
                    IsPhone1Error = false;
                    PickerPhone1Color = Color.FromHex("#8E8E8E");
                    Phone1Color = Color.FromHex("#8E8E8E");
                }
            }
            else
            {
                // The first test alone decides whenever any text is present; the numeric check
                // matters only for empty or blank input, where its result on a null string is not
                // shown here.
                if (!string.IsNullOrWhiteSpace(entryPhone1) || _validateService.ValidateIsNumeric(entryPhone1))
                {
                    IsPhone1Error = true;
                    if (IsApplicant)
                    {
                        Phone1TextError = "Please enter a valid Landline Phone.";
                    }
                    else
                    {
                        Phone1TextError = "Please enter a valid Phone1.";
                    }
                    PickerPhone1Color = Color.Red;
                    Phone1Color = Color.Red;
                }
            }
        }
        private DialCodesModel _SelectedDialCodePhone1;
        /// <summary>
        /// Holds the entry chosen in the country code popup, or the one looked up from the stored
        /// country id. The setter keeps Phone1DialCode and Phone1CountryId in step with this entry.
        /// </summary>
        public DialCodesModel SelectedDialCodePhone1
        {
            get { return _SelectedDialCodePhone1; }
            set
            {
                // Null is ignored so that an unmatched lookup or a dismissed popup does not clear
                // an existing choice.
                if (value != null)
                {
                    SetProperty(ref _SelectedDialCodePhone1, value);
                    // An empty DialCode, such as the "None" entry, gives an empty prefix instead
                    // of a lone "+", which ValidatePhone1 reads as no dial code.
                    Phone1DialCode = !string.IsNullOrWhiteSpace(_SelectedDialCodePhone1.DialCode) ? "+" + _SelectedDialCodePhone1.DialCode : string.Empty;
                    Phone1CountryId = _SelectedDialCodePhone1.CountryId;
                    ValidatePhone1();
                }
            }
        }
        private Color _Phone1Color = Color.FromHex("#8E8E8E");
        /// <summary>
        /// The landline's bound colours and error text. Each validator run resets both colours to
        /// the default, and an error turns both of them red together.
        /// </summary>
        public Color Phone1Color
        {
            get { return _Phone1Color; }
            set { SetProperty(ref _Phone1Color, value); }
        }
        private string _Phone1TextError;
        public string Phone1TextError
        {
            get { return _Phone1TextError; }
            set { SetProperty(ref _Phone1TextError, value); }
        }
        private bool _IsPhone1Error;
        public bool IsPhone1Error
        {
            get { return _IsPhone1Error; }
            set { SetProperty(ref _IsPhone1Error, value); }
        }
        private Color _PickerPhone1Color = Color.FromHex("#8E8E8E");
        public Color PickerPhone1Color
        {
            get { return _PickerPhone1Color; }
            set { SetProperty(ref _PickerPhone1Color, value); }
        }
        private int? _Phone1CountryId;
        /// <summary>
        /// The country id sent with the landline on save. In this class it is set only by the
        /// SelectedDialCodePhone1 setter, so choosing the None entry gives null.
        /// </summary>
        public int? Phone1CountryId
        {
            get { return _Phone1CountryId; }
            set { SetProperty(ref _Phone1CountryId, value); }
        }

        private string _Phone1DialCode;
        /// <summary>
        /// A display prefix such as "+63", or empty. The validators test it to decide whether a
        /// dial code is chosen, and the applicant text values put it in front of the number. The
        /// Initialize methods also set it to empty directly, and that does not rerun the
        /// validation.
        /// </summary>
        public string Phone1DialCode
        {
            get { return _Phone1DialCode; }
            set { SetProperty(ref _Phone1DialCode, value); }
        }
        private string _entryPhone1;
        /// <summary>
        /// The number as typed, without the dial code. Save sends it on its own, next to
        /// Phone1CountryId.
        /// </summary>
        public string entryPhone1
        {
            get { return _entryPhone1; }
            set
            {
                SetProperty(ref _entryPhone1, value);
                // Validation runs on every keystroke; the error flags it leaves are the only phone
                // checks that the save methods look at.
                ValidatePhone1();
            }
        }
        /// <summary>
        /// Applies ValidatePhone1's rules to the seafarer-only second landline, with one set of
        /// messages for both user kinds. A dial code requires a number, and a number without a dial
        /// code is an error.
        /// </summary>
        private void ValidatePhone2()
        {
            IsPhone2Error = false;
            PickerPhone2Color = Color.FromHex("#8E8E8E");
            Phone2Color = Color.FromHex("#8E8E8E");
            var isPhone2Filled = !string.IsNullOrWhiteSpace(Phone2DialCode);
            if (isPhone2Filled)
            {
                if (string.IsNullOrWhiteSpace(entryPhone2))
                {
                    IsPhone2Error = true;
                    Phone2TextError = "Please enter a Phone2.";
                    PickerPhone2Color = Color.Red;
                    Phone2Color = Color.Red;
                }
                else
                {
                    IsPhone2Error = false;
                    PickerPhone2Color = Color.FromHex("#8E8E8E");
                    Phone2Color = Color.FromHex("#8E8E8E");
                }
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(entryPhone2) || _validateService.ValidateIsNumeric(entryPhone2))
                {
                    IsPhone2Error = true;
                    Phone2TextError = "Please enter a valid Phone2.";
                    PickerPhone2Color = Color.Red;
                    Phone2Color = Color.Red;
                }
            }
        }
        private DialCodesModel _SelectedDialCodePhone2;
        /// <summary>
        /// Works like SelectedDialCodePhone1: it maps the chosen entry to Phone2DialCode and
        /// Phone2CountryId, then validates again.
        /// </summary>
        public DialCodesModel SelectedDialCodePhone2
        {
            get { return _SelectedDialCodePhone2; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _SelectedDialCodePhone2, value);
                    Phone2DialCode = !string.IsNullOrWhiteSpace(_SelectedDialCodePhone2.DialCode) ? "+" + _SelectedDialCodePhone2.DialCode : string.Empty;
                    Phone2CountryId = _SelectedDialCodePhone2.CountryId;
                    ValidatePhone2();
                }
            }
        }
        private int? _Phone2CountryId;
        /// <summary>
        /// Sent as Phone2CountryId on a seafarer save. Applicants never send it.
        /// </summary>
        public int? Phone2CountryId
        {
            get { return _Phone2CountryId; }
            set { SetProperty(ref _Phone2CountryId, value); }
        }

        private string _Phone2DialCode;
        public string Phone2DialCode
        {
            get { return _Phone2DialCode; }
            set
            {
                SetProperty(ref _Phone2DialCode, value);
            }
        }
        private string _entryPhone2;
        /// <summary>
        /// Like entryPhone1, every assignment revalidates, including the assignment made while
        /// loading.
        /// </summary>
        public string entryPhone2
        {
            get { return _entryPhone2; }
            set
            {
                SetProperty(ref _entryPhone2, value);
                ValidatePhone2();
            }
        }
        private Color _Phone2Color = Color.FromHex("#8E8E8E");
        public Color Phone2Color
        {
            get { return _Phone2Color; }
            set { SetProperty(ref _Phone2Color, value); }
        }
        private string _Phone2TextError;
        public string Phone2TextError
        {
            get { return _Phone2TextError; }
            set { SetProperty(ref _Phone2TextError, value); }
        }
        private bool _IsPhone2Error;
        public bool IsPhone2Error
        {
            get { return _IsPhone2Error; }
            set { SetProperty(ref _IsPhone2Error, value); }
        }
        private Color _PickerPhone2Color = Color.FromHex("#8E8E8E");
        public Color PickerPhone2Color
        {
            get { return _PickerPhone2Color; }
            set { SetProperty(ref _PickerPhone2Color, value); }
        }
        /// <summary>
        /// Checks the one required number. An empty entry always fails, and a filled entry passes
        /// only with a dial code. For example, entry "9171234567" with no dial code gives the
        /// valid-number message, and the same entry with "+63" clears every error.
        /// </summary>
        private void ValidateMobilePhone1()
        {
            IsMobilePhone1Error = false;
            PickerMobilePhone1Color = Color.FromHex("#8E8E8E");
            MobilePhone1Color = Color.FromHex("#8E8E8E");
            // Mobile Phone1 is the only required number: an empty entry is always an error
            // whatever the dial code is, so the blank check inside the branch below can never be
            // true.
            if (string.IsNullOrWhiteSpace(entryMobilePhone1))
            {
                IsMobilePhone1Error = true;
                if (IsApplicant)
                {
                    MobilePhone1TextError = "Please enter a Mobile Phone";
                }
                else
                {
                    MobilePhone1TextError = "Please enter a Mobile Phone1.";
                }
                PickerMobilePhone1Color = Color.Red;
                MobilePhone1Color = Color.Red;
            }
            else
            {
                // At this point the entry is known to be non-blank, so only the presence of a dial
                // code decides between passing and the valid-number message.
                var isPhoneFilled = !string.IsNullOrWhiteSpace(MobilePhone1DialCode);
                if (isPhoneFilled)
                {
                    if (string.IsNullOrWhiteSpace(entryMobilePhone1))
                    {
                        IsMobilePhone1Error = true;
                        if (IsApplicant)
                        {
                            MobilePhone1TextError = "Please enter a Mobile Phone";
                        }
                        else
                        {
                            MobilePhone1TextError = "Please enter a Mobile Phone1.";
                        }
                        PickerMobilePhone1Color = Color.Red;
                        MobilePhone1Color = Color.Red;
                    }
                    else
                    {
                        IsMobilePhone1Error = false;
                        PickerMobilePhone1Color = Color.FromHex("#8E8E8E");
                        MobilePhone1Color = Color.FromHex("#8E8E8E");
                    }
                }
                else
                {
                    // This branch is reached only with a non-blank entry, so the first condition
                    // always holds and a mobile number without a dial code is always rejected.
                    if (!string.IsNullOrWhiteSpace(entryMobilePhone1) || _validateService.ValidateIsNumeric(entryMobilePhone1))
                    {
                        IsMobilePhone1Error = true;
                        if (IsApplicant)
                        {
                            MobilePhone1TextError = "Please enter a valid Mobile Phone";
                        }
                        else
                        {
                            MobilePhone1TextError = "Please enter a valid Mobile Phone1.";
                        }
                        MobilePhone1Color = Color.Red;
                        PickerMobilePhone1Color = Color.Red;
                    }
                }
            }
        }
        private string _MobilePhone1DialCode;
        public string MobilePhone1DialCode
        {
            get { return _MobilePhone1DialCode; }
            set { SetProperty(ref _MobilePhone1DialCode, value); }
        }
        private string _entryMobilePhone1;
        /// <summary>
        /// Because this setter validates on every assignment, loading a record with no mobile
        /// number already shows the required-number error before the user types anything.
        /// </summary>
        public string entryMobilePhone1
        {
            get { return _entryMobilePhone1; }
            set
            {
                SetProperty(ref _entryMobilePhone1, value);
                ValidateMobilePhone1();
            }
        }
        private DialCodesModel _SelectedDialCodeMobilePhone1;
        /// <summary>
        /// Maps the chosen entry to MobilePhone1DialCode and MobilePhone1CountryId, then validates
        /// again. A null lookup result leaves all three values unchanged.
        /// </summary>
        public DialCodesModel SelectedDialCodeMobilePhone1
        {
            get { return _SelectedDialCodeMobilePhone1; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _SelectedDialCodeMobilePhone1, value);
                    MobilePhone1DialCode = !string.IsNullOrWhiteSpace(_SelectedDialCodeMobilePhone1.DialCode) ? "+" + _SelectedDialCodeMobilePhone1.DialCode : string.Empty;
                    MobilePhone1CountryId = _SelectedDialCodeMobilePhone1.CountryId;
                    ValidateMobilePhone1();
                }
            }
        }
        private int? _MobilePhone1CountryId;
        /// <summary>
        /// Sent as MobilePhone1CountryId on a seafarer save and as MobilePhoneCountryId on an
        /// applicant save.
        /// </summary>
        public int? MobilePhone1CountryId
        {
            get { return _MobilePhone1CountryId; }
            set { SetProperty(ref _MobilePhone1CountryId, value); }
        }
        private Color _MobilePhone1Color = Color.FromHex("#8E8E8E");
        public Color MobilePhone1Color
        {
            get { return _MobilePhone1Color; }
            set { SetProperty(ref _MobilePhone1Color, value); }
        }
        private string _MobilePhone1TextError;
        public string MobilePhone1TextError
        {
            get { return _MobilePhone1TextError; }
            set { SetProperty(ref _MobilePhone1TextError, value); }
        }
        private bool _IsMobilePhone1Error;
        /// <summary>
        /// Both save methods read this flag. When it is true they skip the save without an alert,
        /// so the field message is the only feedback.
        /// </summary>
        public bool IsMobilePhone1Error
        {
            get { return _IsMobilePhone1Error; }
            set { SetProperty(ref _IsMobilePhone1Error, value); }
        }
        private Color _PickerMobilePhone1Color = Color.FromHex("#8E8E8E");
        public Color PickerMobilePhone1Color
        {
            get { return _PickerMobilePhone1Color; }
            set { SetProperty(ref _PickerMobilePhone1Color, value); }
        }
        /// <summary>
        /// The optional second mobile follows the both-or-neither rule of the landlines. Both
        /// failure cases use the same message text.
        /// </summary>
        private void ValidateMobilePhone2()
        {
            IsMobilePhone2Error = false;
            PickerMobilePhone2Color = Color.FromHex("#8E8E8E");
            MobilePhone2Color = Color.FromHex("#8E8E8E");
            var isPhoneFilled = !string.IsNullOrWhiteSpace(MobilePhone2DialCode);
            if (isPhoneFilled)
            {
                if (string.IsNullOrWhiteSpace(entryMobilePhone2))
                {
                    IsMobilePhone2Error = true;
                    MobilePhone2TextError = "Please enter a Mobile Phone2";
                    PickerMobilePhone2Color = Color.Red;
                    MobilePhone2Color = Color.Red;
                }
                else
                {
                    IsMobilePhone2Error = false;
                    PickerMobilePhone2Color = Color.FromHex("#8E8E8E");
                    MobilePhone2Color = Color.FromHex("#8E8E8E");
                }
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(entryMobilePhone2) || _validateService.ValidateIsNumeric(entryMobilePhone2))
                {
                    IsMobilePhone2Error = true;
                    MobilePhone2TextError = "Please enter a Mobile Phone2";
                    PickerMobilePhone2Color = Color.Red;
                    MobilePhone2Color = Color.Red;
                }
            }
        }
        private string _MobilePhone2DialCode;
        public string MobilePhone2DialCode
        {
            get { return _MobilePhone2DialCode; }
            set { SetProperty(ref _MobilePhone2DialCode, value); }
        }
        private string _entryMobilePhone2;
        public string entryMobilePhone2
        {
            get { return _entryMobilePhone2; }
            set
            {
                SetProperty(ref _entryMobilePhone2, value);
                ValidateMobilePhone2();
            }
        }
        private DialCodesModel _SelectedDialCodeMobilePhone2;
        public DialCodesModel SelectedDialCodeMobilePhone2
        {
            get { return _SelectedDialCodeMobilePhone2; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _SelectedDialCodeMobilePhone2, value);
                    // This always adds "+", so an empty DialCode still gives "+" and that counts
                    // as a filled dial code.
                    MobilePhone2DialCode = "+" + _SelectedDialCodeMobilePhone2.DialCode;
                    MobilePhone2CountryId = _SelectedDialCodeMobilePhone2.CountryId;
                    ValidateMobilePhone2();
                }
            }
        }
        private int? _MobilePhone2CountryId;
        /// <summary>
        /// Sent as MobilePhone2CountryId on a seafarer save. It is set only by the
        /// SelectedDialCodeMobilePhone2 setter.
        /// </summary>
        public int? MobilePhone2CountryId
        {
            get { return _MobilePhone2CountryId; }
            set { SetProperty(ref _MobilePhone2CountryId, value); }
        }
        private Color _MobilePhone2Color = Color.FromHex("#8E8E8E");
        public Color MobilePhone2Color
        {
            get { return _MobilePhone2Color; }
            set { SetProperty(ref _MobilePhone2Color, value); }
        }
        private string _MobilePhone2TextError;
        public string MobilePhone2TextError
        {
            get { return _MobilePhone2TextError; }
            set { SetProperty(ref _MobilePhone2TextError, value); }
        }
        private bool _IsMobilePhone2Error;
        public bool IsMobilePhone2Error
        {
            get { return _IsMobilePhone2Error; }
            set { SetProperty(ref _IsMobilePhone2Error, value); }
        }
        private Color _PickerMobilePhone2Color = Color.FromHex("#8E8E8E");
        public Color PickerMobilePhone2Color
        {
            get { return _PickerMobilePhone2Color; }
            set { SetProperty(ref _PickerMobilePhone2Color, value); }
        }

        private Color _lineEmail1Color = Color.FromHex("#8E8E8E");
        /// <summary>
        /// Email1's error state. It is set by OnEmail1EntryUnfocused, and by the save methods when
        /// the server returns the status code they map to CONTACT_INFORMATION_ERROR_001.
        /// OnEmail1TextChange clears it.
        /// </summary>
        public Color lineEmail1Color
        {
            get { return _lineEmail1Color; }
            set { SetProperty(ref _lineEmail1Color, value); }
        }
        private string _lblEmail1Error = string.Empty;
        public string lblEmail1Error
        {
            get { return _lblEmail1Error; }
            set { SetProperty(ref _lblEmail1Error, value); }
        }

        private bool _lblEmail1ErrorIsVisible;
        public bool lblEmail1ErrorIsVisible
        {
            get { return _lblEmail1ErrorIsVisible; }
            set { SetProperty(ref _lblEmail1ErrorIsVisible, value); }
        }

        /// <summary>
        /// Called by the page as Email1 is typed: an edit clears the error shown for the old
        /// address.
        /// </summary>
        public void OnEmail1TextChange(string oldValue, string newValue)
        {
            // An event whose old and new text are equal leaves any error that is already shown in
            // place.
            if (oldValue != newValue)
            {
                lineEmail1Color = Color.FromHex("#8E8E8E");
                lblEmail1Error = string.Empty;
                lblEmail1ErrorIsVisible = false;
            }
        }

        /// <summary>
        /// Called by the page when Email1 loses focus. Save stops without a message on a missing
        /// or invalid Email1, so the field says why here.
        /// </summary>
        public void OnEmail1EntryUnfocused()
        {
            // ContactInfo is null until a load has filled it, so the null-conditional read treats
            // that case as a missing address.
            if (string.IsNullOrWhiteSpace(ContactInfo?.Email1))
            {
                lblEmail1Error = "Please enter an E-mail.";
            }
            else if (!_validateService.ValidateEmail(ContactInfo.Email1))
            {
                lblEmail1Error = "Please enter a valid E-mail.";
            }
            else
            {
                // A valid address returns early and leaves the current colour and message as they
                // are. Clearing them is left to OnEmail1TextChange.
                return;
            }
            lineEmail1Color = Color.Red;
            lblEmail1ErrorIsVisible = true;
        }

        /// <summary>
        /// Called by the page as Email2 is typed. Email2's line and error label are not bound to
        /// this view model, so there is no state to update; save checks Email2 itself.
        /// </summary>
        public void OnEmail2TextChange(string oldValue, string newValue)
        {
        }

        /// <summary>
        /// Called by the page when Email2 loses focus; as with OnEmail2TextChange, nothing here is
        /// shown for Email2.
        /// </summary>
        public void OnEmail2EntryUnfocused()
        {
        }
        private DialCodesList _DialCodesList;
        /// <summary>
        /// The wrapper passed to the country code popup under the DialCodesModel key. It is rebuilt
        /// on each forward load and stays null until the first one, so a popup opened earlier
        /// receives null.
        /// </summary>
        public DialCodesList DialCodesList
        {
            get { return _DialCodesList; }
            set { SetProperty(ref _DialCodesList, value); }
        }

        private bool _IsFromPhone1;
        /// <summary>
        /// These routing flags are echoed back by the popup. OnNavigatedTo resets all four and then
        /// reads them from the return parameters.
        /// </summary>
        public bool IsFromPhone1
        {
            get { return _IsFromPhone1; }
            set { SetProperty(ref _IsFromPhone1, value); }
        }

        private bool _IsFromPhone2;
        public bool IsFromPhone2
        {
            get { return _IsFromPhone2; }
            set { SetProperty(ref _IsFromPhone2, value); }
        }

        private bool _IsFromMobilePhone1;
        public bool IsFromMobilePhone1
        {
            get { return _IsFromMobilePhone1; }
            set { SetProperty(ref _IsFromMobilePhone1, value); }
        }

        private bool _IsFromMobilePhone2;
        public bool IsFromMobilePhone2
        {
            get { return _IsFromMobilePhone2; }
            set { SetProperty(ref _IsFromMobilePhone2, value); }
        }

        private DialCodesModel _SelectedDialCode;
        /// <summary>
        /// The last entry returned by the popup. It is only a hand-off before being copied into the
        /// matching field's selection property.
        /// </summary>
        public DialCodesModel SelectedDialCode
        {
            get { return _SelectedDialCode; }
            set { SetProperty(ref _SelectedDialCode, value); }
        }
      
        /// <summary>
        /// Keeps the services this class uses and passes the shared ones to the base view model. An
        /// App Center analytics event is recorded each time an instance is built.
        /// </summary>
        public ContactInformationEditViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            IUserProfileManager userProfileManager,
            IPinStorage pinStorage,
            ICommonServiceManager commonServiceManager,
            IStringHelper stringHelper,
            IValidateService validateService,
            INetworkConnectivity networkConnectivity,
            ISettings settings,
            IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            INotificationRegistrationService notificationRegistrationService, 
            IPageTimeoutService pageTimeoutService,
            IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _userProfileManager = userProfileManager;
            _pinStorage = pinStorage;
            _commonServiceManager = commonServiceManager;
            _stringHelper = stringHelper;
            _validateService = validateService;
            _networkConnectivity = networkConnectivity;
            _settings = settings;
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Contact Information Edit Page has been accessed");

            regexHelper = new RegexHelper();
        }

        /// <summary>
        /// Looked up from the message service on every read, not cached.
        /// </summary>
        public string TemplateTitle => MessageHelperService.GetMessage("CONTACT_INFORMATION_TITLE_002");
        public string TemplateBackButton => "\uF111";

        DelegateCommand _BackCommand;

        /// <summary>
        /// Created on first read and reused after that, so every read returns the same command
        /// instance.
        /// </summary>
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));

        private async void ExecuteBackCommand()
        {
            // The back button asks for confirmation first, since leaving this way drops any
            // unsaved edits.
            var result = await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_002"), MessageHelperService.GetMessage("VALUE_HELPER_LABEL_001"), MessageHelperService.GetMessage("VALUE_HELPER_LABEL_002"));
            if (result == true)
            {
                ExecuteBackNavigation();
            }
        }

        /// <summary>
        /// Returns to the previous page with the profile values this page was opened with. It is
        /// async void, so its callers do not wait for it and go on, or return, while the navigation
        /// is still pending.
        /// </summary>
        private async void ExecuteBackNavigation()
        {
            var parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("UserName", Username);
            parameters.Add("DisplayID", DisplayID);

            // Applicant parameters are added only for applicants, so the previous page keeps track
            // of the tab it came from.
            if (IsApplicant)
            {
                parameters.Add("IsApplicant", IsApplicant);
                parameters.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            }
            await NavigationService.GoBackAsync(parameters);
        }

        /// <summary>
        /// This is used only after a save during a forced update, and it passes on the forced flag
        /// so the address screen carries on the same flow.
        /// </summary>
        private async void ExecuteNavigateToAddress()
        {
            // Unlike the back navigation, this leaves out the applicant values and navigates
            // forward to EditAddressInformation.
            var parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("UserName", Username);
            parameters.Add("IsFromForceUpdateContactInfo", IsFromForceUpdateContactInfo);
            parameters.Add("DisplayID", DisplayID);

            await NavigationService.NavigateAsync("EditAddressInformation", parameters);
        }

        DelegateCommand _SaveCommand;

        /// <summary>
        /// Cached in the same way as BackCommand.
        /// </summary>
        public DelegateCommand SaveCommand => _SaveCommand ?? (_SaveCommand = new DelegateCommand(ExecuteSaveCommand));

        /// <summary>
        /// Checks only the e-mails here and then hands off to the applicant or seafarer save. The
        /// phone error flags are checked inside those methods. A failed e-mail check does nothing
        /// visible, apart from the busy state turning on and off.
        /// </summary>
        private async void ExecuteSaveCommand()
        {
            try
            {
                // The finally block resets IsBusy even when validation fails and no save is tried.
                IsBusy = true;

                if (IsApplicant)
                {
                    // Applicants need a valid Email1 to save; when it is missing or invalid the
                    // save just stops and no message is shown.
                    if (!string.IsNullOrWhiteSpace(ContactInfo.Email1) && _validateService.ValidateEmail(ContactInfo.Email1))
                    {
                        await SaveApplicantInfo();

                    }
                }
                else
                {
                    // Seafarers need Email1; Email2 is optional, but when it is given both
                    // addresses must be valid before saving.
                    if (!string.IsNullOrWhiteSpace(ContactInfo.Email1))
                    {
                        if (!string.IsNullOrWhiteSpace(ContactInfo.Email2))
                        {
                            if (_validateService.ValidateEmail(ContactInfo.Email1) && _validateService.ValidateEmail(ContactInfo.Email2))
                            {
                                await SaveContactInfo();
                            }
                        }
                        else
                        {
                            if (_validateService.ValidateEmail(ContactInfo.Email1))
                            {
                                await SaveContactInfo();
                            }
                        }
                    }
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Sends the applicant's new contact values together with the loaded PreviousValue, then
        /// acts on the status code. On success it may store the local user again and then
        /// navigates; one code marks Email1; other codes show alerts, go back or log out. IsBusy is
        /// cleared before each alert this method shows.
        /// </summary>
        private async Task SaveApplicantInfo()
        {
            string MESSAGE_INFO_001 = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            string MESSAGE_INFO_002 = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            if (_networkConnectivity.CheckConnection())
            {
                // Only the landline and Mobile Phone1 are checked for applicants, since the other
                // two fields are not part of their record.
                if (!IsPhone1Error && !IsMobilePhone1Error)
                {
                    // This text form is the new value sent alongside PreviousValue, and each
                    // number is written as "<dial code> <number>".
                    var applicantConactInformation = new ApplicantContactInformationValue()
                    {
                        EmailAddress = ContactInfo.Email1,
                        Telephone = $"{Phone1DialCode} {entryPhone1}",
                        Cellphone = $"{MobilePhone1DialCode} {entryMobilePhone1}",
                        SkypeID = ContactInfo.SkypeId
                    };

                    // The entity carries each number without its dial code, plus the country id,
                    // while the text values keep the combined form. For example, dial code "+63",
                    // entry "2123456" and country id 5 send Phone "2123456", PhoneCountryId 5 and
                    // Telephone "+63 2123456". A null entry is sent as an empty string.
                    var saveApplicantContactInfo = new UpdateApplicantContactEntity()
                    {
                        Email = ContactInfo.Email1,
                        Phone = string.Format("{0}", string.IsNullOrEmpty(entryPhone1) ? string.Empty : entryPhone1.ToString()),
                        PhoneCountryId = Phone1CountryId.HasValue ? Phone1CountryId : null,
                        MobilePhone = string.Format("{0}", string.IsNullOrEmpty(entryMobilePhone1) ? string.Empty : entryMobilePhone1.ToString()),
                        MobilePhoneCountryId = MobilePhone1CountryId.HasValue ? MobilePhone1CountryId : null,
                        SkypeId = ContactInfo.SkypeId,
                        CurrentContactInfoValue = applicantConactInformation,
                        PreviousContactInfoValue = PreviousValue
                    };

                    // The StatusCode of the result alone decides which branch below runs.
                    var resultApplicantContact = await _userProfileManager.UpdateApplicantContactInformation(saveApplicantContactInfo);

                    if (resultApplicantContact.StatusCode == 0)
                    {
                        // When the stored login id matches this profile's username, the local user
                        // is saved again under the new e-mail, keeping the same name and PIN.
                        string userID = _pinStorage.RetrieveUserID();
                        if (!string.IsNullOrWhiteSpace(userID))
                        {
                            // Strings are compared with ordinal equality, so the stored id must
                            // match Username exactly, including case, before the local credentials
                            // are rewritten.
                            if (userID == Username)
                            {
                                // Username changes before SaveUser runs, so it keeps the new
                                // e-mail even when the local save fails.
                                Username = ContactInfo.Email1;
                                var firstNameApplicant = _pinStorage.RetrieveFirstName();
                                var lastNameApplicant = _pinStorage.RetrieveLastName();
                                var pinApplicant = _pinStorage.RetrievePIN();
                                var resultSaveUserApplicant = _pinStorage.SaveUser(ContactInfo.Email1, firstNameApplicant, lastNameApplicant, pinApplicant);
                                // If the local save fails, no message is shown and the page does
                                // not move; the method just reaches the return below.
                                if (resultSaveUserApplicant == true)
                                {
                                    IsBusy = false;
                                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_001"), MESSAGE_INFO_001);
                                    // SeafarerID is stored only on the path where the local user
                                    // was saved again.
                                    _settings.SetValue("SeafarerID", UserID);

                                    if (IsFromForceUpdateContactInfo)
                                    {
                                        ExecuteNavigateToAddress();
                                        return;
                                    }

                                    ExecuteBackNavigation();
                                    return;
                                }
                            }
                            else
                            {
                                // When the stored id differs, only the in-memory Username changes.
                                // SeafarerID is not written to settings on this path, and the
                                // success alert and navigation still follow.
                                Username = ContactInfo.Email1;
                                IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_001"), MESSAGE_INFO_001);
                                if (IsFromForceUpdateContactInfo)
                                {
                                    ExecuteNavigateToAddress();
                                    return;
                                }
                                ExecuteBackNavigation();
                                return;
                            }
                        }
                        // When no user id is stored after a successful save, nothing is shown and
                        // the page stays where it is.
                        return;
                    }
                    else if (resultApplicantContact.StatusCode == 13)
                    {
                        // For this status code the CONTACT_INFORMATION_ERROR_001 message appears
                        // under Email1 instead of an alert. IsBusy stays set until the finally
                        // block of ExecuteSaveCommand clears it.
                        lineEmail1Color = Color.Red;
                        lblEmail1Error = MessageHelperService.GetMessage("CONTACT_INFORMATION_ERROR_001");
                        lblEmail1ErrorIsVisible = true;
                        return;
                    }
                    else if (resultApplicantContact.StatusCode == 100)
                    {
                        // After the alert, the page goes back with the profile parameters, without
                        // waiting for the navigation to finish.
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MESSAGE_INFO_001);
                        ExecuteBackNavigation();
                        return;
                    }
                    else if (resultApplicantContact.StatusCode == 401)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), MESSAGE_INFO_001);
                        // The logout is awaited before the state is marked as not authorized.
                        await ExecuteLogOut();
                        SetNotAuthorized();
                        return;
                    }
                    // Any other status code gets a generic failure alert and the page stays open,
                    // so the user can try again.
                    await PageDialogService.DisplayAlertAsync(MESSAGE_INFO_002, "Unable to save user information. Try again later", MESSAGE_INFO_001);
                }
            }
            else
            {
                // Offline path: nothing is sent, and the alert uses the MESSAGE_ERROR_010 text
                // while the page stays open.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(MESSAGE_INFO_002, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), MESSAGE_INFO_001);
            }
        }

        /// <summary>
        /// The seafarer counterpart of SaveApplicantInfo. All four phones must be free of errors,
        /// the loaded SeafarerContactId identifies the record, no previous value is sent, and the
        /// status that marks Email1 is 10 rather than 13.
        /// </summary>
        private async Task SaveContactInfo()
        {
            string MESSAGE_INFO_001 = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            string MESSAGE_INFO_002 = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            if (_networkConnectivity.CheckConnection())
            {
                // Any one of the four flags blocks the save without an alert and relies on the
                // message already shown under that field.
                if (!IsPhone1Error && !IsPhone2Error && !IsMobilePhone1Error && !IsMobilePhone2Error)
                {
                    // Each number is sent without its dial code and next to its country id, with
                    // null or empty entries sent as empty strings. Email2 is sent as it is,
                    // including when it is empty.
                    var saveContactInformation = new UpdateContactInfoEntity()
                    {
                        Username = Username,
                        Email1 = ContactInfo.Email1,
                        Email2 = ContactInfo.Email2,
                        //Phone1CountryID
                        Phone1CountryId = Phone1CountryId.HasValue ? Phone1CountryId : null,

                        //Phone1
                        Phone1 = string.Format("{0}", string.IsNullOrEmpty(entryPhone1) ? string.Empty : entryPhone1.ToString()),

                        //Phone2CountryID
                        Phone2CountryId = Phone2CountryId.HasValue ? Phone2CountryId : null,

                        //Phone2
                        Phone2 = string.Format("{0}", string.IsNullOrEmpty(entryPhone2) ? string.Empty : entryPhone2.ToString()),
                        //MobilePhone1CountryId
                        MobilePhone1CountryId = MobilePhone1CountryId.HasValue ? MobilePhone1CountryId : null,

                        //MobilePhone1
                        MobilePhone1 = string.Format("{0}", string.IsNullOrEmpty(entryMobilePhone1) ? string.Empty : entryMobilePhone1.ToString()),

                        //MobilePhone2CountryID
                        MobilePhone2CountryId = MobilePhone2CountryId.HasValue ? MobilePhone2CountryId : null,

                        //MobilePhone2
                        MobilePhone2 = string.Format("{0}", string.IsNullOrEmpty(entryMobilePhone2) ? string.Empty : entryMobilePhone2.ToString()),
                        SkypeId = ContactInfo.SkypeId,
                        SeafarerContactId = ContactInfo.SeafarerContactId
                    };
                    var resultConditionalQuestion = await _userProfileManager.UpdateSeafarerContactInformation(saveContactInformation);
                    if (resultConditionalQuestion.StatusCode == 0)
                    {
                        var usernameSeafarer = _pinStorage.RetrieveUserID();
                        if (!string.IsNullOrWhiteSpace(usernameSeafarer))
                        {
                            // Unlike the applicant path, a matching login also refreshes the
                            // profile picture before the user is stored again.
                            if (usernameSeafarer == Username)
                            {
                                Username = ContactInfo.Email1;
                                var firstNameSeafarer = _pinStorage.RetrieveFirstName();
                                var lastNameSeafarer = _pinStorage.RetrieveLastName();
                                var pinSeafarer = _pinStorage.RetrievePIN();

                                // The picture is looked up again while Username still points at
                                // the old value it had before the new e-mail was set.
                                await UpdateProfilePictureFileName();

                                var resultSaveUserSeafarer = _pinStorage.SaveUser(ContactInfo.Email1, firstNameSeafarer, lastNameSeafarer, pinSeafarer);

                                // When SaveUser fails, control falls through to the return below,
                                // with no alert and no navigation.
                                if (resultSaveUserSeafarer == true)
                                {
                                    IsBusy = false;
                                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_001"), MESSAGE_INFO_001);
                                    // SeafarerID is written only on this branch, not on the branch
                                    // where the stored id differs.
                                    _settings.SetValue("SeafarerID", UserID);
                                    if (IsFromForceUpdateContactInfo)
                                    {
                                        ExecuteNavigateToAddress();
                                    }
                                    else
                                    {
                                        ExecuteBackNavigation();
                                    }
                                }
                            }
                            else
                            {
                                Username = ContactInfo.Email1;
                                IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_001"), MESSAGE_INFO_001);
                                if (IsFromForceUpdateContactInfo)
                                {
                                    ExecuteNavigateToAddress();
                                    return;
                                }
                                ExecuteBackNavigation();
                                return;
                            }
                        }
                        // Reached after the matching-login branch, or when no user id is stored.
                        // In the latter case nothing is shown and the page stays open.
                        return;
                    }
                    else if (resultConditionalQuestion.StatusCode == 10)
                    {
                        // Same handling as the applicant path's Email1 code: a message under the
                        // field, no alert, and IsBusy cleared later by the caller's finally block.
                        lineEmail1Color = Color.Red;
                        lblEmail1Error = MessageHelperService.GetMessage("CONTACT_INFORMATION_ERROR_001");
                        lblEmail1ErrorIsVisible = true;
                        return;
                    }
                    else if (resultConditionalQuestion.StatusCode == 100)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MESSAGE_INFO_001);
                        ExecuteBackNavigation();
                        return;
                    }
                    else if (resultConditionalQuestion.StatusCode == 401)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), MESSAGE_INFO_001);
                        await ExecuteLogOut();
                        SetNotAuthorized();
                        return;
                    }
                    // Any other status gets the generic failure alert, and the page stays open so
                    // the user can retry.
                    await PageDialogService.DisplayAlertAsync(MESSAGE_INFO_002, "Unable to save user information. Try again later", MESSAGE_INFO_001);
                }
            }
            else
            {
                // Offline path, matching the applicant save.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(MESSAGE_INFO_002, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), MESSAGE_INFO_001);
            }
        }
        /// <summary>
        /// SaveContactInfo calls this after Username has already been set to the new Email1, so the
        /// lookup passes the new e-mail as both name arguments, with true as the third argument.
        /// Status codes other than 0, 100 and 401 leave everything unchanged.
        /// </summary>
        private async Task UpdateProfilePictureFileName()
        {
            string MESSAGE_INFO_001 = MessageHelperService.GetMessage("MESSAGE_INFO_001");

            // Codes 100 and 401 can leave the page or log the user out, but SaveContactInfo still
            // goes on afterwards to save the user locally and navigate.
            SeafarerProfilePicEntity picResult = await _userProfileManager.GetSeafarerProfilePic(Username, Username, true);

            if (picResult.StatusCode == 0)
            {
                // Only a successful result changes ProfileImage, so the navigation that follows
                // returns the new URL.
                ProfileImage = picResult.PictureURL;
            }
            else if (picResult.StatusCode == 100)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MESSAGE_INFO_001);
                // This go-back carries no parameters, unlike ExecuteBackNavigation.
                await NavigationService.GoBackAsync();
                
            }
            else if (picResult.StatusCode == 401)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), MESSAGE_INFO_001);
                await ExecuteLogOut();
                SetNotAuthorized();
            }
        }

        /// <summary>
        /// This only calls the base method.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }
        DelegateCommand<string> _PopUpCommand;

        /// <summary>
        /// The command parameter names the field: Phone1, Phone2, MobilePhone1 or MobilePhone2. Any
        /// other value opens nothing. Each case pushes the same CountryCodePopUp page and differs
        /// only in the flag it adds.
        /// </summary>
        public DelegateCommand<string> PopUpCommand => _PopUpCommand ?? (_PopUpCommand = new DelegateCommand<string>(ExecutePopUpCommand));

        private async void ExecutePopUpCommand(string obj)
        {
            NavigationParameters navParam = new NavigationParameters();
            // Every popup gets the same dial code list; the flag added for each field comes back
            // when the popup closes, so OnNavigatedTo knows which field to update.
            navParam.Add("DialCodesModel", DialCodesList);

            switch (obj)
            {
                case "Phone1":
                    {
                        navParam.Add("IsFromPhone1", true);
                        await NavigationService.PushPopupPageAsync("CountryCodePopUp", navParam);
                    }
                    break;
                case "Phone2":
                    {
                        navParam.Add("IsFromPhone2", true);
                        await NavigationService.PushPopupPageAsync("CountryCodePopUp", navParam);
                    }
                    break;
                case "MobilePhone1":
                    {
                        navParam.Add("IsFromMobilePhone1", true);
                        await NavigationService.PushPopupPageAsync("CountryCodePopUp", navParam);
                    }
                    break;
                case "MobilePhone2":
                    {
                        navParam.Add("IsFromMobilePhone2", true);
                        await NavigationService.PushPopupPageAsync("CountryCodePopUp", navParam);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Handles two kinds of arrival. A back arrival applies the popup's dial code, or moves
        /// further back when the IsFromForceAddress key is present. A forward arrival copies the
        /// navigation parameters, picks the labels and loads the record. It is async void, so the
        /// navigation framework does not wait for the load to finish.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // All four flags are cleared on every arrival so a flag left over from an earlier
            // popup cannot route a new dial code to the wrong field.
            IsFromPhone1 = false;
            IsFromPhone2 = false;
            IsFromMobilePhone1 = false;
            IsFromMobilePhone2 = false;
            // A back navigation here means a popup or the next page has closed, so only the
            // dial-code result is applied and no data is reloaded or overwritten.
            if (NavigationMode == NavigationMode.Back)
            {
                if (parameters.ContainsKey("IsFromForceAddress"))
                {
                    // The flag's value is read but not used; the key's presence alone sends the
                    // user back past this screen.
                    bool isFromForceAddress = (bool)parameters["IsFromForceAddress"];
                    // ExecuteBackNavigation is not awaited, so the flag and dial code checks below
                    // still run on this arrival.
                    ExecuteBackNavigation();
                }
                if (parameters.ContainsKey("IsFromPhone1"))
                    IsFromPhone1 = (bool)parameters["IsFromPhone1"];
                if (parameters.ContainsKey("IsFromPhone2"))
                    IsFromPhone2 = (bool)parameters["IsFromPhone2"];
                if (parameters.ContainsKey("IsFromMobilePhone1"))
                    IsFromMobilePhone1 = (bool)parameters["IsFromMobilePhone1"];
                if (parameters.ContainsKey("IsFromMobilePhone2"))
                    IsFromMobilePhone2 = (bool)parameters["IsFromMobilePhone2"];
                // Each value is cast directly, so whenever one of these keys is present it must
                // hold a bool or a DialCodesModel.
                if (parameters.ContainsKey("SelectedDialCode"))
                    SelectedDialCode = (DialCodesModel)parameters["SelectedDialCode"];
                // Only the first flag that is set wins; the popup is opened with exactly one of
                // them, so only one field receives the selection.
                if (IsFromPhone1)
                {
                    // Setting through the property runs its setter, which fills the dial code
                    // text, the country id and the validation; a null selection is ignored by that
                    // setter.
                    SelectedDialCodePhone1 = SelectedDialCode;
                }
                else if (IsFromPhone2)
                {
                    SelectedDialCodePhone2 = SelectedDialCode;
                }
                else if (IsFromMobilePhone1)
                {
                    SelectedDialCodeMobilePhone1 = SelectedDialCode;
                }
                else if (IsFromMobilePhone2)
                {
                    SelectedDialCodeMobilePhone2 = SelectedDialCode;
                }
            }
            else
            {
                // IsBusy is set here and again inside the try. The finally block clears it on
                // every exit from the try.
                IsBusy = true;
                // Starts true and is cleared below once IsApplicant is known to be true.
                IsNotApplicant = true;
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
                if (parameters.ContainsKey("DisplayID"))
                    DisplayID = (string)parameters["DisplayID"];
                if (parameters.ContainsKey("IsFromForceUpdateContactInfo"))
                {
                    // A forced update hides the back button, so the user has to save, which then
                    // leads on to the address screen.
                    BaseIsContactAddressInfoUpdated = false;
                    IsFromForceUpdateContactInfo = (bool)parameters["IsFromForceUpdateContactInfo"];
                    IsBackVisible = false;
                }
                if (parameters.ContainsKey("IsApplicant"))
                {
                    IsApplicant = (bool)parameters["IsApplicant"];
                }

                if (IsApplicant)
                {
                    // The tab index is read only for applicants, which matches
                    // ExecuteBackNavigation returning it only for them.
                    if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
                    {
                        ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
                    }
                }

                var MESSAGE_INFO_001 = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                var MESSAGE_INFO_002 = MessageHelperService.GetMessage("MESSAGE_INFO_002");

                try
                {
                    IsBusy = true;
                    NoRecordIsVisible = false;

                    // Applicants get fixed label texts, while seafarers get labels from the
                    // message service.
                    if (IsApplicant)
                    {
                        IsNotApplicant = false;
                        lblEmail1Title = "E-mail:";
                        lblPhone1Title = "Landline Phone:";
                        lblMobilePhone1Title = "* Mobile Phone:";
                    }
                    else
                    {
                        lblEmail1Title = MessageHelperService.GetMessage("CONTACT_INFORMATION_LABEL_001");
                        lblPhone1Title = MessageHelperService.GetMessage("CONTACT_INFORMATION_LABEL_003");
                        lblMobilePhone1Title = MessageHelperService.GetMessage("CONTACT_INFORMATION_LABEL_008");
                    }

                    // Without a connection the page returns at once, and the finally block still
                    // runs.
                    if (!_networkConnectivity.CheckConnection())
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), MESSAGE_INFO_001);
                        ExecuteBackNavigation();
                        return;
                    }

                    // Both results start as empty entities, and only the one that matches
                    // IsApplicant is fetched.
                    ApplicantContactEntity applicantResult = new ApplicantContactEntity();
                    ContactInfoEntity contactInfoResult = new ContactInfoEntity();

                    if (IsApplicant)
                    {
                        applicantResult = await _userProfileManager.GetApplicantContactInformation();

                        if (applicantResult.StatusCode == 0)
                        {
                            // A status other than 0, 100 or 401 loads nothing and shows no alert,
                            // which leaves the fields empty while the finally block still runs.
                            await InitializeApplicantDetails(applicantResult);
                        }
                        else if (applicantResult.StatusCode == 100)
                        {
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MESSAGE_INFO_001);
                            // Not awaited, so the finally block runs without waiting for the
                            // navigation.
                            ExecuteBackNavigation();
                        }
                        else if (applicantResult.StatusCode == 401)
                        {
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), MESSAGE_INFO_001);
                            await ExecuteLogOut();
                            SetNotAuthorized();
                        }
                    }
                    else
                    {
                        // Keyed by Username, taken from the UserName parameter.
                        var resultConditionalQuestion = await _userProfileManager.GetSeafarerContactInformation(Username);
                        contactInfoResult = resultConditionalQuestion;

                        if (contactInfoResult.StatusCode == 0)
                        {
                            await InitializeSeafarerDetails(contactInfoResult);
                        }
                        else if (contactInfoResult.StatusCode == 100)
                        {
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MESSAGE_INFO_001);
                            // On the seafarer path the page goes back without parameters, while
                            // the applicant path uses ExecuteBackNavigation.
                            await NavigationService.GoBackAsync();
                        }
                        else if (contactInfoResult.StatusCode == 401)
                        {
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), MESSAGE_INFO_001);
                            await ExecuteLogOut();
                            // The logout and SetNotAuthorized run after the alert is dismissed;
                            // the finally block still resets IsBusy and shows the no-record state.
                            SetNotAuthorized();
                        }
                    }
                }
                finally
                {
                    IsBusy = false;
                    NoRecordIsVisible = true;
                }
            }
        }

        /// <summary>
        /// Stores the seafarer record, builds the dial code list from the countries, then fills
        /// each phone's entry and dial code from the stored values. Numbers go through
        /// RemoveSpecialCharacters before they are displayed.
        /// </summary>
        private async Task InitializeSeafarerDetails(ContactInfoEntity resultSeafarer)
        {
            var MESSAGE_INFO_001 = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var MESSAGE_INFO_002 = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            ContactInfo = resultSeafarer;
            int? CountryID = null;

            OrganizeDialCode organizeDialCode = new OrganizeDialCode();

            // Each entry in the returned list carries its own StatusCode, and the check below
            // reads only the first entry's code.
            var resultCountry = await _commonServiceManager.GetCountries(Username, CountryID);

            // The status of the first country entry stands for the whole call; a code of 100
            // aborts loading and leaves this page.
            if (resultCountry?.FirstOrDefault()?.StatusCode == 100)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MESSAGE_INFO_001);
                // The go-back is awaited, but the finally block of OnNavigatedTo still runs
                // afterwards and sets NoRecordIsVisible.
                await NavigationService.GoBackAsync();
            }
            else
            {
                if (resultCountry == null)
                {
                    // The seafarer path goes on with an empty list, so no dial codes are offered
                    // and each number loads without a prefix.
                    resultCountry = new List<CountryEntity>();
                }

                // Countries are sorted by name before the dial codes are built from them, so the
                // picker follows that order.
                var resultCountrySorted = resultCountry.OrderBy(c => c.CountryName);

                DialCodesList = new DialCodesList();

                Countries = new SmartObservableCollection<CountryEntity>(resultCountrySorted);
                DialCodes = new List<DialCodesModel>();
                // mobilePhoneFormatted holds Mobile Phone1 and mobilePhone1Formatted holds Mobile
                // Phone2. A blank stored value stays an empty string, so the entry setters receive
                // an empty string rather than null.
                var mobilePhoneFormatted = string.Empty;
                var mobilePhone1Formatted = string.Empty;
                var phone1Formatted = string.Empty;
                var phone2Formatted = string.Empty;

                if (!string.IsNullOrWhiteSpace(ContactInfo.MobilePhone1))
                {
                    mobilePhoneFormatted = _stringHelper.RemoveSpecialCharacters(ContactInfo.MobilePhone1);
                }
                else
                {
                    mobilePhoneFormatted = string.Empty;
                }

                if (!string.IsNullOrWhiteSpace(ContactInfo.MobilePhone2))
                {
                    mobilePhone1Formatted = _stringHelper.RemoveSpecialCharacters(ContactInfo.MobilePhone2);
                }
                else
                {
                    mobilePhone1Formatted = string.Empty;
                }

                if (!string.IsNullOrWhiteSpace(ContactInfo.Phone1))
                {
                    phone1Formatted = _stringHelper.RemoveSpecialCharacters(ContactInfo.Phone1);
                }
                else
                {
                    phone1Formatted = string.Empty;
                }

                if (!string.IsNullOrWhiteSpace(ContactInfo.Phone2))
                {
                    phone2Formatted = _stringHelper.RemoveSpecialCharacters(ContactInfo.Phone2);
                }
                else
                {
                    phone2Formatted = string.Empty;
                }


                // DialCodesList is passed on to the country code popup, so it has to hold the same
                // list the lookups below use.
                DialCodes = organizeDialCode.OrganizeDialCodes(Countries);

                DialCodesList.DialCodes = DialCodes;

                // Mobile Phone1, Mobile Phone2, Phone1 and Phone2 are loaded in that order, and
                // each follows the same pattern of entry first, then dial code.
                if (!string.IsNullOrWhiteSpace(ContactInfo.MobilePhone1))
                {
                    if (ContactInfo.UserMobileCountryIdMobilePhone1 != null)
                    {
                        entryMobilePhone1 = mobilePhoneFormatted;
                        // The number is set before the dial code, so the later validation that the
                        // dial code setter runs sees both values; when no country id matches, the
                        // null is ignored and the dial code stays as it was.
                        SelectedDialCodeMobilePhone1 = DialCodes.Where(d => d.CountryId == ContactInfo.UserMobileCountryIdMobilePhone1).FirstOrDefault();
                    }
                    else
                    {
                        entryMobilePhone1 = mobilePhoneFormatted;
                        // With no stored country the dial code is cleared, and the validation that
                        // already ran on the number gives the "no dial code" error.
                        MobilePhone1DialCode = string.Empty;
                    }
                }
                else
                {
                    // A blank stored number leaves both the entry and the dial code empty. For
                    // Mobile Phone1, the entry setter has already raised the required-number
                    // error.
                    entryMobilePhone1 = mobilePhoneFormatted;
                    MobilePhone1DialCode = string.Empty;
                }

                if (!string.IsNullOrWhiteSpace(ContactInfo.MobilePhone2))
                {
                    if (ContactInfo.UserMobileCountryIdMobilePhone2 != null)
                    {
                        entryMobilePhone2 = mobilePhone1Formatted;
                        // Each entry's CountryId is compared with the stored id. When nothing
                        // matches, the setter ignores the null, so the loaded number keeps the
                        // no-dial-code error from its entry setter.
                        SelectedDialCodeMobilePhone2 = DialCodes.Where(d => d.CountryId == ContactInfo.UserMobileCountryIdMobilePhone2).FirstOrDefault();
                    }
                    else
                    {
                        entryMobilePhone2 = mobilePhone1Formatted;
                        MobilePhone2DialCode = string.Empty;
                    }
                }
                else
                {
                    entryMobilePhone2 = mobilePhone1Formatted;
                    MobilePhone2DialCode = string.Empty;
                }

                if (!string.IsNullOrWhiteSpace(ContactInfo.Phone1))
                {
                    if (ContactInfo.UserMobileCountryIdPhone1 != null)
                    {
                        entryPhone1 = phone1Formatted;
                        // A stored landline whose country has no match in the list keeps the
                        // valid-landline error raised when the entry was set.
                        SelectedDialCodePhone1 = DialCodes.Where(d => d.CountryId == ContactInfo.UserMobileCountryIdPhone1).FirstOrDefault();
                    }
                    else
                    {
                        entryPhone1 = phone1Formatted;
                        Phone1DialCode = string.Empty;
                    }
                }
                else
                {
                    entryPhone1 = phone1Formatted;
                    Phone1DialCode = string.Empty;
                }

                if (!string.IsNullOrWhiteSpace(ContactInfo.Phone2))
                {
                    if (ContactInfo.UserMobileCountryIdPhone2 != null)
                    {
                        entryPhone2 = phone2Formatted;
                        SelectedDialCodePhone2 = DialCodes.Where(d => d.CountryId == ContactInfo.UserMobileCountryIdPhone2).FirstOrDefault();
                    }
                    else
                    {
                        entryPhone2 = phone2Formatted;
                        Phone2DialCode = string.Empty;
                    }
                }
                else
                {
                    entryPhone2 = phone2Formatted;
                    Phone2DialCode = string.Empty;
                }
            }
        }

        /// <summary>
        /// The applicant version of the load. It takes only Email1, Phone1, Mobile Phone1 and
        /// SkypeId from the applicant record, puts a None entry first in the dial code list, and
        /// captures PreviousValue for the next save.
        /// </summary>
        private async Task InitializeApplicantDetails(ApplicantContactEntity resultApplicant)
        {
            var MESSAGE_INFO_001 = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var MESSAGE_INFO_002 = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            // The applicant record is copied into the seafarer shape so the same bound fields and
            // save checks serve both kinds of user.
            ContactInfo = new ContactInfoEntity()
            {
                Phone1 = resultApplicant.Phone,
                UserMobileCountryIdPhone1 = resultApplicant.PhoneCountryId,
                MobilePhone1 = resultApplicant.MobilePhone,
                UserMobileCountryIdMobilePhone1 = resultApplicant.MobilePhoneCountryId,
                Email1 = resultApplicant.Email,
                SkypeId = resultApplicant.SkypeId
            };

            int? CountryID = null;

            OrganizeDialCode organizeDialCode = new OrganizeDialCode();

            // Requests the same country list as the seafarer load, keyed by Username.
            var resultCountry = await _commonServiceManager.GetCountries(Username, CountryID);

            // A null list or an empty list gives a null status here, which falls through to the
            // else branch.
            if (resultCountry?.FirstOrDefault()?.StatusCode == 100)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MESSAGE_INFO_001);
                // Awaited, like the seafarer path, and the caller's finally block still runs
                // afterwards.
                await NavigationService.GoBackAsync();
            }
            else
            {
                if (resultCountry == null)
                {
                    // When the country list is null the fields stay empty and PreviousValue is
                    // never set, so a later save sends a null previous value.
                    return;
                }

                var resultCountrySorted = resultCountry.OrderBy(c => c.CountryName);
                DialCodesList = new DialCodesList();

                // Sorted by name before the dial codes are built, as in the seafarer load.
                Countries = new SmartObservableCollection<CountryEntity>(resultCountrySorted);
                DialCodes = new List<DialCodesModel>();

                var mobilePhoneFormatted = string.Empty;
                var phone1Formatted = string.Empty;

                if (!string.IsNullOrWhiteSpace(ContactInfo.MobilePhone1))
                {
                    mobilePhoneFormatted = _stringHelper.RemoveSpecialCharacters(ContactInfo.MobilePhone1);
                }
                else
                {
                    mobilePhoneFormatted = string.Empty;
                }

                if (!string.IsNullOrWhiteSpace(ContactInfo.Phone1))
                {
                    phone1Formatted = _stringHelper.RemoveSpecialCharacters(ContactInfo.Phone1);
                }
                else
                {
                    phone1Formatted = string.Empty;
                }


                DialCodes = organizeDialCode.OrganizeDialCodes(Countries);

                // Applicants get a "None" entry at the top with an empty dial code and a null
                // country, so the landline can be cleared; its empty DialCode gives an empty
                // Phone1DialCode.
                DialCodes.Insert(0, new DialCodesModel { CountryId = null, DialCode = string.Empty, DialCode_CountryName = "None" });

                DialCodesList.DialCodes = DialCodes;

                // Follows the entry-then-dial-code pattern of the seafarer load, only for the two
                // phones that applicants have.
                if (!string.IsNullOrWhiteSpace(ContactInfo.MobilePhone1))
                {
                    if (ContactInfo.UserMobileCountryIdMobilePhone1 != null)
                    {
                        entryMobilePhone1 = mobilePhoneFormatted;
                        SelectedDialCodeMobilePhone1 = DialCodes.Where(d => d.CountryId == ContactInfo.UserMobileCountryIdMobilePhone1).FirstOrDefault();
                    }
                    else
                    {
                        entryMobilePhone1 = mobilePhoneFormatted;
                        MobilePhone1DialCode = string.Empty;
                    }
                }
                else
                {
                    entryMobilePhone1 = mobilePhoneFormatted;
                    // With no stored mobile number, the required-number error is already showing
                    // and no dial code is set.
                    MobilePhone1DialCode = string.Empty;
                }

                if (!string.IsNullOrWhiteSpace(ContactInfo.Phone1))
                {
                    if (ContactInfo.UserMobileCountryIdPhone1 != null)
                    {
                        entryPhone1 = phone1Formatted;
                        // A stored country id of null takes the else branch, so the None entry is
                        // never selected when loading. It is reached only through the popup.
                        SelectedDialCodePhone1 = DialCodes.Where(d => d.CountryId == ContactInfo.UserMobileCountryIdPhone1).FirstOrDefault();
                    }
                    else
                    {
                        entryPhone1 = phone1Formatted;
                        Phone1DialCode = string.Empty;
                    }
                }
                else
                {
                    entryPhone1 = phone1Formatted;
                    Phone1DialCode = string.Empty;
                }

                // The old value is built after the dial codes are resolved, so both the old and
                // the new value read like "+<code> <number>"; with no dial code the text starts
                // with a space, as in " 12345".
                PreviousValue = new ApplicantContactInformationValue()
                {
                    EmailAddress = resultApplicant.Email,
                    Cellphone = $"{MobilePhone1DialCode} {resultApplicant.MobilePhone}",
                    Telephone = $"{Phone1DialCode} {resultApplicant.Phone}",
                    SkypeID = resultApplicant.SkypeId
                };
            }
        }
        /// <summary>
        /// Only passes through to the base class. All parameter handling happens in OnNavigatedTo.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }
    }
}
