/*
 * Lists one applicant's documents grouped by document type and sends the user to add, edit, view
 * or delete them. When Prism calls OnNavigatingTo, the applicant's identity values are copied from
 * the navigation parameters into properties, and then LoadApplicantDocuments fetches the list
 * through the document manager. The list is also loaded again after a confirmed delete. The same
 * identity values are passed back out in the add, edit, back and PDF-view navigations, so those
 * pages receive the same applicant context. Status codes other than success show an alert and then
 * go back, or log out for 401.
 */
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.CommonServices.Grouping;
using MelviRix.Common.Network;
using MelviRix.Entities;
using MelviRix.Entities.Models.Documents;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Document;
using MelviRix.Managers.Notification;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Settings;

namespace MelviRix.ViewModels.ApplicantDocumentViewModels
{
    /// <summary>
    /// Page view model for the applicant document list. The base class supplies the navigation,
    /// dialog, message and busy-state members used below.
    /// </summary>
    public class ApplicantDocumentListViewModel : BaseViewModel, INavigatingAware, INavigatedAware, INavigationAware
    {
        #region --- Services ---
        /// <summary>
        /// Checked before each document load, so no request is made while offline.
        /// </summary>
        INetworkConnectivity _networkConnectivity;

        /// <summary>
        /// Source of the document list, single-document lookups, document URLs and deletes.
        /// </summary>
        IDocumentManager _documentManager;

        #endregion

        #region --Constructor ---
        /// <summary>
        /// Most dependencies go straight to the base class; only the connectivity checker and the
        /// document manager are kept here.
        /// </summary>
        public ApplicantDocumentListViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            IPinStorage pinStorage,
            ISettings settings,
            INetworkConnectivity networkConnectivity,
            PushNotification.Services.INotificationRegistrationService notificationRegistrationService,
            Common.PageTimeoutService.IPageTimeoutService pageTimeoutService,
            Common.FileServices.IPicture picture,
            IDocumentManager documentManager) 
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
           
