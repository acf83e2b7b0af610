/*
 * Edits one stored sea-service record for an applicant. OnNavigatingTo reads the applicant context
 * and the record id from navigation parameters, checks connectivity, and starts OrganizeItems.
 * OrganizeItems loads the rank, vessel-type, flag and engine lists and the record, fills the
 * selections and fields, takes a PreviousValue snapshot and then clears IsFirstLoad. PopUpCommand
 * opens the vessel-type, rank and flag popups, and OnNavigatedTo applies their choices through
 * setters that also derive display text and error flags. SaveCommand stops while any error flag is
 * set, otherwise sends the current and previous values and routes the result by status code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Prism.Commands;
using Xamarin.Forms;

using MelviRix.Entities;
using MelviRix.Managers.Applicant.ApplicantSeaService;
using MelviRix.Managers.CommonService;
using MelviRix.Common.CommonServices.Finder.Rank;
using MelviRix.Entities.CommonEntities.Ranks;
using MelviRix.Common.CommonServices.Finder.VesselType;
using MelviRix.Entities.CommonEntities.VesselTypes;
using MelviRix.Common.CommonServices.Finder.Flag;
using MelviRix.Entities.CommonEntities.Flag;
using MelviRix.Common.CommonServices.Finder.VesselEngine;
using MelviRix.Entities.CommonEntities.VesselEngine;
using MelviRix.Common.Network;
using Prism.Navigation;
using MelviRix.Helpers;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantSeaService;
using Microsoft.AppCenter.Analytics;
using Prism.Services;
using MelviRix.Managers.Notification;
using MelviRix.Managers.Conversation;
using MelviRix.Managers;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Settings;
using MelviRix.PushNotification.Services;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.FileServices;
using MelviRix.Entities.Models.Logging.Applicant;

namespace MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantSeaServiceViewModels
{
    public class EditApplicantSeaServiceDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// Used for two calls, fetching the record in OrganizeItems and sending the edit in
        /// ExecuteSaveCommand; it is assigned only in the constructor.
        /// </summary>
        private IApplicantSeaServiceManager _applicantSeaServiceManager;
        /// <summary>
        /// Source of the four lookup lists (ranks, vessel types, flags, engines) that OrganizeItems
        /// loads before the record's stored ids and codes are matched against them.
        /// </summary>
        private readonly ICommonServiceManager _commonServiceManager;
        /// <summary>
        /// The four finders turn a stored id or code from the record into the matching entry of a
        /// loaded list, so the pickers start on the saved values.
        /// </summary>
        private readonly IRankFinder _rankFinder;
        private readonly IVesselTypeFinder _vesselTypeFinder;
        private readonly IFlagFinder _flagFinder;
        private readonly IVesselEngineFinder _vesselEngineFinder;
        /// <summary>
        /// Checked before loading and again before saving; when it reports no connection, an alert
        /// is shown and that step stops.
        /// </summary>
        private readonly INetworkConnectivity _networkConnectivity;

        /// <summary>
        /// Snapshot of the record as loaded, built at the end of a successful OrganizeItems;
        /// ExecuteSaveCommand sends it next to the current snapshot, so the request carries both
        /// before and after values.
        /// </summary>
        public ApplicantSeaServiceValue PreviousValue { get; set; }
        /// <summary>
        /// Context value read from the incoming parameters and handed back unchanged by
        /// ExecuteBackNavigation.
        /// </summary>
        private string _DisplayID;
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        /// <summary>
        /// Tab index of the calling menu, carried through this page and returned on back
        /// navigation.
        /// </summary>
        private int _ApplicantMainMenuTabIndex;
        public int ApplicantMainMenuTabIndex
        {
            get { return _ApplicantMainMenuTabIndex; }
            set { SetProperty(ref _ApplicantMainMenuTabIndex, value); }
        }
        /// <summary>
        /// Id of the record being edited. OnNavigatingTo resets it to null on every navigation, and
        /// loading runs only when a parameter sets it. ExecuteSaveCommand reads .Value, so saving
        /// needs a loaded id.
        /// </summary>
        private int? _ApplicantSeaServiceId;
        public int? ApplicantSeaServiceId
        {
            get { return _ApplicantSeaServiceId; }
            set { SetProperty(ref _ApplicantSeaServiceId, value); }
        }
        /// <summary>
        /// Field colors start at the same neutral hex value that the rank, vessel-type and flag
        /// setters restore when a field becomes valid.
        /// </summary>
        private Color _KWColor = Color.FromHex("#8E8E8E");
        public Color KWColor { get { return _KWColor; } set { SetProperty(ref _KWColor, value); } }

        private bool _IsKWError;
        /// <summary>
        /// Starts false, so it does not block SaveCommand unless something sets it.
        /// </summary>
        public bool IsKWError { get { return _IsKWError; } set { SetProperty(ref _IsKWError, value); } }
        private Color _GRTColor = Color.FromHex("#8E8E8E");
        public Color GRTColor { get { return _GRTColor; } set { SetProperty(ref _GRTColor, value); } }

        private bool _IsGRTError;
        public bool IsGRTError { get { return _IsGRTError; } set { SetProperty(ref _IsGRTError, value); } }

        private Color _DWTColor = Color.FromHex("#8E8E8E");
        public Color DWTColor { get { return _DWTColor; } set { SetProperty(ref _DWTColor, value); } }

        private bool _IsDWTError;
        public bool IsDWTError { get { return _IsDWTError; } set { SetProperty(ref _IsDWTError, value); } }
        private Color _AgeBuiltColor = Color.FromHex("#8E8E8E");
        public Color AgeBuiltColor { get { return _AgeBuiltColor; } set { SetProperty(ref _AgeBuiltColor, value); } }

        private bool _IsAgeBuiltError;
        public bool IsAgeBuiltError { get { return _IsAgeBuiltError; } set { SetProperty(ref _IsAgeBuiltError, value); } }
        /// <summary>
        /// The vessel measurements and build value stay as strings. They are copied unchanged into
        /// both snapshots and into the modify entity, with no parsing in this class.
        /// </summary>
        private string _DWT;
        public string DWT { get { return _DWT; } set { SetProperty(ref _DWT, value); } }
        private string _AgeBuilt;
        public string AgeBuilt { get { return _AgeBuilt; } set { SetProperty(ref _AgeBuilt, value); } }
        private string _GRT;
        public string GRT { get { return _GRT; } set { SetProperty(ref _GRT, value); } }
        private string _Kilowatt;
        public string Kilowatt { get { return _Kilowatt; } set { SetProperty(ref _Kilowatt, value); } }
        private string _VesselName;
        public string VesselName { get { return _VesselName; } set { SetProperty(ref _VesselName, value); } }
        private string _Company;
        public string Company { get { return _Company; } set { SetProperty(ref _Company, value); } }
        /// <summary>
        /// Starts true, so ExecuteSaveCommand returns without saving until something clears it.
        /// </summary>
        private bool _IsCompanyError = true;
        public bool IsCompanyError { get { return _IsCompanyError; } set { SetProperty(ref _IsCompanyError, value); } }
        private string _Engine;
        public string Engine { get { return _Engine; } set { SetProperty(ref _Engine, value); } }

        /// <summary>
        /// Engine choices, sorted by description, with a placeholder entry inserted at index 0 by
        /// OrganizeItems.
        /// </summary>
        private List<VesselEngineEntity> _EngineTypes;
        public List<VesselEngineEntity> EngineTypes { get { return _EngineTypes; } set { SetProperty(ref _EngineTypes, value); } }

        private VesselEngineEntity _SelectedEngine;
        /// <summary>
        /// A null write is ignored, so clearing the picker keeps the previous engine. Otherwise
        /// Engine mirrors the chosen entry's description.
        /// </summary>
        public VesselEngineEntity SelectedEngine
        {
            get { return _SelectedEngine; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _SelectedEngine, value);
                    Engine = _SelectedEngine.Description;
                }
            }
        }

        private string _RankName;
        public string RankName
        {
            get { return _RankName; }
            set { SetProperty(ref _RankName, value); }
        }

        /// <summary>
        /// Full rank list from the last successful load, passed whole to the rank popup.
        /// </summary>
        private RanksEntity _Ranks;
        public RanksEntity Ranks
        {
            get { return _Ranks; }
            set { SetProperty(ref _Ranks, value); }
        }

        private RankEntity _SelectedRank;
        /// <summary>
        /// Receives picks from OrganizeItems and from the rank popup; a null value leaves the
        /// current rank in place. A non-null rank copies its name, and a blank name sets the error
        /// flag and red color, while any other name clears them.
        /// </summary>
        public RankEntity SelectedRank
        {
            get { return _SelectedRank; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _SelectedRank, value);
                    RankName = _SelectedRank.RankName;
                    if (string.IsNullOrWhiteSpace(RankName))
                    {
                        IsRankError = true;
                        RankColor = Color.Red;
                    }
                    else
                    {
                        IsRankError = false;
                        RankColor = Color.FromHex("#8E8E8E");
                    }
                }
            }
        }

        private Color _RankColor = Color.FromHex("#8E8E8E");
        public Color RankColor { get { return _RankColor; } set { SetProperty(ref _RankColor, value); } }

        /// <summary>
        /// Starts true, so saving stays blocked until a rank with a non-blank name is applied.
        /// </summary>
        private bool _IsRankError = true;
        public bool IsRankError { get { return _IsRankError; } set { SetProperty(ref _IsRankError, value); } }

        /// <summary>
        /// Display text for the chosen vessel types. Both snapshots also store this text in their
        /// VesselTypeCode field.
        /// </summary>
        private string _VesselTypeName;
        public string VesselTypeName
        {
            get { return _VesselTypeName; }
            set
            {
                SetProperty(ref _VesselTypeName, value);
            }
        }

        /// <summary>
        /// Wrapper created only when the vessel-type popup opens, to hand it the current selection.
        /// </summary>
        private VesselTypesEntity _SelectedVesselTypes;
        public VesselTypesEntity SelectedVesselTypes
        {
            get { return _SelectedVesselTypes; }
            set
            {
                SetProperty(ref _SelectedVesselTypes, value);
            }
        }

        private List<VesselTypeEntity> _SelectedVesselType;
        /// <summary>
        /// Setter turns the chosen list into display text and an error state; null is ignored. With
        /// one entry "A" the text is "A"; with "A" and "B" it is "A; B". An empty list leaves the
        /// text empty, which sets the error flag and red color. The one-entry branch gives the same
        /// text the join would.
        /// </summary>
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

        private Color _VesselTypeColor = Color.FromHex("#8E8E8E");
        public Color VesselTypeColor { get { return _VesselTypeColor; } set { SetProperty(ref _VesselTypeColor, value); } }

        private bool _IsVesselTypeError = true;
        public bool IsVesselTypeError { get { return _IsVesselTypeError; } set { SetProperty(ref _IsVesselTypeError, value); } }

        /// <summary>
        /// Starts true, so ExecuteSaveCommand returns without saving until something clears it.
        /// </summary>
        private bool _IsVesselError = true;
        public bool IsVesselError { get { return _IsVesselError; } set { SetProperty(ref _IsVesselError, value); } }

        /// <summary>
        /// While true, the date picker setters copy straight into ServiceFrom and ServiceTo without
        /// the range check, so loading a stored pair cannot be rejected halfway. OnNavigatingTo
        /// sets it true and a successful OrganizeItems clears it.
        /// </summary>
        private bool _IsFirstLoad = true;
        public bool IsFirstLoad { get { return _IsFirstLoad; } set { SetProperty(ref _IsFirstLoad, value); } }

        /// <summary>
        /// The picker value is what the control shows, and ServiceFrom holds the last accepted
        /// date; a null write is ignored.
        /// </summary>
        private DateTime? _ServiceFromPicker = DateTime.Now;
        public DateTime? ServiceFromPicker
        {
            get { return _ServiceFromPicker; }
            set
            {
                if (value.HasValue)
                {

                    SetProperty(ref _ServiceFromPicker, value);
                    if (IsFirstLoad) ServiceFrom = _ServiceFromPicker;
                    else
                    {
                        // Only calendar dates are compared. A From of 10 March 15:00 against a To
                        // of 10 March 09:00 counts as equal and is accepted.
                        if (_ServiceFromPicker.Value.Date > ServiceToPicker.Value.Date)
                        {
                            // Writes the field with a change notification but without running
                            // the check again, so the bound picker shows the accepted date.
                            SetProperty(ref _ServiceFromPicker, ServiceFrom);
                            // The alert is not awaited; the setter returns at once, leaving
                            // ServiceFrom at its previous accepted value.
                            PageDialogService.DisplayAlertAsync(string.Empty, "Service From cannot be greater than Service To", "OK");
                            return;
                        }
                        else
                        {
                            ServiceFrom = _ServiceFromPicker;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Committed start date; ExecuteSaveCommand reads this value, not the picker.
        /// </summary>
        private DateTime? _ServiceFrom = DateTime.Now;
        public DateTime? ServiceFrom { get { return _ServiceFrom; } set { SetProperty(ref _ServiceFrom, value); } }

        /// <summary>
        /// Mirror of ServiceFromPicker for the end date, committing into ServiceTo.
        /// </summary>
        private DateTime? _ServiceToPicker = DateTime.Now;
        public DateTime? ServiceToPicker
        {
            get { return _ServiceToPicker; }
            set
            {
                if (value.HasValue)
                {

                    SetProperty(ref _ServiceToPicker, value);

                    if (IsFirstLoad) ServiceTo = _ServiceToPicker;
                    else
                    {
                        // Checks against the displayed From date. Example: From shows 5 June and 1
                        // June is picked here, so 1 < 5 and the picker is reset to ServiceTo with
                        // an alert.
                        if (_ServiceToPicker.Value.Date < ServiceFromPicker.Value.Date)
                        {

                            SetProperty(ref _ServiceToPicker, ServiceTo);
                            PageDialogService.DisplayAlertAsync(string.Empty, "'Service From' should be earlier than 'Service To'", "OK");
                            return;
                        }
                        else
                        {
                            ServiceTo = _ServiceToPicker;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both hold the stored dates exactly as loaded and are set in OrganizeItems alongside the
        /// pickers.
        /// </summary>
        public DateTime? ServiceFromConst { get; set; }

        public DateTime? ServiceToConst { get; set; }

        private DateTime? _ServiceTo = DateTime.Now;
        public DateTime? ServiceTo { get { return _ServiceTo; } set { SetProperty(ref _ServiceTo, value); } }

        private Color _FlagColor = Color.FromHex("#8E8E8E");
        public Color FlagColor { get { return _FlagColor; } set { SetProperty(ref _FlagColor, value); } }

        /// <summary>
        /// Starts true, so saving stays blocked until a flag with a non-blank FlagState is applied.
        /// </summary>
        private bool _IsFlagError = true;
        public bool IsFlagError { get { return _IsFlagError; } set { SetProperty(ref _IsFlagError, value); } }

        private string _VesselFlag;
        public string VesselFlag
        {
            get { return _VesselFlag; }
            set { SetProperty(ref _VesselFlag, value); }
        }

        /// <summary>
        /// Full flag list from the last successful load, passed whole to the flag popup.
        /// </summary>
        private FlagsEntity _Flags;
        public FlagsEntity Flags
        {
            get { return _Flags; }
            set { SetProperty(ref _Flags, value); }
        }

        private FlagEntity _SelectedFlag;
        /// <summary>
        /// Setter copies FlagState into VesselFlag. A blank state sets the error flag and red
        /// color, and any other state clears them.
        /// </summary>
        public FlagEntity SelectedFlag
        {
            get { return _SelectedFlag; }
            set
            {
                SetProperty(ref _SelectedFlag, value);
                VesselFlag = _SelectedFlag.FlagState;
                if (string.IsNullOrWhiteSpace(VesselFlag))
                {
                    IsFlagError = true;
                    FlagColor = Color.Red;
                }
                else
                {
                    IsFlagError = false;
                    FlagColor = Color.FromHex("#8E8E8E");
                }
            }
        }

        /// <summary>
        /// Applicant context read in OnNavigatingTo and returned by ExecuteBackNavigation. UserID
        /// is also sent as the ApplicantId of the edit.
        /// </summary>
        private string _CountryCode;
        public string CountryCode { get { return _CountryCode; } set { SetProperty(ref _CountryCode, value); } }
        private string _UserNameLocal;
        public string UserNameLocal { get { return _UserNameLocal; } set { SetProperty(ref _UserNameLocal, value); } }
        private bool _IsApplicant;
        public bool IsApplicant { get { return _IsApplicant; } set { SetProperty(ref _IsApplicant, value); } }

        private string _firstName;
        public string FirstName { get { return _firstName; } set { SetProperty(ref _firstName, value); } }

        private string _lastName;
        public string LastName { get { return _lastName; } set { SetProperty(ref _lastName, value); } }

        private string _displayName;
        public string DisplayName { get { return _displayName; } set { SetProperty(ref _displayName, value); } }

        private string _userID;
        public string UserID { get { return _userID; } set { SetProperty(ref _userID, value); } }

        private string _profileImage;
        public string ProfileImage { get { return _profileImage; } set { SetProperty(ref _profileImage, value); } }

        /// <summary>
        /// Vessel-type list sorted by description; the popup receives it as the full set of
        /// options.
        /// </summary>
        private VesselTypesEntity _VesselTypesResult;
        public VesselTypesEntity VesselTypesResult { get { return _VesselTypesResult; } set { SetProperty(ref _VesselTypesResult, value); } }

        /// <summary>
        /// Stores the injected services and passes the shared ones to the base class. An analytics
        /// event is recorded each time an instance is built.
        /// </summary>
        public EditApplicantSeaServiceDetailViewModel(
            INavigationService navigationService,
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
             IRankFinder rankFinder,
             IVesselTypeFinder vesselTypeFinder,
             IFlagFinder flagFinder,
             IVesselEngineFinder vesselEngineFinder,
             INetworkConnectivity networkConnectivity,
             IPicture picture
        ) : base(navigationService, pageDialogService, messageHelperService, notificationManager,
                                conversationManager, announcementManager, pinStorage, settings,
                                notificationRegistrationService, pageTimeoutService, picture)
        {
            _applicantSeaServiceManager = applicantSeaServiceManager;
            _commonServiceManager = commonServiceManager;
            _rankFinder = rankFinder;
            _vesselTypeFinder = vesselTypeFinder;
            _flagFinder = flagFinder;
            _vesselEngineFinder = vesselEngineFinder;
            _networkConnectivity = networkConnectivity;
            Analytics.TrackEvent("Applicant SeaService Detail Page has been accessed");
        }

        /// <summary>
        /// Fixed heading text for the page.
        /// </summary>
        public string TemplateTitle
        {
            get { return "EDIT SEASERVICE"; }
        }

        private DelegateCommand _SaveCommand;
        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public DelegateCommand SaveCommand => _SaveCommand ?? (_SaveCommand = new DelegateCommand(ExecuteSaveCommand));

        /// <summary>
        /// Runs as async void from the command. The whole save path sits inside try/finally, so
        /// IsBusy is cleared whichever branch ends it.
        /// </summary>
        async void ExecuteSaveCommand()
        {
            string OkMessage = string.Empty;
            string InfoMessage = string.Empty;
            OkMessage = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            InfoMessage = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            // Any raised error flag ends the save silently, with no alert, before anything is
            // built or sent.
            if (IsCompanyError || IsFlagError || IsRankError ||
                IsVesselTypeError || IsVesselError || IsAgeBuiltError ||
                IsDWTError || IsGRTError || IsKWError)
            {
                return;
            }

            try
            {
                IsBusy = true;
                // Human-readable snapshot in the same shape as PreviousValue. Dates go through
                // string.Format and so use the default DateTime text, and the vessel-type and
                // engine fields carry display text rather than codes.
                var currentModifiedEntity = new ApplicantSeaServiceValue
                {
                    Rank = SelectedRank.RankName,
                    ServiceDateFrom = string.Format("{0}", ServiceFrom.Value),
                    ServiceDateTo = string.Format("{0}", ServiceTo.Value),
                    VesselName = VesselName,
                    VesselTypeCode = VesselTypeName,
                    CompanyName = Company,
                    Flag = SelectedFlag.FlagState,
                    VesselEngineCode = SelectedEngine.Description,
                    Built = AgeBuilt,
                    DWT = DWT,
                    GRT = GRT,
                    KW = Kilowatt
                };

                // The entity the manager sends. Unlike the snapshot, it carries ids and codes: an
                // array of vessel type codes, the flag id and the engine code. The placeholder
                // engine yields an empty code.
                var applicantEditSeaServiceEntity = new ApplicantModifySeaServiceEntity
                {
                    ServiceId = ApplicantSeaServiceId.Value,
                    RankId = SelectedRank.RankId.Value,
                    ApplicantId = UserID,
                    VesselTypeCode = SelectedVesselType.Select(x => x.VesselTypeCode).ToArray(),
                    ServiceDateFrom = ServiceFrom.Value,
                    ServiceDateTo = ServiceTo.Value,
                    VesselName = VesselName,
                    CompanyName = Company,
                    FlagId = SelectedFlag == null ? null : SelectedFlag.FlagId,
                    VesselEngineCode = SelectedEngine == null ? string.Empty : SelectedEngine.VesselEngineCode,
                    Built = AgeBuilt,
                    DWT = DWT,
                    GRT = GRT,
                    KW = Kilowatt,
                    CurrentValue = currentModifiedEntity,
                    PreviousValue = PreviousValue
                };

                // Connectivity is checked after the entity is built and before the call, so an
                // offline save only shows the alert.
                if (!_networkConnectivity.CheckConnection())
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(InfoMessage, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OkMessage);
                    return;
                }

                ApplicantEditSeaServiceResultEntity ApplicantSeaServiceDetailResult =
                    await _applicantSeaServiceManager.EditApplicantSeaService(applicantEditSeaServiceEntity);

                // A status of 0 shows the confirmation message and returns to the previous page.
                // Status 100 and every unlisted status show an error message and also go back.
                if (ApplicantSeaServiceDetailResult.StatusCode == 0)
                {

                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_001"), OkMessage);
                    ExecuteBackNavigation();
                }
                else if (ApplicantSeaServiceDetailResult.StatusCode == 100)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OkMessage);
                    ExecuteBackNavigation();
                }
                else if (ApplicantSeaServiceDetailResult.StatusCode == 401)
                {
                    // Shows the message first, then logs out, then marks the session as not
                    // authorized, in that order.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OkMessage);
                    await ExecuteLogOut();
                    SetNotAuthorized();
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OkMessage);
                    ExecuteBackNavigation();
                }
            }
            finally
            {
                // Also runs after the early offline return and when the call throws, so the busy
                // indicator never stays on.
                IsBusy = false;
            }
        }

        private DelegateCommand _BackCommand;
        /// <summary>
        /// Asks for confirmation first; NO keeps the page and all unsaved edits.
        /// </summary>
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));

        async void ExecuteBackCommand()
        {
            var answer = await PageDialogService.DisplayAlertAsync(string.Empty, "Are you sure you want to discard unsaved changes?", "YES", "NO");
            if (answer)
            {
                ExecuteBackNavigation();
            }
        }

        /// <summary>
        /// Returns the same context keys this page received, plus the record id, so the previous
        /// page can restore its state. GoBackAsync is started and not awaited.
        /// </summary>
        private void ExecuteBackNavigation()
        {
            var param_back = new NavigationParameters();
            param_back.Add("DisplayedName", DisplayName);
            param_back.Add("ProfilePicture", ProfileImage);
            param_back.Add("CountryCode", CountryCode);
            param_back.Add("SeafarerID", UserID);
            param_back.Add("UserName", UserNameLocal);
            param_back.Add("FirstName", FirstName);
            param_back.Add("LastName", LastName);
            param_back.Add("IsApplicant", IsApplicant);
            param_back.Add("DisplayID", DisplayID);
            param_back.Add("ApplicantSeaServiceItemToDetail", ApplicantSeaServiceId);
            param_back.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);

            _ = NavigationService.GoBackAsync(param_back);
        }

        private DelegateCommand<string> _PopUpCommand;
        /// <summary>
        /// The string parameter picks the popup: "VesselType", "Ranks" or "Flags"; any other value
        /// does nothing.
        /// </summary>
        public DelegateCommand<string> PopUpCommand =>
            _PopUpCommand ?? (_PopUpCommand = new DelegateCommand<string>(ExecutePopUpCommand));

        async void ExecutePopUpCommand(string obj)
        {
            if (obj.Equals("VesselType"))
            {
                NavigationParameters popupParams = new NavigationParameters();
                // The full option list is always passed. The current selection is added only when
                // non-empty, so the popup starts with nothing ticked otherwise.
                popupParams.Add("ApplicantSeaServiceVesselTypeList", VesselTypesResult);
                if (SelectedVesselType != null)
                {
                    if (!SelectedVesselType.Count.Equals(0))
                    {
                        SelectedVesselTypes = new VesselTypesEntity();
                        SelectedVesselTypes.VesselTypes = SelectedVesselType;
                        popupParams.Add("ApplicantSeaServiceSelectedVesselTypeList", SelectedVesselTypes);
                    }
                }
                await NavigationService.PushPopupPageAsync("MultiSelectVesselTypePopUp", popupParams);
            }

            else if (obj.Equals("Ranks"))
            {
                var rankParams = new NavigationParameters();
                // Only the full rank list is passed; the current rank is not sent to the popup.
                rankParams.Add("ApplicantSeaServiceRanks", Ranks);

                await NavigationService.PushPopupPageAsync("RankPopUp", rankParams);
            }

            else if (obj.Equals("Flags"))
            {
                var flagParams = new NavigationParameters();
                // Only the full flag list is passed; the current flag is not sent to the popup.
                flagParams.Add("ApplicantSeaServiceFlags", Flags);

                await NavigationService.PushPopupPageAsync("FlagPopUp", flagParams);
            }
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Popup results arrive here only when returning in back mode. Each key found is routed
        /// through its selection setter, which updates the display text and error flags. A popup
        /// that returns without a key leaves that selection unchanged.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (NavigationMode == Prism.Navigation.NavigationMode.Back)
            {
                if (parameters.ContainsKey("ApplicantSeaServiceSelectedVesselTypeList"))
                {
                    // A value under this key that is not a VesselTypesEntity makes the cast throw.
                    var popupResult = (VesselTypesEntity)parameters["ApplicantSeaServiceSelectedVesselTypeList"];
                    SelectedVesselType = popupResult.VesselTypes;
                }

                if (parameters.ContainsKey("ApplicantSeaServiceRankSelected"))
                {
                    var rankResult = (RankEntity)parameters["ApplicantSeaServiceRankSelected"];
                    SelectedRank = rankResult;

                }

                if (parameters.ContainsKey("ApplicantSeaServiceFlagSelected"))
                {
                    var flagResult = (FlagEntity)parameters["ApplicantSeaServiceFlagSelected"];
                    SelectedFlag = flagResult;
                }
            }
        }

        /// <summary>
        /// Resets the record id and IsFirstLoad before reading parameters, so a navigation without
        /// an id leaves the id null and skips loading.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            ApplicantSeaServiceId = null;
            IsFirstLoad = true;

            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
            }
            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
            }
            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (string)parameters["SeafarerID"];
            }
            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (string)parameters["DisplayedName"];
            }
            if (parameters.ContainsKey("UserName"))
            {
                UserNameLocal = (string)parameters["UserName"];
            }
            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
            }
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }
            if (parameters.ContainsKey("IsApplicant"))
            {
                // Each cast assumes the sender's type; for example, a boxed value under
                // "IsApplicant" that is not a bool throws InvalidCastException.
                IsApplicant = (bool)parameters["IsApplicant"];
            }
            if (parameters.ContainsKey("ApplicantSeaServiceItemToDetail"))
            {
                ApplicantSeaServiceId = ((int)parameters["ApplicantSeaServiceItemToDetail"]);
            }
            if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
            {
                ApplicantMainMenuTabIndex = ((int)parameters["ApplicantMainMenuTabIndex"]);
            }
            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }

            if (ApplicantSeaServiceId != null)
            {
                string OkMessage = string.Empty;
                string InfoMessage = string.Empty;

                OkMessage = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                InfoMessage = MessageHelperService.GetMessage("MESSAGE_INFO_002");

                // When offline, the alert is shown without awaiting and loading is skipped, so the
                // fields keep their earlier or default values.
                if (!_networkConnectivity.CheckConnection())
                {
                    IsBusy = false;
                    PageDialogService.DisplayAlertAsync(InfoMessage, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OkMessage);
                    return;
                }

                // OrganizeItems is async void, so OnNavigatingTo returns before the data arrives.
                OrganizeItems();
            }
        }

        /// <summary>
        /// Issues the five requests one after another, each awaited before the next. It then
        /// branches on the combined status codes, checking 0, 5, 100, 401 and 2 in that order.
        /// </summary>
        async void OrganizeItems()
        {
            try
            {
                IsBusy = true;
                string OkMessage = string.Empty;

                OkMessage = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                MessageHelperService.GetMessage("MESSAGE_INFO_002");

                RanksEntity getRankResult = await _commonServiceManager.GetListRanks();

                VesselTypesEntity getVesselTypesResult = await _commonServiceManager.GetListVesselTypes();

                var getFlagsResult = await _commonServiceManager.GetListFlags();

                var getVesselEnginesResult = await _commonServiceManager.GetListVesselEngines();

                var getApplicantSeaServiceDetailResult =
                   await _applicantSeaServiceManager.GetApplicantSeaServiceDetail(ApplicantSeaServiceId.Value);

                // Fields are filled only when all five responses report status 0; any other mix
                // falls to the branches below.
                if (getRankResult.StatusCode.Equals(0) &&
                    getVesselTypesResult.StatusCode.Equals(0) &&
                    getFlagsResult.StatusCode.Equals(0) &&
                    getVesselEnginesResult.StatusCode.Equals(0) &&
                    getApplicantSeaServiceDetailResult.response.StatusCode.Equals(0))
                {
                    // Ranks and Flags are replaced by the results two and seven lines later.
                    // VesselTypesResult keeps this new wrapper and receives the sorted list.
                    Ranks = new RanksEntity();
                    VesselTypesResult = new VesselTypesEntity();
                    Flags = new FlagsEntity();
                    EngineTypes = new List<VesselEngineEntity>();

                    Ranks = getRankResult;
                    // Ranks and flags are matched by the record's stored id, and vessel types and
                    // the engine by stored codes.
                    SelectedRank = _rankFinder.GetRankItemWithIdIfNotNull(Ranks.Ranks, getApplicantSeaServiceDetailResult.applicantService.RankId);

                    Flags = getFlagsResult;
                    // The list is sorted before the selection is matched, so the popup and the
                    // joined display text both follow description order.
                    VesselTypesResult.VesselTypes = getVesselTypesResult.VesselTypes.OrderBy(x => x.VesselTypeDescription).ToList();
                    SelectedVesselType = _vesselTypeFinder.SelectedListVesselTypesWithCodesIfNotNull(VesselTypesResult.VesselTypes, getApplicantSeaServiceDetailResult.applicantService.VesselTypes);
                    SelectedFlag = _flagFinder.GetFlagWithIdIfNotNull(Flags.Flags, getApplicantSeaServiceDetailResult.applicantService.FlagId);
                    EngineTypes = getVesselEnginesResult.VesselEngines.OrderBy(x => x.Description).ToList();
                    // Placeholder at index 0 with a null id and an empty code. Saving with it
                    // selected sends an empty engine code, while the snapshot records the
                    // placeholder's description.
                    EngineTypes.Insert(0, new VesselEngineEntity
                    {
                        VesselEngineId = null,
                        Description = "Select an Engine Type",
                        VesselEngineCode = string.Empty
                    });

                    SelectedEngine = _vesselEngineFinder.GeVesselEngineWithCodeIfNotNull(EngineTypes, getApplicantSeaServiceDetailResult.applicantService.VesselEngineCode);

                    VesselName = getApplicantSeaServiceDetailResult.applicantService.VesselName;
                    ServiceFromConst = getApplicantSeaServiceDetailResult.applicantService.ServiceDateFrom.Value;
                    // IsFirstLoad is still true here, so each picker write goes straight into
                    // ServiceFrom or ServiceTo, even if the stored From date is later than the
                    // stored To date.
                    ServiceFromPicker = getApplicantSeaServiceDetailResult.applicantService.ServiceDateFrom.Value;
                    ServiceToConst = getApplicantSeaServiceDetailResult.applicantService.ServiceDateTo.Value;
                    ServiceToPicker = getApplicantSeaServiceDetailResult.applicantService.ServiceDateTo.Value;
                    Company = getApplicantSeaServiceDetailResult.applicantService.CompanyName;
                    AgeBuilt = getApplicantSeaServiceDetailResult.applicantService.Built;
                    DWT = getApplicantSeaServiceDetailResult.applicantService.DWT;
                    GRT = getApplicantSeaServiceDetailResult.applicantService.GRT;
                    Kilowatt = getApplicantSeaServiceDetailResult.applicantService.KW;

                    // Built with the same formats and fields as the snapshot in
                    // ExecuteSaveCommand, so saved and loaded values line up field by field.
                    PreviousValue = new ApplicantSeaServiceValue
                    {
                        Rank = SelectedRank.RankName,
                        ServiceDateFrom = string.Format("{0}", getApplicantSeaServiceDetailResult.applicantService.ServiceDateFrom.Value),
                        ServiceDateTo = string.Format("{0}", getApplicantSeaServiceDetailResult.applicantService.ServiceDateTo.Value),
                        VesselName = VesselName,
                        CompanyName = Company,
                        VesselTypeCode = VesselTypeName,
                        Flag = SelectedFlag.FlagState,
                        VesselEngineCode = SelectedEngine.Description,
                        Built = AgeBuilt,
                        DWT = DWT,
                        GRT = GRT,
                        KW = Kilowatt
                    };
                    // From here on, picker edits are range-checked against each other.
                    IsFirstLoad = false;
                }
                else if (getRankResult.StatusCode.Equals(5) ||
                    getVesselTypesResult.StatusCode.Equals(5) ||
                    getFlagsResult.StatusCode.Equals(5) ||
                    getVesselEnginesResult.StatusCode.Equals(5) ||
                    getApplicantSeaServiceDetailResult.response.StatusCode.Equals(5))
                {
                    // For status 5, and for status 2 below, only the busy flag is cleared; the
                    // page stays put with no alert.
                    IsBusy = false;
                }
                else if (getRankResult.StatusCode.Equals(100) ||
                    getVesselTypesResult.StatusCode.Equals(100) ||
                    getFlagsResult.StatusCode.Equals(100) ||
                    getVesselEnginesResult.StatusCode.Equals(100) ||
                    getApplicantSeaServiceDetailResult.response.StatusCode.Equals(100))
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OkMessage);
                    ExecuteBackNavigation();
                }
                else if (getRankResult.StatusCode.Equals(401) ||
                    getVesselTypesResult.StatusCode.Equals(401) ||
                    getFlagsResult.StatusCode.Equals(401) ||
                    getVesselEnginesResult.StatusCode.Equals(401) ||
                    getApplicantSeaServiceDetailResult.response.StatusCode.Equals(401))
                {
                    // Same order as in ExecuteSaveCommand: show the message, log out, then mark
                    // the session as not authorized.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OkMessage);
                    await ExecuteLogOut();
                    SetNotAuthorized();
                }
                else if (getRankResult.StatusCode.Equals(2) ||
                         getVesselTypesResult.StatusCode.Equals(2) ||
                         getFlagsResult.StatusCode.Equals(2) ||
                         getVesselEnginesResult.StatusCode.Equals(2) ||
                         getApplicantSeaServiceDetailResult.response.StatusCode.Equals(2))
                {
                    IsBusy = false;
                }
                else
                {
                    // Any unlisted status shows the same message as status 100 and returns to the
                    // previous page.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OkMessage);
                    ExecuteBackNavigation();
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                // Runs on every path, including an exception caught by the empty handler above, so
                // the load never leaves the busy indicator on.
                IsBusy = false;
            }
        }
    }
}
