/*
 * Backs a form for adding one sea-service record to an applicant's experience. On forward arrival,
 * OnNavigatingTo copies the applicant's identity values from the incoming parameters and, when a
 * connection exists, OrganizeItems loads the rank, flag, engine and vessel-type lists and resets
 * the form. PopUpCommand opens a picker popup with one of those lists. When the popup navigates
 * back, OnNavigatedTo feeds the chosen item into a Selected* property, whose setter updates the
 * label text, the error flag and the label colour. SaveCommand sends the record only when every
 * error flag is false. BackCommand and most save and load outcomes return to the previous page
 * through ExecuteBackNavigation, which hands the identity values back.
 */
using Microsoft.AppCenter.Analytics;
using MelviRix.APIService;
using MelviRix.Common.CommonServices;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantSeaService;
using MelviRix.Entities.CommonEntities.Flag;
using MelviRix.Entities.CommonEntities.Ranks;
using MelviRix.Entities.CommonEntities.VesselEngine;
using MelviRix.Entities.CommonEntities.VesselTypes;
using MelviRix.Entities.Models.Logging;
using MelviRix.Entities.Models.Logging.Applicant;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Applicant.ApplicantSeaService;
using MelviRix.Managers.CommonService;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantSeaServiceViewModels
{
    public partial class AddApplicantSeaServiceViewModel : BaseViewModel
    {        
        /// <summary>
        /// Services stored from the constructor: one saves the record, one supplies the picker
        /// lists, and the connection check runs before the lists are loaded and before saving.
        /// </summary>
        private IApplicantSeaServiceManager _applicantSeaServiceManager;
        private ICommonServiceManager _commonServiceManager;
        private INetworkConnectivity _networkConnectivity;
        #region -- Public & Private properties --
        /// <summary>
        /// The grey #8E8E8E is the normal label colour. The selection setters switch a label to red
        /// when a choice is missing and back to this grey once it is valid.
        /// </summary>
        private Color _KWColor = Color.FromHex("#8E8E8E");
        private Color _GRTColor = Color.FromHex("#8E8E8E");
        private Color _DWTColor = Color.FromHex("#8E8E8E");
        private Color _AgeBuiltColor = Color.FromHex("#8E8E8E");
        /// <summary>
        /// Company, rank, vessel type, vessel and flag start flagged as errors, so SaveCommand will
        /// not send anything while any of them is still set.
        /// </summary>
        private bool _IsCompanyError = true;
        private Color _RankColor = Color.FromHex("#8E8E8E");
        private bool _IsRankError = true;
        private Color _VesselTypeColor = Color.FromHex("#8E8E8E");
        private bool _IsVesselTypeError = true;
        private bool _IsVesselError = true;
        /// <summary>
        /// The *Picker values are what the date controls bind to. ServiceFrom and ServiceTo hold
        /// the last accepted dates, and SaveCommand sends those. All four start at the current
        /// time.
        /// </summary>
        private DateTime? _ServiceFromPicker = DateTime.Now;
        private DateTime? _ServiceFrom = DateTime.Now;
        private DateTime? _ServiceToPicker = DateTime.Now;
        private DateTime? _ServiceTo = DateTime.Now;
        /// <summary>
        /// These are placeholder labels. RankName and VesselFlag keep their previous text when an
        /// entity without an id is assigned. VesselTypeName is overwritten, possibly with an empty
        /// string, whenever a vessel-type list is assigned.
        /// </summary>
        private string _Engine = "Select an Engine Type";
        private string _RankName = "Select a Rank";
        private string _VesselTypeName = "Select a Vessel Type";
        private Color _FlagColor = Color.FromHex("#8E8E8E");
        private bool _IsFlagError = true;
        private string _VesselFlag = "Select a Vessel Flag";
        /// <summary>
        /// DisplayID and ApplicantMainMenuTabIndex are read in OnNavigatingTo, and within this
        /// class they are used only in the parameters sent back by ExecuteBackNavigation.
        /// </summary>
        private string _DisplayID;
        private int _ApplicantMainMenuTabIndex;

        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        public int ApplicantMainMenuTabIndex
        {
            get { return _ApplicantMainMenuTabIndex; }
            set { SetProperty(ref _ApplicantMainMenuTabIndex, value); }
        }
        public Color KWColor
        {
            get { return _KWColor; }
            set { SetProperty(ref _KWColor, value); }
        }
        /// <summary>
        /// The four numeric-field error flags default to false, unlike the flags above. DWT, GRT,
        /// kilowatt and build age therefore do not block saving unless something sets these flags.
        /// </summary>
        private bool _IsKWError;
        public bool IsKWError
        {
            get { return _IsKWError; }
            set { SetProperty(ref _IsKWError, value); }
        }
        public Color GRTColor
        {
            get { return _GRTColor; }
            set { SetProperty(ref _GRTColor, value); }
        }
        private bool _IsGRTError;
        public bool IsGRTError
        {
            get { return _IsGRTError; }
            set { SetProperty(ref _IsGRTError, value); }
        }
        public Color DWTColor
        {
            get { return _DWTColor; }
            set { SetProperty(ref _DWTColor, value); }
        }
        private bool _IsDWTError;
        public bool IsDWTError
        {
            get { return _IsDWTError; }
            set { SetProperty(ref _IsDWTError, value); }
        }
        public Color AgeBuiltColor
        {
            get { return _AgeBuiltColor; }
            set { SetProperty(ref _AgeBuiltColor, value); }
        }
        private bool _IsAgeBuiltError;
        public bool IsAgeBuiltError
        {
            get { return _IsAgeBuiltError; }
            set { SetProperty(ref _IsAgeBuiltError, value); }
        }
        /// <summary>
        /// Free-text vessel details. SaveCommand copies them unchanged into both save payloads
        /// without parsing them.
        /// </summary>
        private string _DWT;
        public string DWT
        {
            get { return _DWT; }
            set
            {
                SetProperty(ref _DWT, value);
            }
        }
        private string _AgeBuilt;
        public string AgeBuilt
        {
            get { return _AgeBuilt; }
            set
            {
                SetProperty(ref _AgeBuilt, value);
            }
        }
        private string _GRT;
        public string GRT
        {
            get { return _GRT; }
            set
            {
                SetProperty(ref _GRT, value);
            }
        }
        private string _Kilowatt;
        public string Kilowatt
        {
            get { return _Kilowatt; }
            set
            {
                SetProperty(ref _Kilowatt, value);
            }
        }
        private string _VesselName;
        public string VesselName
        {
            get { return _VesselName; }
            set
            {
                SetProperty(ref _VesselName, value);
            }
        }
        private string _Company;
        public string Company
        {
            get { return _Company; }
            set
            {
                SetProperty(ref _Company, value);
            }
        }
        public bool IsCompanyError
        {
            get { return _IsCompanyError; }
            set { SetProperty(ref _IsCompanyError, value); }
        }
        public Color RankColor
        {
            get { return _RankColor; }
            set { SetProperty(ref _RankColor, value); }
        }
        public bool IsRankError
        {
            get { return _IsRankError; }
            set { SetProperty(ref _IsRankError, value); }
        }
        public Color VesselTypeColor
        {
            get { return _VesselTypeColor; }
            set { SetProperty(ref _VesselTypeColor, value); }
        }
        public bool IsVesselTypeError
        {
            get { return _IsVesselTypeError; }
            set { SetProperty(ref _IsVesselTypeError, value); }
        }
        public bool IsVesselError
        {
            get { return _IsVesselError; }
            set { SetProperty(ref _IsVesselError, value); }
        }
        /// <summary>
        /// A null pick is ignored. A non-null pick is stored first so the control shows it, and
        /// then it is compared by calendar date with ServiceToPicker. If it falls after the 'to'
        /// date, the control reverts to the last accepted ServiceFrom and an alert is raised;
        /// otherwise the pick becomes the new ServiceFrom. Equal dates pass because the test is
        /// strict. Example: if 'to' is on day 10 and 'from' is picked as day 12, 'from' reverts to
        /// its previous value.
        /// </summary>
        public DateTime? ServiceFromPicker
        {
            get { return _ServiceFromPicker; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _ServiceFromPicker, value);
                    if (_ServiceFromPicker.Value.Date > ServiceToPicker.Value.Date)
                    {
                        SetProperty(ref _ServiceFromPicker, ServiceFrom);
                        // The alert task is not awaited, so the setter returns before the user
                        // dismisses the alert.
                        PageDialogService.DisplayAlertAsync(string.Empty, "'Service From' should be earlier than 'Service To'", "OK");
                    }
                    else
                        ServiceFrom = _ServiceFromPicker;
                }
            }
        }
        /// <summary>
        /// Last accepted start date. In this class it changes only through ServiceFromPicker, and
        /// SaveCommand reads it.
        /// </summary>
        public DateTime? ServiceFrom
        {
            get { return _ServiceFrom; }
            set { SetProperty(ref _ServiceFrom, value); }
        }
        /// <summary>
        /// Mirrors ServiceFromPicker: a 'to' date earlier than the 'from' date reverts to the last
        /// accepted ServiceTo. Reading ServiceFromPicker.Value here cannot hit null, because that
        /// property starts at the current time and ignores null assignments.
        /// </summary>
        public DateTime? ServiceToPicker
        {
            get { return _ServiceToPicker; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _ServiceToPicker, value);
                    if (_ServiceToPicker.Value.Date < ServiceFromPicker.Value.Date)
                    {
                        SetProperty(ref _ServiceToPicker, ServiceTo);
                        PageDialogService.DisplayAlertAsync(string.Empty, "'Service From' should be earlier than 'Service To'", "OK");
                    }
                    else
                        ServiceTo = _ServiceToPicker;
                }
            }
        }
        public DateTime? ServiceTo
        {
            get { return _ServiceTo; }
            set { SetProperty(ref _ServiceTo, value); }
        }
        public string Engine
        {
            get { return _Engine; }
            set { SetProperty(ref _Engine, value); }
        }
        private VesselEnginesEntity _EngineTypes;

        public VesselEnginesEntity EngineTypes
        {
            get { return _EngineTypes; }
            set { SetProperty(ref _EngineTypes, value); }
        }
        private VesselEngineEntity _SelectedEngine;

        /// <summary>
        /// The engine is optional for saving because it has no error flag. A null value is ignored.
        /// A real pick replaces the Engine label with the entity's Description.
        /// </summary>
        public VesselEngineEntity SelectedEngine
        {
            get
            {
                return _SelectedEngine;
            }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _SelectedEngine, value);
                    Engine = _SelectedEngine.Description;
                }
            }
        }
        public string RankName
        {
            get { return _RankName; }
            set { SetProperty(ref _RankName, value); }
        }
        private RanksEntity _Ranks;

        public RanksEntity Ranks
        {
            get { return _Ranks; }
            set { SetProperty(ref _Ranks, value); }
        }

        private RankEntity _SelectedRank;

        /// <summary>
        /// Receives a rank from the popup, or a blank entity from OrganizeItems. The value is
        /// dereferenced without a null check, so it must not be null. A rank that has a RankId
        /// shows its name and clears the error. A rank without a RankId raises the error and turns
        /// the label red. SaveCommand depends on this rule when it reads RankId.Value.
        /// </summary>
        public RankEntity SelectedRank
        {
            get
            {
                return _SelectedRank;
            }
            set
            {
                SetProperty(ref _SelectedRank, value);
                if (_SelectedRank.RankId != null)
                {
                    RankName = _SelectedRank.RankName;
                    IsRankError = false;
                    RankColor = Color.FromHex("#8E8E8E");
                }
                else
                {
                    IsRankError = true;
                    RankColor = Color.Red;
                }
            }
        }
        public string VesselTypeName
        {
            get { return _VesselTypeName; }
            set { SetProperty(ref _VesselTypeName, value); }
        }

        /// <summary>
        /// OrganizeItems resets this to an empty list. The sorted list that is handed to the popup
        /// is kept in VesselTypesResult instead.
        /// </summary>
        private List<VesselTypeEntity> _VesselTypes;
        public List<VesselTypeEntity> VesselTypes
        {
            get { return _VesselTypes; }
            set
            {
                SetProperty(ref _VesselTypes, value);
            }
        }
        private VesselTypesEntity _VesselTypesResult;
        public VesselTypesEntity VesselTypesResult
        {
            get { return _VesselTypesResult; }
            set
            {
                SetProperty(ref _VesselTypesResult, value);
            }
        }

        /// <summary>
        /// Holds the current multi-selection of vessel types. A null value is ignored. Otherwise
        /// the label is rebuilt from the item descriptions, and the error flag follows whether any
        /// text resulted. Example: two types described 'Tanker' and 'Bulk' give 'Tanker; Bulk'. An
        /// empty list gives an empty label, raises the error and turns the label red. SaveCommand
        /// sends this joined text as the display vessel type.
        /// </summary>
        private List<VesselTypeEntity> _SelectedVesselType;
        public List<VesselTypeEntity> SelectedVesselType
        {
            get { return _SelectedVesselType; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _SelectedVesselType, value);
                    VesselTypeName = string.Empty;
                    if (!_SelectedVesselType.Count.Equals(0))
                    {
                        if (_SelectedVesselType.Count.Equals(1))
                        {
                            VesselTypeName = _SelectedVesselType.FirstOrDefault().VesselTypeDescription;
                        }
                        else
                        {
                            VesselTypeName = string.Join("; ", _SelectedVesselType.Select(x => x.VesselTypeDescription).ToList());
                        }
                    }
                    // A single item with a blank description also counts as missing here, not just
                    // an empty list.
                    if (string.IsNullOrWhiteSpace(VesselTypeName))
                    {
                        IsVesselTypeError = true;
                        VesselTypeColor = Color.Red;
                    }
                    else
                    {
                        IsVesselTypeError = false;
                        VesselTypeColor = Color.FromHex("#8E8E8E");
                    }
                }
            }
        }

        /// <summary>
        /// Built in PopUpCommand around SelectedVesselType, so the current selection can be passed
        /// to the popup as a VesselTypesEntity parameter.
        /// </summary>
        private VesselTypesEntity _SelectedVesselTypes;

        public VesselTypesEntity SelectedVesselTypes
        {
            get { return _SelectedVesselTypes; }
            set { SetProperty(ref _SelectedVesselTypes, value); }
        }
        public Color FlagColor
        {
            get { return _FlagColor; }
            set { SetProperty(ref _FlagColor, value); }
        }
        public bool IsFlagError
        {
            get { return _IsFlagError; }
            set { SetProperty(ref _IsFlagError, value); }
        }
        public string VesselFlag
        {
            get { return _VesselFlag; }
            set { SetProperty(ref _VesselFlag, value); }
        }

        private FlagsEntity _Flags;
        public FlagsEntity Flags
        {
            get { return _Flags; }
            set { SetProperty(ref _Flags, value); }
        }
        private FlagEntity _SelectedFlag;
        /// <summary>
        /// Follows the same rule as SelectedRank. It must not be null. A FlagId shows the FlagState
        /// and clears the error. A missing FlagId raises the error, turns the label red and leaves
        /// VesselFlag unchanged.
        /// </summary>
        public FlagEntity SelectedFlag
        {
            get
            {
                return _SelectedFlag;
            }
            set
            {
                SetProperty(ref _SelectedFlag, value);
                if (_SelectedFlag.FlagId != null)
                {
                    VesselFlag = _SelectedFlag.FlagState;
                    IsFlagError = false;
                    FlagColor = Color.FromHex("#8E8E8E");
                }
                else
                {
                    IsFlagError = true;
                    FlagColor = Color.Red;
                }
            }
        }
        #endregion
        /// <summary>
        /// Only the three services stored in the body are kept here. The other dependencies are
        /// handed to BaseViewModel.
        /// </summary>
        public AddApplicantSeaServiceViewModel(INavigationService navigationService,
          IPageDialogService pageDialogService,
          IMessageHelper messageHelperService,
          INotificationManager notificationManager,
          IConversationManager conversationManager,
          IAnnouncementManager announcementManager,
          IPinStorage pinStorage,
          ISettings settings,
          INotificationRegistrationService notificationRegistrationService,
          IPageTimeoutService pageTimeoutService,
          IApplicantSeaServiceManager applicantSeaServiceManager,
          ICommonServiceManager commonServiceManager,
          INetworkConnectivity networkConnectivity,
          IValidateService validateService,
          IPicture picture)
          : base(
              navigationService,
              pageDialogService,
              messageHelperService,
              notificationManager,
              conversationManager,
              announcementManager,
              pinStorage,
              settings, notificationRegistrationService,
              pageTimeoutService, picture)
        {
            _applicantSeaServiceManager = applicantSeaServiceManager;
            _commonServiceManager = commonServiceManager;
            _networkConnectivity = networkConnectivity;

            // Records an App Center analytics event each time this view model is constructed.
            Analytics.TrackEvent("Add Applicant SeaService Page has been accessed");
        }

        #region -- Public Properties --

        private string _CountryCode;
        private string _UserNameLocal;
        private bool _IsApplicant;

        /// <summary>
        /// Identity values of the applicant. They are filled from navigation parameters and passed
        /// back unchanged when the page returns.
        /// </summary>
        private string _firstName, _lastName, _displayName, _userID, _profileImage;
        public string TemplateTitle { get { return "ADD SEASERVICE"; } }
        public string CountryCode
        {
            get
            {
                return _CountryCode;
            }
            set
            {
                SetProperty(ref _CountryCode, value);
            }
        }
        public string UserNameLocal
        {
            get
            {
                return _UserNameLocal;
            }
            set
            {
                SetProperty(ref _UserNameLocal, value);
            }
        }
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
        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }
        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
        }
        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value); }
        }
        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }
        #endregion

        #region -- Back command implementation --
        private DelegateCommand _BackCommand;
        /// <summary>
        /// The commands are created lazily on first access and reused after that.
        /// </summary>
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));
        private async void ExecuteBackCommand()
        {
            // The page leaves only when the user confirms discarding. Choosing NO keeps the page
            // and its entries as they are.
            bool action = await PageDialogService.DisplayAlertAsync(string.Empty, "Are you sure you want to discard unsaved changes?", "YES", "NO");
            if (action)
            {
                ExecuteBackNavigation();
            }
        }
        /// <summary>
        /// Sends the identity values back under the same keys that OnNavigatingTo reads.
        /// SeafarerID, DisplayedName, ProfilePicture and UserName carry UserID, DisplayName,
        /// ProfileImage and UserNameLocal, so the page being returned to receives them in the form
        /// it sent them.
        /// </summary>
        private void ExecuteBackNavigation()
        {
            NavigationParameters objParam = new NavigationParameters();
            objParam.Add("DisplayedName", DisplayName);
            objParam.Add("ProfilePicture", ProfileImage);
            objParam.Add("CountryCode", CountryCode);
            objParam.Add("SeafarerID", UserID);
            objParam.Add("UserName", UserNameLocal);
            objParam.Add("FirstName", FirstName);
            objParam.Add("LastName", LastName);
            objParam.Add("IsApplicant", IsApplicant);
            objParam.Add("DisplayID", DisplayID);
            objParam.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            // Not awaited, so callers continue before the navigation finishes. The null argument
            // leaves the modal choice to Prism, and false turns off the animation.
            NavigationService.GoBackAsync(objParam, null, false);
        }
        #endregion
        #region -- Save command implementation --
        private DelegateCommand _SaveCommand;
        public DelegateCommand SaveCommand => _SaveCommand ?? (_SaveCommand = new DelegateCommand(ExecuteSaveCommand));
        private async void ExecuteSaveCommand()
        {
            // The third argument of DisplayAlertAsync is the button text, so MESSAGE_INFO_001
            // labels the dismiss button. MESSAGE_INFO_002 is used as a title only in the offline
            // case.
            var message = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var messageTitle = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            // All nine error flags must be false. Otherwise the command returns without showing
            // any message.
            if (!IsCompanyError && !IsFlagError && !IsRankError && !IsVesselTypeError && !IsVesselError
                && !IsAgeBuiltError && !IsDWTError && !IsGRTError && !IsKWError)
            {
                try
                {
                    IsBusy = true;
                    // Display copy of the record. It uses names and descriptions instead of ids,
                    // turns the dates into text with the current culture's default format, and
                    // uses the joined vessel-type label. It travels inside the request as
                    // CurrentValue.
                    ApplicantSeaServiceValue ActualSeaService = new ApplicantSeaServiceValue()
                    {
                        Rank = SelectedRank.RankName,
                        ServiceDateFrom = string.Format("{0}", ServiceFrom.Value),
                        ServiceDateTo = string.Format("{0}", ServiceTo.Value),
                        VesselName = VesselName,
                        VesselTypeCode = VesselTypeName,
                        CompanyName = Company,
                        Flag = SelectedFlag.FlagState,
                        VesselEngineCode = SelectedEngine != null ? SelectedEngine.Description : string.Empty,
                        Built = AgeBuilt,
                        DWT = DWT,
                        GRT = GRT,
                        KW = Kilowatt
                    };

                    // Request that carries the ids and codes. RankId.Value does not throw here,
                    // because IsRankError is false only after a rank with a RankId has been set.
                    // The vessel-type codes come from the same list that built VesselTypeName, in
                    // the same order. A missing engine becomes an empty string in both objects.
                    ApplicantModifySeaServiceEntity InputParam = new ApplicantModifySeaServiceEntity()
                    {
                        RankId = SelectedRank.RankId.Value,
                        ApplicantId = UserID,
                        VesselTypeCode = SelectedVesselType.Select(x => x.VesselTypeCode).ToArray(),
                        ServiceDateFrom = ServiceFrom.Value,
                        ServiceDateTo = ServiceTo.Value,
                        VesselName = VesselName,
                        CompanyName = Company,
                        FlagId = SelectedFlag.FlagId == null ? (int?)null : SelectedFlag.FlagId.Value,
                        VesselEngineCode = SelectedEngine != null ? SelectedEngine.VesselEngineCode : string.Empty,
                        Built = AgeBuilt,
                        DWT = DWT,
                        GRT = GRT,
                        KW = Kilowatt,
                        CurrentValue = ActualSeaService
                    };

                    // When offline, the connection error is shown and the page stays open with the
                    // entries intact.
                    if (_networkConnectivity.CheckConnection())
                    {
                        ApplicantAddSeaServiceResultEntity result = await _applicantSeaServiceManager.AddApplicantSeaService(InputParam);
                        // Success, Busy and any unlisted status show a message and then go back.
                        // An authentication error logs out and marks the session unauthorized
                        // instead, with no back navigation. IsBusy is cleared before each alert.
                        if (result.StatusCode == ResultCodes.Success)
                        {
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_001"), message);
                            ExecuteBackNavigation();
                        }
                        else if (result.StatusCode == ResultCodes.Busy)
                        {
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), message);
                            ExecuteBackNavigation();
                        }
                        else if (result.StatusCode == ResultCodes.AuthenticationError)
                        {
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), message);
                            await ExecuteLogOut();
                            SetNotAuthorized();
                        }
                        else
                        {
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), message);
                            ExecuteBackNavigation();
                        }
                    }
                    else
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(messageTitle, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), message);
                    }
                }
                finally
                {
                    // Clears the busy state on every path, including when the manager call throws.
                    // The exception itself is not caught in this method.
                    IsBusy = false;
                }
            }
        }
        #endregion

        #region -- PopUp command implementation --
        private DelegateCommand<string> _PopUpCommand;
        /// <summary>
        /// The parameter chooses the popup: VesselType, Ranks, Flags or EngineType. Any other text
        /// does nothing. The parameter must not be null, because Equals is called on it.
        /// </summary>
        public DelegateCommand<string> PopUpCommand => _PopUpCommand ?? (_PopUpCommand = new DelegateCommand<string>(ExecutePopUpCommand));
        private async void ExecutePopUpCommand(string obj)
        {
            NavigationParameters nameValues = new NavigationParameters();
            if (obj.Equals("VesselType"))
            {
                nameValues.Add("ApplicantSeaServiceVesselTypeList", VesselTypesResult);
                // The current selection is attached only when it has at least one item. After
                // OrganizeItems clears the list, no selection parameter is sent.
                if (SelectedVesselType != null)
                {
                    int count = SelectedVesselType.Count;
                    if (!count.Equals(0))
                    {
                        SelectedVesselTypes = new VesselTypesEntity();
                        SelectedVesselTypes.VesselTypes = SelectedVesselType;
                        nameValues.Add("ApplicantSeaServiceSelectedVesselTypeList", SelectedVesselTypes);
                    }
                }
                // The popup returns its choice through navigation parameters, which OnNavigatedTo
                // handles.
                await NavigationService.PushPopupPageAsync("MultiSelectVesselTypePopUp", nameValues, false);
            }
            else if (obj.Equals("Ranks"))
            {
                nameValues.Add("ApplicantSeaServiceRanks", Ranks);
                await NavigationService.PushPopupPageAsync("RankPopUp", nameValues, false);
            }
            else if (obj.Equals("Flags"))
            {
                nameValues.Add("ApplicantSeaServiceFlags", Flags);
                await NavigationService.PushPopupPageAsync("FlagPopUp", nameValues, false);
            }
            else if (obj.Equals("EngineType"))
            {
                nameValues.Add("ApplicantSeaServiceVesselEngines", EngineTypes);
                await NavigationService.PushPopupPageAsync("VesselEngineTypePopUp", nameValues, false);
            }
        }
        #endregion
        #region -- Overrides --
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Only back navigation, which is how the popups return, is read for selections. Each
            // key is checked on its own, so one return can set several values. Each value goes
            // through its property setter, which updates the label and the error flag.
            if (NavigationMode == NavigationMode.Back)
            {
                if (parameters.ContainsKey("ApplicantSeaServiceSelectedVesselTypeList"))
                {
                    VesselTypesEntity seavesselTypes = (VesselTypesEntity)parameters["ApplicantSeaServiceSelectedVesselTypeList"];
                    // Assigning the list runs the label and error logic in the SelectedVesselType
                    // setter.
                    SelectedVesselType = seavesselTypes.VesselTypes;

                }
                if (parameters.ContainsKey("ApplicantSeaServiceRankSelected"))
                {
                    SelectedRank = (RankEntity)parameters["ApplicantSeaServiceRankSelected"];
                }
                if (parameters.ContainsKey("ApplicantSeaServiceFlagSelected"))
                {
                    SelectedFlag = (FlagEntity)parameters["ApplicantSeaServiceFlagSelected"];
                }
                if (parameters.ContainsKey("ApplicantSeaServiceVesselEngineSelected"))
                {
                    SelectedEngine = (VesselEngineEntity)parameters["ApplicantSeaServiceVesselEngineSelected"];
                }
            }
        }
        /// <summary>
        /// Runs on forward arrival. It copies whichever identity keys are present and leaves the
        /// others as they were. It then loads the picker lists only when a connection exists.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            if (parameters.ContainsKey("FirstName"))
                FirstName = (string)parameters["FirstName"];
            if (parameters.ContainsKey("LastName"))
                LastName = (string)parameters["LastName"];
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
            if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
                ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
            if (parameters.ContainsKey("DisplayID"))
                DisplayID = (string)parameters["DisplayID"];
            var message = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var messageTitle = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            if (!_networkConnectivity.CheckConnection())
            {

                IsBusy = false;
                // Not awaited. Without a connection, the picker lists are not loaded during this
                // visit.
                PageDialogService.DisplayAlertAsync(messageTitle, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), message);
            }
            else
            {
                // OrganizeItems is async void, so OnNavigatingTo returns while the lists are still
                // loading.
                OrganizeItems();
            }

        }

        #endregion

        #region -- Private Helpers --

        /// <summary>
        /// This will organize the items
        /// </summary>
        private async void OrganizeItems()
        {
            // Loads the four lists one after another, awaiting each before the next starts. It
            // then resets the form fields whatever the outcome.
            IsBusy = true;
            var message = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var messageTitle = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            RanksEntity resultRank = await _commonServiceManager.GetListRanks();
            FlagsEntity resultFlag = await _commonServiceManager.GetListFlags();
            VesselEnginesEntity resultVesselEngine = await _commonServiceManager.GetListVesselEngines();

            VesselTypesEntity resultVesselType = await _commonServiceManager.GetListVesselTypes();
            // The reset runs before the status checks. Assigning the blank rank and flag and the
            // empty vessel-type list goes through their setters, which set the error flags from
            // those blank values. The empty vessel-type list always raises the error and turns its
            // label red.
            Company = string.Empty;
            VesselName = string.Empty;
            SelectedVesselType = new List<VesselTypeEntity>();
            SelectedRank = new RankEntity();
            SelectedFlag = new FlagEntity();
            VesselTypesResult = new VesselTypesEntity();
            // Statuses are checked in a fixed order. When all four are Success, the lists are
            // stored. Otherwise the first branch that matches any one list wins, so NoResult is
            // checked before Busy, Busy before AuthenticationError, and so on. Example: ranks Busy
            // and flags NoResult end silently in the NoResult branch, without the busy alert.
            if (resultRank.StatusCode == ResultCodes.Success
                && resultVesselType.StatusCode == ResultCodes.Success
                && resultFlag.StatusCode == ResultCodes.Success
                && resultVesselEngine.StatusCode == ResultCodes.Success)
            {
                // Only the vessel types are sorted, by description, into VesselTypesResult; for
                // example 'Tanker' and 'Bulk' become 'Bulk', 'Tanker'. Ranks, flags and engines
                // are stored as returned.
                Ranks = new RanksEntity();
                VesselTypes = new List<VesselTypeEntity>();
                Flags = new FlagsEntity();
                EngineTypes = new VesselEnginesEntity();
                /** Add Ordering vesseltype by description then copy back to original collection**/
                VesselTypesResult.VesselTypes = resultVesselType.VesselTypes.OrderBy(x => x.VesselTypeDescription).ToList();
                Ranks = resultRank;
                Flags = resultFlag;
                EngineTypes = resultVesselEngine;
            }
            else if (resultRank.StatusCode == ResultCodes.NoResult
                || resultVesselType.StatusCode == ResultCodes.NoResult
                || resultFlag.StatusCode == ResultCodes.NoResult
                || resultVesselEngine.StatusCode == ResultCodes.NoResult)
            {
                // NoResult, like Failed below, ends quietly. The page stays open, and the lists
                // from this call are not stored.
                IsBusy = false;
                return;
            }
            else if (resultRank.StatusCode == ResultCodes.Busy
                || resultVesselType.StatusCode == ResultCodes.Busy
                || resultFlag.StatusCode == ResultCodes.Busy
                || resultVesselEngine.StatusCode == ResultCodes.Busy)
            {
                /**To Inform Customer when the service is busy**/
                IsBusy = false;
                // A Busy status from any list informs the user and leaves the page.
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), message);
                ExecuteBackNavigation();
            }
            else if (resultRank.StatusCode == ResultCodes.AuthenticationError
                || resultVesselType.StatusCode == ResultCodes.AuthenticationError
                || resultFlag.StatusCode == ResultCodes.AuthenticationError
                || resultVesselEngine.StatusCode == ResultCodes.AuthenticationError)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), message);
                // Logs out and marks the session unauthorized. No back navigation follows.
                await ExecuteLogOut();
                SetNotAuthorized();
                return;
            }
            else if (resultRank.StatusCode == ResultCodes.Failed
                || resultVesselType.StatusCode == ResultCodes.Failed
                || resultFlag.StatusCode == ResultCodes.Failed
                || resultVesselEngine.StatusCode == ResultCodes.Failed)
            {
                IsBusy = false;
                return;
            }
            else
            {
                // Any other status is handled like Busy: the same message is shown and the page
                // returns to the previous one.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), message);
                ExecuteBackNavigation();
            }
            // Reached after the success branch and the branches that navigate back.
            IsBusy = false;
        }

        #endregion
    }
}
