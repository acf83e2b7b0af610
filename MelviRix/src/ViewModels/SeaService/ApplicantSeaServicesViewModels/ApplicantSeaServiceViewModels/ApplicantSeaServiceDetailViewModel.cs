/*
 * Backs the page that shows one applicant sea-service record and lets the user edit or delete it.
 * On navigation in, OnNavigatingTo copies the applicant's identity values and the record id from
 * the navigation parameters. OrganizeDetail then fetches the record and the rank, vessel type,
 * flag and engine lists, resolves ids and codes into names, and fills
 * ApplicantSeaServiceDetailModel. DeleteCommand builds its payload from that model. EditCommand
 * and the back path both repackage the identity values so the next page receives them. IsBusy,
 * SeaServiceDetailIsVisible and IsNoRecordVisible are the shared state the view switches between.
 */
using MvvmHelpers;
using MelviRix.Common.CommonServices.Finder.Flag;
using MelviRix.Common.CommonServices.Finder.Rank;
using MelviRix.Common.CommonServices.Finder.VesselEngine;
using MelviRix.Common.CommonServices.Finder.VesselType;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using Xamarin.Forms;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantSeaService;
using MelviRix.Entities.CommonEntities.Flag;
using MelviRix.Entities.CommonEntities.Ranks;
using MelviRix.Entities.CommonEntities.VesselEngine;
using MelviRix.Entities.CommonEntities.VesselTypes;
using MelviRix.Entities.Models.Logging.Applicant;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Applicant.ApplicantSeaService;
using MelviRix.Managers.CommonService;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Models.Applicant.ApplicantExperience;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reactive;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using Microsoft.AppCenter.Analytics;

namespace MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantSeaServiceViewModels
{
    public class ApplicantSeaServiceDetailViewModel : BaseViewModel
    {
        #region -- Private helpers --

        /// <summary>
        /// Loads the single record and sends the delete request; both calls are keyed by
        /// ApplicantSeaServiceId.
        /// </summary>
        IApplicantSeaServiceManager _applicantSeaServiceManager;

        /// <summary>
        /// Checked before every server call; without a connection no request is made and an alert
        /// is shown instead.
        /// </summary>
        INetworkConnectivity _networkConnectivity;

        /// <summary>
        /// Supplies the rank, vessel type, flag and engine lists that the finders use to turn the
        /// record's ids and codes into display names.
        /// </summary>
        ICommonServiceManager _commonServiceManager;

        /// <summary>
        /// Each of the four finders resolves one field of the record against its list; see
        /// OrganizeDetail.
        /// </summary>
        IRankFinder _rankFinder;

        IVesselTypeFinder _vesselTypeFinder;

        IFlagFinder _flagFinder;

        IVesselEngineFinder _vesselEngineFinder;

        #endregion  -- Private helpers --

        #region -- Public properties --
        
        /// <summary>
        /// Starts true, and this class changes it only through the IsModifyVisible setter.
        /// </summary>
        private bool _IsModifyVisible = true;
        /// <summary>
        /// Most services go to the base view model. The sea-service manager, connectivity check,
        /// common-service manager and the four finders are kept here for OrganizeDetail and
        /// ExecuteDeleteCommand.
        /// </summary>
        public ApplicantSeaServiceDetailViewModel(INavigationService navigationService,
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
                                 INetworkConnectivity networkConnectivity,
                                 ICommonServiceManager commonServiceManager,
                                 IRankFinder rankFinder,
                                 IVesselTypeFinder vesselTypeFinder,
                                 IFlagFinder flagFinder,
                                 IVesselEngineFinder vesselEngineFinder,
                                 IPicture picture)
                                     : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _applicantSeaServiceManager = applicantSeaServiceManager;
            _networkConnectivity = networkConnectivity;
            _commonServiceManager = commonServiceManager;