            _networkConnectivity = networkConnectivity;
            _documentManager = documentManager;
        }
        #endregion

        #region -- Public Properties

        /// <summary>
        /// Each command is created on first access and reused, so the view always gets the same
        /// instance back.
        /// </summary>
        private DelegateCommand _backCommand;
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(BackToPreviousPage));

        private DelegateCommand _navigateToAddCommand;
        public DelegateCommand NavigateToAddCommand => _navigateToAddCommand ?? (_navigateToAddCommand = new DelegateCommand(AddCommand));

        /// <summary>
        /// These commands take the tapped DocumentsAddModel as their parameter, so each row can act
        /// on its own document.
        /// </summary>
        private DelegateCommand<DocumentsAddModel> _navigateToViewDocumentCommand;
        public DelegateCommand<DocumentsAddModel> NavigateToViewDocumentCommand => _navigateToViewDocumentCommand ?? (_navigateToViewDocumentCommand = new DelegateCommand<DocumentsAddModel>(ExecuteNavigateToViewDocumentCommand));

        private DelegateCommand<DocumentsAddModel> _navigateToEditDocumentCommand;
        public DelegateCommand<DocumentsAddModel> NavigateToEditDocumentCommand => _navigateToEditDocumentCommand ?? (_navigateToEditDocumentCommand = new DelegateCommand<DocumentsAddModel>(ExecuteNavigateToEditDocumentCommand));

        private DelegateCommand<DocumentsAddModel> _navigateToDeleteDocumentCommand;
        public DelegateCommand<DocumentsAddModel> NavigateToDeleteDocumentCommand => _navigateToDeleteDocumentCommand ?? (_navigateToDeleteDocumentCommand = new DelegateCommand<DocumentsAddModel>(ExecuteNavigateToDeleteDocumentCommand));
        #endregion
        #region --- Public Porperties ---
        /// <summary>
        /// Applicant identifier for display, received on navigation and handed back in
        /// BackToPreviousPage.
        /// </summary>
        public string DisplayID { get { return _DisplayID; } set { SetProperty(ref _DisplayID, value); } }
        string _DisplayID;

        /// <summary>
        /// Tab index of the applicant main menu, carried through every outgoing navigation so the
        /// caller can restore it.
        /// </summary>
        public int ApplicantMainMenuTabIndex { get { return _ApplicantMainMenuTabIndex; } set { SetProperty(ref _ApplicantMainMenuTabIndex, value); } }
        int _ApplicantMainMenuTabIndex;

        /// <summary>
        /// Fixed page title; it does not vary with the document type shown.
        /// </summary>
        public string TemplateTitle { get { return "DOCUMENT"; } }

        public string TemplateBackButton { get { return "\uF111"; } }

        public bool IsFinishedPickingPicture { get; set; }
        public string UserID { get { return _UserID; } set { SetProperty(ref _UserID, value); } }
        string _UserID;
        public string userNameLocal { get { return _userNameLocal; } set { SetProperty(ref _userNameLocal, value); } }
        string _userNameLocal;
        public string DisplayName { get { return _DisplayName; } set { SetProperty(ref _DisplayName, value); } }
        string _DisplayName;
        public string FirstName { get { return _FirstName; } set { SetProperty(ref _FirstName, value); } }
        string _FirstName;
        public string LastName { get { return _LastName; } set { SetProperty(ref _LastName, value); } }
        string _LastName;
        public string ProfileImage { get { return _ProfileImage; } set { SetProperty(ref _ProfileImage, value); } }
        string _ProfileImage;
        public string CountryCode { get { return _CountryCode; } set { SetProperty(ref _CountryCode, value); } }
        string _CountryCode;
        /// <summary>
        /// Starts true and is set to true again on every OnNavigatingTo.
        /// </summary>
        public bool IsAddButtonVisible { get { return _IsAddButtonVisible; } set { SetProperty(ref _IsAddButtonVisible, value); } }
        bool _IsAddButtonVisible = true;
        public bool IsApplicant { get { return _IsApplicant; } set { SetProperty(ref _IsApplicant, value); } }
        bool _IsApplicant;
        /// <summary>
        /// Flat list of the mapped documents, replaced with a new instance at the start of each
        /// load.
        /// </summary>
        public SmartObservableCollection<DocumentsAddModel> ApplicantDocuments { get { return _ApplicantDocuments; } set { SetProperty(ref _ApplicantDocuments, value); } }
        SmartObservableCollection<DocumentsAddModel> _ApplicantDocuments;
        /// <summary>
        /// Last response from GetDocumentsPerApplicant; its status fields choose the branch taken
        /// in LoadApplicantDocuments.
        /// </summary>
        public MelviRix.Entities.Document.DocumentsEntity DocumentsContainer { get { return _DocumentsContainer; } set { SetProperty(ref _DocumentsContainer, value); } }
        MelviRix.Entities.Document.DocumentsEntity _DocumentsContainer;
        /// <summary>
        /// One group per distinct DocumentType, built from ApplicantDocuments after a successful
        /// load.
        /// </summary>
        public SmartObservableCollection<GroupingService<string, DocumentsAddModel>> GroupedDocuments { get { return _GroupedDocuments; } set { SetProperty(ref _GroupedDocuments, value); } }
        SmartObservableCollection<GroupingService<string, DocumentsAddModel>> _GroupedDocuments;

        string userEmail = string.Empty;
        string userMobileNumber = string.Empty;
        string OK = string.Empty;
        string Error = string.Empty;
        #endregion
        #region -- Private Helpers --
        /// <summary>
        /// Opens the add page without an ApplicantDocumentId. NavigateAsync is not awaited, so the
        /// command returns before navigation finishes.
        /// </summary>
        void AddCommand()
        {
            NavigationParameters _NavParams = new NavigationParameters();
            _NavParams.Add("DisplayedName", DisplayName);
            _NavParams.Add("SeafarerID", UserID);
            _NavParams.Add("ProfilePicture", ProfileImage);
            _NavParams.Add("CountryCode", CountryCode);
            _NavParams.Add("UserName", userNameLocal);
            _NavParams.Add("FirstName", FirstName);
            _NavParams.Add("LastName", LastName);
            _NavParams.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            NavigationService.NavigateAsync("ApplicantDocumentAdd", _NavParams);
        }

        /// <summary>
        /// Returns with the applicant's identity, including IsApplicant and DisplayID, so the
        /// previous page can read them back from the parameters.
        /// </summary>
        void BackToPreviousPage()
        {
            NavigationParameters _NavParams = new NavigationParameters();
            _NavParams.Add("DisplayedName", DisplayName);
            _NavParams.Add("SeafarerID", UserID);
            _NavParams.Add("UserName", userNameLocal);
            _NavParams.Add("ProfilePicture", ProfileImage);
            _NavParams.Add("FirstName", FirstName);
            _NavParams.Add("LastName", LastName);
            _NavParams.Add("CountryCode", CountryCode);
            _NavParams.Add("IsApplicant", IsApplicant);
            _NavParams.Add("DisplayID", DisplayID);
            _NavParams.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            NavigationService.GoBackAsync(_NavParams);
        }

        /// <summary>
        /// Rebuilds ApplicantDocuments and GroupedDocuments from the server for UserID. Earlier
        /// entries do not pile up when it runs again after a delete.
        /// </summary>
        async Task LoadApplicantDocuments()
        {
            ApplicantDocuments = new SmartObservableCollection<DocumentsAddModel>();
            // This local holds the button text for the alerts below and hides the field of the
            // same name.
            string OK = MessageHelperService.GetMessage("MESSAGE_INFO_001");

            // When offline, no request is sent; the user sees an alert and is sent back.
            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);

                BackToPreviousPage();
                return;
            }

            // The request model carries only the applicant id.
            DocumentsAddModel _DocumentsAddModel = new DocumentsAddModel();
            _DocumentsAddModel.ApplicantId = UserID;
            DocumentsContainer = await _documentManager.GetDocumentsPerApplicant(_DocumentsAddModel);
            // The checks run in a fixed order: top-level code 28 first, then response.StatusCode
            // 0, then top-level 100 and 401, then everything else. A container that matches an
            // earlier test never reaches a later one.
            if (DocumentsContainer.StatusCode == 28)
            {
                GroupedDocuments = new SmartObservableCollection<GroupingService<string, DocumentsAddModel>>();
            }
            else if (DocumentsContainer.response.StatusCode == 0)
            {

                // With no document, the list is emptied, as for code 28.
                if (DocumentsContainer.results.Count > 0)
                {
                    // Each entity is mapped into a row model: DocumentTitle becomes DocumentName
                    // and DocumentTypeName becomes DocumentType, which is the grouping key.
                    foreach (MelviRix.Entities.Document.DocumentEntity data in DocumentsContainer.results)
                    {
                        // Items are added through the backing field. The collection instance was
                        // assigned through the property at the start of the load.
                        _ApplicantDocuments.Add(new DocumentsAddModel()
                        {
                            ApplicantDocumentId = data.ApplicantDocumentId,
                            DocumentName = data.DocumentTitle,
                            CountryName = data.CountryName,
                            ValidityDateFrom = data.ValidityDateFrom,
                            ValidityDateTo = data.ValidityDateTo,
                            DocumentTypeCode = data.DocumentTypeCode,
                            DocumentType = data.DocumentTypeName
                        });
                    }

                    // Sorting before grouping puts the groups in alphabetical order of type, and
                    // OrderBy keeps the server order inside each type. For example, types Visa,
                    // Passport, Visa yield a Passport group with one item and then a Visa group
                    // with two.
                    var sorted = from document in _ApplicantDocuments
                                 orderby document.DocumentType
                                 group document by document.DocumentType into x
                                 select new GroupingService<string, DocumentsAddModel>(x.Key, x);
                    // The query is materialised once here and then wrapped in the observable
                    // collection that the view receives.
                    var _GroupedResults = sorted.ToList<GroupingService<string, DocumentsAddModel>>();
                    GroupedDocuments = new SmartObservableCollection<GroupingService<string, DocumentsAddModel>>(_GroupedResults);
                }
                else
                {
                    GroupedDocuments = new SmartObservableCollection<GroupingService<string, DocumentsAddModel>>();
                }
            }
            else if (DocumentsContainer.StatusCode == 100)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);

                BackToPreviousPage();
            }
            else if (DocumentsContainer.StatusCode == 401)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);

                await ExecuteLogOut();
                SetNotAuthorized();
            }
            else
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);

                BackToPreviousPage();
            }
        }

        #endregion

        #region Page Lifecycle

        /// <summary>
        /// Fetches the tapped document and, on success, opens it in PdfPage. It is async void
        /// because it runs as a command handler. The finally clears IsBusy on every exit, including
        /// the early returns.
        /// </summary>
        public async void ExecuteNavigateToViewDocumentCommand(DocumentsAddModel model)
        {
            try
            {
                // Used as the alert button text in the branches below.
                string ALERT_INFO = MessageHelperService.GetMessage("MESSAGE_INFO_001");

                string LOADING_MESSSAGE = MessageHelperService.GetMessage("MESSAGE_INFO_002");

                IsBusy = true;
                MelviRix.Entities.Document.DocumentEntity DocumentInfoContainer = await _documentManager.GetApplicantDocument(model);
                // The null-conditional operator means a missing response skips this branch and
                // falls through to the top-level StatusCode checks. Code 28 shows a fixed alert
                // and leaves the user on the list.
                if (DocumentInfoContainer.response?.StatusCode == 28)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(model.DocumentName, "No Document Available.", "OK");
                    return;
                }
                else if (DocumentInfoContainer.StatusCode == 100)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), ALERT_INFO);

                    BackToPreviousPage();
                    return;
                }
                else if (DocumentInfoContainer.StatusCode == 401)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), ALERT_INFO);
                    await ExecuteLogOut();
                    SetNotAuthorized();
                    return;
                }
                else if (DocumentInfoContainer.StatusCode != 0)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), ALERT_INFO);

                    BackToPreviousPage();
                    return;
                }

                if (DocumentInfoContainer.StatusCode.Equals(0))
                {
                    // The URL lookup is synchronous and keyed by the document id as a string. If
                    // its status is not 0, nothing opens and no alert is shown.
                    MelviRix.Entities.Document.ApplicantDocumentEntity docPath = _documentManager.GetApplicantDocumentUrl(model.ApplicantDocumentId.ToString());
                    if (docPath.StatusCode == 0)
                    {
                        // PdfPage receives the document URL plus the applicant context, with
                        // IsApplicant always set to true here.
                        NavigationParameters _NavProfile = new NavigationParameters();
                        _NavProfile.Add("ApplicantDocumentURL", docPath.URL);
                        _NavProfile.Add("SeafarerID", UserID);
                        _NavProfile.Add("DisplayedName", DisplayName);
                        _NavProfile.Add("UserName", userNameLocal);
                        _NavProfile.Add("IsApplicant", true);
                        _NavProfile.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);

                        // Maps the three-letter type code to the title shown on PdfPage. An
                        // unlisted code adds no TemplateTitle entry at all.
                        switch (model.DocumentTypeCode)
                        {
                            case "CER":
                                _NavProfile.Add("TemplateTitle", "CERTIFICATE");
                                break;
                            case "EMP":
                                _NavProfile.Add("TemplateTitle", "EMPLOYMENT DOCUMENTS");
                                break;
                            case "INT":
                                _NavProfile.Add("TemplateTitle", "INTERNAL DOCUMENTS");
                                break;
                            case "MED":
                                _NavProfile.Add("TemplateTitle", "MEDICAL");
                                break;
                            case "PAS":
                                _NavProfile.Add("TemplateTitle", "PASSPORT");
                                break;
                            case "SMB":
                                _NavProfile.Add("TemplateTitle", "SEAMAN'S BOOK");
                                break;
                            case "SPE":
                                _NavProfile.Add("TemplateTitle", "SPECIAL COMPETENCY");
                                break;
                            case "TST":
                                _NavProfile.Add("TemplateTitle", "TEST");
                                break;
                            case "VIS":
                                _NavProfile.Add("TemplateTitle", "VISA");
                                break;
                            case "CRS":
                                _NavProfile.Add("TemplateTitle", "COURSE");
                                break;
                            case "IDB":
                                _NavProfile.Add("TemplateTitle", "ID BOOK");
                                break;
                            case "OCS":
                                _NavProfile.Add("TemplateTitle", "OFFSHORE COURSES/ COURSE(W / VALIDITY)");
                                break;
                            case "REF":
                                _NavProfile.Add("TemplateTitle", "REFERENCE");
                                break;
                            case "EDU":
                                _NavProfile.Add("TemplateTitle", "TYPE OF EDUCATION");
                                break;
                        }

                        _NavProfile.Add("ProfilePicture", ProfileImage);

                        // Busy state is cleared before the await, so the indicator is gone while
                        // PdfPage loads.
                        IsBusy = false;
                        await this.NavigationService.NavigateAsync("PdfPage", _NavProfile);
                    }
                }

                DocumentInfoContainer = null;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Opens the same add page as AddCommand. It differs only by passing the tapped document's
        /// ApplicantDocumentId.
        /// </summary>
        public void ExecuteNavigateToEditDocumentCommand(DocumentsAddModel model)
        {
            NavigationParameters _NavParams = new NavigationParameters();
            _NavParams.Add("DisplayedName", DisplayName);
            _NavParams.Add("SeafarerID", UserID);
            _NavParams.Add("ProfilePicture", ProfileImage);
            _NavParams.Add("CountryCode", CountryCode);
            _NavParams.Add("UserName", userNameLocal);
            _NavParams.Add("FirstName", FirstName);
            _NavParams.Add("LastName", LastName);
            _NavParams.Add("ApplicantDocumentId", model.ApplicantDocumentId);
            _NavParams.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            NavigationService.NavigateAsync("ApplicantDocumentAdd", _NavParams);
        }

        /// <summary>
        /// Sets IsBusy before asking for confirmation. On YES it deletes and then reloads the whole
        /// list, so the screen reflects the server's current state. The delete's result is not
        /// inspected here. Both paths end with IsBusy false.
        /// </summary>
        public async void ExecuteNavigateToDeleteDocumentCommand(DocumentsAddModel model)
        {
            IsBusy = true;
            bool result = await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("APPLICANT_DOCUMENTS_NOTIF_ALERT_001"), "YES", "NO");
            if (result)
            {
                await _documentManager.DeleteDocument(model.ApplicantDocumentId, model);
                await LoadApplicantDocuments();
                IsBusy = false;
            }
            IsBusy = false;
        }

        /// <summary>
        /// Pure pass-through to the base implementation; no page state is saved here.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Copies each applicant value only when its key is present, so a missing key keeps the
        /// previous value. The direct casts throw if a value arrives with a different type, for
        /// example an IsApplicant that is not a bool. It then loads the documents; async void means
        /// callers cannot await that load.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Reset on every arrival, so a previous visit's visibility does not carry over.
            IsAddButtonVisible = true;

            if (parameters.ContainsKey("DisplayID"))
            { DisplayID = (string)parameters["DisplayID"]; }
            if (parameters.ContainsKey("UserName"))
            { userNameLocal = (string)parameters["UserName"]; }
            if (parameters.ContainsKey("SeafarerID"))
            { UserID = (string)parameters["SeafarerID"]; }
            if (parameters.ContainsKey("FirstName"))
            { FirstName = (string)parameters["FirstName"]; }
            if (parameters.ContainsKey("LastName"))
            { LastName = (string)parameters["LastName"]; }
            if (parameters.ContainsKey("DisplayedName"))
            { DisplayName = (string)parameters["DisplayedName"]; }
            if (parameters.ContainsKey("CountryCode"))
            { CountryCode = (string)parameters["CountryCode"]; }
            // Email and mobile number are read into private fields and are not forwarded by any
            // navigation in this class.
            if (parameters.ContainsKey("EmailAddress"))
            { userEmail = (string)parameters["EmailAddress"]; }
            if (parameters.ContainsKey("MobileNumber"))
            { userMobileNumber = (string)parameters["MobileNumber"]; }
            if (parameters.ContainsKey("ProfilePicture"))
            { ProfileImage = (string)parameters["ProfilePicture"]; }
            if (parameters.ContainsKey("IsApplicant"))
            { IsApplicant = (bool)parameters["IsApplicant"]; }
            // Must be an int, because the cast is direct and a boxed value of another numeric type
            // would fail.
            if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
            { ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"]; }

            // Runs after all parameters are applied, because the request uses UserID.
            await LoadApplicantDocuments();
        }
        #endregion
    }
}