            //Finders
            _rankFinder = rankFinder;
            _vesselTypeFinder = vesselTypeFinder;
            _flagFinder = flagFinder;
            _vesselEngineFinder = vesselEngineFinder;
            // Records an App Center analytics event each time an instance of this view model is
            // constructed.
            Analytics.TrackEvent("Applicant SeaService Detail Page has been accessed");
        }
        #endregion


        #region-- Public Properties --

        private string _DisplayID;
        /// <summary>
        /// Like the name, image, country, user and applicant properties below, this is filled from
        /// navigation parameters in OnNavigatingTo. ExecuteEditCommand and ExecuteBackNavigation
        /// hand it on unchanged, so neighbouring pages get the same values back.
        /// </summary>
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        private int _ApplicantMainMenuTabIndex;
        /// <summary>
        /// Arrives as an int and is passed back out unchanged; the cast in OnNavigatingTo requires
        /// a boxed int under this key.
        /// </summary>
        public int ApplicantMainMenuTabIndex
        {
            get { return _ApplicantMainMenuTabIndex; }
            set { SetProperty(ref _ApplicantMainMenuTabIndex, value); }
        }

        private ApplicantSeaServiceDetailModel _ApplicantSeaServiceDetailModel;
        /// <summary>
        /// Set only by OrganizeDetail, and only when all five server results have status 0. While
        /// it is null, ExecuteDeleteCommand returns without doing anything.
        /// </summary>
        public ApplicantSeaServiceDetailModel ApplicantSeaServiceDetailModel
        {
            get { return _ApplicantSeaServiceDetailModel; }
            set { SetProperty(ref _ApplicantSeaServiceDetailModel, value); }
        }

        private ApplicantSeaServiceDetailEntity _ApplicantSeaServiceDetailEntity;
        public ApplicantSeaServiceDetailEntity ApplicantSeaServiceDetailEntity
        {
            get { return _ApplicantSeaServiceDetailEntity; }
            set { SetProperty(ref _ApplicantSeaServiceDetailEntity, value); }
        }

        private int? _ApplicantSeaServiceId;
        /// <summary>
        /// Nullable so that a missing ApplicantSeaServiceItemToDetail parameter can be told apart
        /// from a real id. OnNavigatingTo resets it to null first and shows the empty view if it
        /// stays null.
        /// </summary>
        public int? ApplicantSeaServiceId
        {
            get { return _ApplicantSeaServiceId; }
            set { SetProperty(ref _ApplicantSeaServiceId, value); }
        }

        private bool _SeaServiceDetailIsVisible;
        /// <summary>
        /// This flag and IsNoRecordVisible are switched together to show either the detail view or
        /// the empty view; both start false on each navigation in.
        /// </summary>
        public bool SeaServiceDetailIsVisible
        {
            get { return _SeaServiceDetailIsVisible; }
            set { SetProperty(ref _SeaServiceDetailIsVisible, value); }
        }

        public bool IsModifyVisible
        {
            get { return _IsModifyVisible; }
            set { SetProperty(ref _IsModifyVisible, value); }
        }

        private bool _IsNoRecordVisible;
        public bool IsNoRecordVisible
        {
            get { return _IsNoRecordVisible; }
            set { SetProperty(ref _IsNoRecordVisible, value); }
        }

        private string _CountryCode;
        public string CountryCode
        {
            get { return _CountryCode; }
            set { SetProperty(ref _CountryCode, value); }
        }

        private string _UserNameLocal;
        public string UserNameLocal
        {
            get { return _UserNameLocal; }
            set { SetProperty(ref _UserNameLocal, value); }
        }

        private bool _IsApplicant;
        public bool IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
        }

        private string _firstName;
        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }

        private string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }

        private string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
        }

        private string _userID;
        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value); }
        }

        private string _profileImage;
        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }

        /// <summary>
        /// Fixed header text for the page template.
        /// </summary>
        public string TemplateTitle
        {
            get { return "SEASERVICE"; }
        }

        public string TemplateBackButton
        {
            get { return "\uF111"; }
        }

        #endregion

        #region -- DelegateCommand --
        private DelegateCommand _DeleteCommand;

        /// <summary>
        /// Created on first read and cached, so the view always binds to the same command instance.
        /// </summary>
        public DelegateCommand DeleteCommand =>
            _DeleteCommand ?? (_DeleteCommand = new DelegateCommand(ExecuteDeleteCommand));

        /// <summary>
        /// Asks for confirmation, then deletes the loaded record on the server and reacts to the
        /// result code. Status 0 shows success and goes back; 100 and unknown codes show an error
        /// and go back; 401 logs the user out. With no connection it shows an error and stays on
        /// the page.
        /// </summary>
        async void ExecuteDeleteCommand()
        {
            // Looked up once so every branch can use them. MESSAGE_INFO_001 is the alert button
            // text; MESSAGE_INFO_002 is the title of the offline alert.
            string _MESSAGE_INFO_001 = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            string _MESSAGE_INFO_002 = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            // The model is set only by a successful load in OrganizeDetail, so a null model means
            // no record has been shown and there is nothing to delete.
            if (ApplicantSeaServiceDetailModel == null)
            {
                return;
            }

            // DisplayAlertAsync with accept and cancel buttons returns true for YES; NO ends the
            // method without any request.
            var verifyIfSaveChanges = await PageDialogService.DisplayAlertAsync(string.Empty, "Are you sure you want to delete this record?", "YES", "NO");

            if (verifyIfSaveChanges)
            {
                try
                {
                    // Set before the connectivity check so the busy indicator covers the whole
                    // request; the finally block clears it on every exit.
                    IsBusy = true;

                    // Only with a connection is the payload built and sent. It copies the resolved
                    // display names from the model, not the ids. The dates are unwrapped with
                    // .Value and turned into text by string.Format using the current culture's
                    // default format.
                    if (_networkConnectivity.CheckConnection())
                    {
                        //Payloads: Deleted Sea Service
                        var payloadDeletedSeaService = new ApplicantSeaServiceValue()
                        {
                            Rank = ApplicantSeaServiceDetailModel.RankName,
                            ServiceDateFrom = string.Format("{0}", ApplicantSeaServiceDetailModel.ServiceFrom.Value),
                            ServiceDateTo = string.Format("{0}", ApplicantSeaServiceDetailModel.ServiceTo.Value),
                            VesselTypeCode = ApplicantSeaServiceDetailModel.VesselType,
                            VesselName = ApplicantSeaServiceDetailModel.VesselName,
                            CompanyName = ApplicantSeaServiceDetailModel.CompanyName,
                            Flag = ApplicantSeaServiceDetailModel.FlagName,
                            VesselEngineCode = ApplicantSeaServiceDetailModel.VesselEngine,
                            Built = ApplicantSeaServiceDetailModel.Built,
                            DWT = ApplicantSeaServiceDetailModel.DWT,
                            GRT = ApplicantSeaServiceDetailModel.GRT,
                            KW = ApplicantSeaServiceDetailModel.KW
                        };

                        //Delete Applicant Sea Service
                        ApplicantDeleteSeaServiceResultEntity deletedApplicantSeaServiceResult = await _applicantSeaServiceManager.DeleteApplicantSeaService(ApplicantSeaServiceId.Value, payloadDeletedSeaService);
                        
                        // Status 0 is the success path. IsBusy stays true during this alert and is
                        // cleared by finally; ExecuteBackNavigation then returns to the previous
                        // page with the identity parameters.
                        if (deletedApplicantSeaServiceResult.StatusCode == 0)
                        {
                            await PageDialogService.DisplayAlertAsync(string.Empty, "Record is successfully deleted", _MESSAGE_INFO_001);
                            ExecuteBackNavigation();
                        }
                        else if (deletedApplicantSeaServiceResult.StatusCode == 100)
                        {
                            // Cleared before each error alert so the busy indicator is gone while
                            // the user reads it.
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), _MESSAGE_INFO_001);

                            ExecuteBackNavigation();
                        }
                        else if (deletedApplicantSeaServiceResult.StatusCode == 401)
                        {
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), _MESSAGE_INFO_001);

                            // Awaited so the logout finishes before SetNotAuthorized runs; this
                            // branch does not navigate back.
                            await ExecuteLogOut();

                            SetNotAuthorized();
                        }
                        else
                        {
                            IsBusy = false;

                            // Any code other than 0, 100 or 401 lands here. For example, a status
                            // of 500 shows MESSAGE_ERROR_010 and then goes back.
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), _MESSAGE_INFO_001);

                            ExecuteBackNavigation();
                        }
                    }
                    else
                    {
                        IsBusy = false;

                        // Offline: the alert is titled with MESSAGE_INFO_002, and unlike the load
                        // path the page stays open.
                        await PageDialogService.DisplayAlertAsync(_MESSAGE_INFO_002, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), _MESSAGE_INFO_001);
                    }
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        private DelegateCommand _EditCommand;
        public DelegateCommand EditCommand =>
            _EditCommand ?? (_EditCommand = new DelegateCommand(ExecuteEditCommand));

        /// <summary>
        /// Opens the edit page with the same identity parameters as the back path. It also passes
        /// the record id under ApplicantSeaServiceItemToDetail, the same key OnNavigatingTo reads.
        /// ApplicantSeaServiceId.Value needs an id to be present; without one it throws.
        /// </summary>
        async void ExecuteEditCommand()
        {
            NavigationParameters navigationParams = new NavigationParameters();

            navigationParams.Add("DisplayedName", DisplayName);
            navigationParams.Add("ProfilePicture", ProfileImage);
            navigationParams.Add("CountryCode", CountryCode);
            navigationParams.Add("SeafarerID", UserID);
            navigationParams.Add("UserName", UserNameLocal);
            navigationParams.Add("FirstName", FirstName);
            navigationParams.Add("LastName", LastName);
            navigationParams.Add("IsApplicant", IsApplicant);
            navigationParams.Add("DisplayID", DisplayID);
            navigationParams.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            navigationParams.Add("ApplicantSeaServiceItemToDetail", ApplicantSeaServiceId.Value);

            await NavigationService.NavigateAsync("EditApplicantSeaServiceDetail", navigationParams);
        }

        private DelegateCommand _BackCommand;
        public DelegateCommand BackCommand =>
            _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Wrapper so the command and OrganizeDetail's error branches share one back path.
        /// </summary>
        private void ExecuteBackCommand()
        {
            ExecuteBackNavigation();
        }

        #endregion

        /// <summary>
        /// Excecute Back Navigation
        /// </summary>
        private void ExecuteBackNavigation()
        {
            // These keys match the ones OnNavigatingTo reads, so the previous page receives the
            // identity values that arrived here; the record id is not passed back.
            NavigationParameters navigationParams = new NavigationParameters();

            navigationParams.Add("DisplayedName", DisplayName);
            navigationParams.Add("ProfilePicture", ProfileImage);
            navigationParams.Add("CountryCode", CountryCode);
            navigationParams.Add("SeafarerID", UserID);
            navigationParams.Add("UserName", UserNameLocal);
            navigationParams.Add("FirstName", FirstName);
            navigationParams.Add("LastName", LastName);
            navigationParams.Add("IsApplicant", IsApplicant);
            navigationParams.Add("DisplayID", DisplayID);
            navigationParams.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);

            // GoBackAsync is not awaited, so the caller continues as soon as the navigation has
            // started.
            NavigationService.GoBackAsync(navigationParams);
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Resets the id and both visibility flags before copying any parameters, so a reused view
        /// model starts from a state with no data.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            ApplicantSeaServiceId = null;
            SeaServiceDetailIsVisible = false;
            IsNoRecordVisible = false;

            // Each key is optional; an absent key leaves that property at its previous value. The
            // casts require the exact stored type, so an IsApplicant passed as the string "true"
            // would throw InvalidCastException.
            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string) parameters["FirstName"];
            }

            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string) parameters["LastName"];
            }

            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (string) parameters["SeafarerID"];
            }

            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (string) parameters["DisplayedName"];
            }

            if (parameters.ContainsKey("UserName"))
            {
                UserNameLocal = (string) parameters["UserName"];
            }

            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string) parameters["ProfilePicture"];
            }
            
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }

            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"];
            }

            if (parameters.ContainsKey("ApplicantSeaServiceItemToDetail"))
            {
                // Unboxing with (int) needs a boxed int; a long or a string under this key throws.
                ApplicantSeaServiceId = (int)parameters["ApplicantSeaServiceItemToDetail"];
            }

            if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
            {
                ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
            }

            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }

            // With no id there is nothing to load, so the empty view shows and no server call is
            // made. Otherwise OrganizeDetail starts without being awaited, so this method returns
            // while the data is still loading.
            if (!ApplicantSeaServiceId.HasValue)
            {
                IsNoRecordVisible = true;
            }
            else
            {
                OrganizeDetail();
            }
        }

        /// <summary>
        /// Loads the record, then the four lookup lists one after another, and fills the model only
        /// when every status is 0. Other codes are checked in a fixed order across all five
        /// results, with 100 checked before 401. For example, record 0, ranks 100 and flags 401
        /// gives the MESSAGE_ERROR_011 alert and a return, not a logout.
        /// </summary>
        async void OrganizeDetail()
        {
            try
            {
                IsBusy = true;


                string _MESSAGE_INFO_001 = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                string _MESSAGE_INFO_002 = MessageHelperService.GetMessage("MESSAGE_INFO_002");

                // Offline: no request is made; the MESSAGE_ERROR_010 alert is shown and the page
                // goes back.
                if (_networkConnectivity.CheckConnection())
                {
                    ApplicantSeaServiceDetailEntity appllicantSeaServiceDetail = await _applicantSeaServiceManager.GetApplicantSeaServiceDetail(ApplicantSeaServiceId.Value);

                    // Status 4 on the record stops before the lookup lists are fetched and
                    // switches to the empty view.
                    if (appllicantSeaServiceDetail.response.StatusCode == 4)
                    {
                        IsBusy = false;
                        IsNoRecordVisible = true;
                        SeaServiceDetailIsVisible = false;
                    }
                    else
                    {
                        // The four lists are awaited one after another rather than in parallel, so
                        // their waiting times add up.
                        RanksEntity listRanks = await _commonServiceManager.GetListRanks();

                        VesselTypesEntity listVesselTypes = await _commonServiceManager.GetListVesselTypes();

                        FlagsEntity listFlags = await _commonServiceManager.GetListFlags();

                        VesselEnginesEntity listVesselEngines = await _commonServiceManager.GetListVesselEngines();

                        //Pairing all of the data if rank and vesselType is not null together
                        if (appllicantSeaServiceDetail.response.StatusCode == 0 && listRanks.StatusCode == 0 && listVesselTypes.StatusCode == 0 && listFlags.StatusCode == 0 && listVesselEngines.StatusCode == 0)
                        {
                            if (appllicantSeaServiceDetail == null)
                            {
                                IsNoRecordVisible = true;
                                IsBusy = false;
                            }
                            else
                            {
                                // The detail view turns on before the names are resolved; if
                                // anything below throws, the catch turns it off again.
                                SeaServiceDetailIsVisible = true;

                                // Each finder looks up the record's stored id or code in the
                                // matching list and returns the text the page shows. The vessel
                                // type lookup is given the record's VesselTypes value.
                                string rankName = _rankFinder.FindRankWithIdIfNotNull(listRanks.Ranks, appllicantSeaServiceDetail.applicantService.RankId);
                                string vesselType = _vesselTypeFinder.ListVesselTypesWithCodesIfNotNull(listVesselTypes.VesselTypes, appllicantSeaServiceDetail.applicantService.VesselTypes);
                                string flagName = _flagFinder.FindFlagWithIdIfNotNull(listFlags.Flags, appllicantSeaServiceDetail.applicantService.FlagId);
                                string vesselEngine = _vesselEngineFinder.FindVesselEngineWithCodeIfNotNull(listVesselEngines.VesselEngines, appllicantSeaServiceDetail.applicantService.VesselEngineCode);
                                // The model is what the page shows and what the delete payload is
                                // built from, so its fields must match what
                                // DeleteApplicantSeaService expects. ServiceFrom and ServiceTo are
                                // unwrapped with .Value here, so a record without both dates
                                // throws, and the catch below logs it and shows the no-record view.
                                ApplicantSeaServiceDetailModel = new ApplicantSeaServiceDetailModel()
                                {
                                    VesselName = appllicantSeaServiceDetail.applicantService.VesselName,
                                    VesselType = vesselType,
                                    RankName = rankName,
                                    ServiceFrom = appllicantSeaServiceDetail.applicantService.ServiceDateFrom.Value,
                                    ServiceTo = appllicantSeaServiceDetail.applicantService.ServiceDateTo.Value,
                                    CompanyName = appllicantSeaServiceDetail.applicantService.CompanyName,
                                    FlagName = flagName,
                                    Built = appllicantSeaServiceDetail.applicantService.Built,
                                    DWT = appllicantSeaServiceDetail.applicantService.DWT,
                                    GRT = appllicantSeaServiceDetail.applicantService.GRT,
                                    KW = appllicantSeaServiceDetail.applicantService.KW,
                                    VesselEngine = vesselEngine
                                };
                            }
                        }
                        else if (appllicantSeaServiceDetail.response.StatusCode == 3 || listRanks.StatusCode == 3 || listVesselTypes.StatusCode == 3 || listFlags.StatusCode == 3 || listVesselEngines.StatusCode == 3)
                        {
                        }
                        else if (appllicantSeaServiceDetail.response.StatusCode == 100 || listRanks.StatusCode == 100 || listVesselTypes.StatusCode == 100 || listFlags.StatusCode == 100 || listVesselEngines.StatusCode == 100)
                        {
                            IsBusy = false;

                            // Shows MESSAGE_ERROR_011 and goes back, the same response the delete
                            // path gives to status 100.
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), _MESSAGE_INFO_001);

                            ExecuteBackCommand();
                        }
                        else if (appllicantSeaServiceDetail.response.StatusCode == 401 || listRanks.StatusCode == 401 || listVesselTypes.StatusCode == 401 || listFlags.StatusCode == 401 || listVesselEngines.StatusCode == 401)
                        {
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), _MESSAGE_INFO_001);

                            // Awaited so the logout completes before SetNotAuthorized runs.
                            await ExecuteLogOut();

                            SetNotAuthorized();
                        }
                    }
                }
                else
                {
                    IsBusy = false;

                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), _MESSAGE_INFO_001);

                    ExecuteBackCommand();
                }
            }
            catch (Exception ex)
            {
                // Any exception during the load lands here, including from the .Value unwraps. It
                // is written to debug output with the class name, and the page switches to the
                // empty view.
                Debug.WriteLine("{0} Error: {1}", GetType().FullName, ex.Message);
                SeaServiceDetailIsVisible = false;
                IsNoRecordVisible = true;
            }
            finally
            {
                // Runs after every branch, including those that already cleared IsBusy, so the
                // busy indicator is off once loading ends.
                IsBusy = false;
            }
        }
    }
}
