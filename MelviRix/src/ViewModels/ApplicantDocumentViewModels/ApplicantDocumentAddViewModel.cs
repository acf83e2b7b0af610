/*
 * Runs the page where an applicant adds or edits one document, then sends it to the document
 * manager as a create or an update. OnNavigatingTo copies incoming user values, loads six lookup
 * lists and, given an ApplicantDocumentId, fills the form from the stored document. OpenPopUp
 * hands a list to a pick-list popup, and OnNavigatedTo applies the selection that comes back; a
 * returned type also shows or clears the fields tied to it. A platform-specific picker fills
 * Content and FileName once the file helper accepts the file. Date setters keep the issue date no
 * later than the expiry date.
 */
using Newtonsoft.Json;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.CommonEntities;
using MelviRix.Entities.CommonEntities.Institution;
using MelviRix.Entities.CommonEntities.Office;
using MelviRix.Entities.CommonEntities.Ranks;
using MelviRix.Entities.Document;
using MelviRix.Entities.Models.Documents;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Helpers;
using MelviRix.Helpers.FileHelper;
using MelviRix.Helpers.FilePicker.Abstractions;
using MelviRix.Helpers.PermissionsHelper;
using MelviRix.Managers;
using MelviRix.Managers.CommonService;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Document;
using MelviRix.Managers.Notification;
using MelviRix.Models.CommonModels;
using MelviRix.PushNotification.Services;
using Plugin.Media.Abstractions;
using Plugin.Permissions.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MelviRix.ViewModels.ApplicantDocumentViewModels
{
    /// <summary>
    /// View model behind the add/edit document page. It relies on inherited members such as
    /// NavigationService, PageDialogService, MessageHelperService, IsBusy, NavigationMode,
    /// ExecuteLogOut and SetNotAuthorized, which are used throughout but defined in BaseViewModel.
    /// </summary>
    public class ApplicantDocumentAddViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Services injected through the constructor. In this class they are assigned only there
        /// and read afterwards.
        /// </summary>
        private INetworkConnectivity _networkConnectivity;
        private ICommonServiceManager _commonServiceManager;
        private IDocumentManager _documentManager;
        private IPermissionHelper _permissionHelper;
        private IFilePickerHelper _filePickerHelper;
        private IFileHelper _fileHelper;
        private IMediaPlugin _mediaPlugin;
        /// <summary>
        /// Backing fields for the lazily built commands below. Each is null until its property is
        /// first read.
        /// </summary>
        DelegateCommand _backCommand, _selectDocumentCommand, _removeDocumentCommand, _backToDocumentListCommand, _saveDocumentCommand;
        DelegateCommand<string> _OpenPopUpCommand;

        /// <summary>
        /// Passes the shared services on to the base class and keeps the document, file,
        /// permission, media and network services for itself. Every construction also records an
        /// App Center analytics event.
        /// </summary>
        public ApplicantDocumentAddViewModel(INavigationService navigationService,
                    IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IConversationManager conversationManager,
                    IAnnouncementManager announcementManager, IPinStorage pinStorage, ISettings settings, INetworkConnectivity networkConnectivity, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture, ICommonServiceManager commonServiceManager, IDocumentManager documentManager, IFilePickerHelper filePickerHelper, IPermissionHelper permissionHelper, IFileHelper fileHelper, IMediaPlugin mediaPlugin) : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            // The network check guards every entry point that talks to the server (OnNavigatingTo,
            // OnNavigatedTo, SelectDocument and SaveDocument).
            _networkConnectivity = networkConnectivity;
            _commonServiceManager = commonServiceManager;
            _documentManager = documentManager;
            _filePickerHelper = filePickerHelper;
            _permissionHelper = permissionHelper;
            _fileHelper = fileHelper;
            _mediaPlugin = mediaPlugin;
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Applicant Add Document has been accessed");
        }

        /// <summary>
        /// Each command is created on first read through the ?? assignment, so bindings always get
        /// the same instance afterwards.
        /// </summary>
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(BackToPreviousPage));

        public DelegateCommand SelectDocumentCommand =>
            _selectDocumentCommand ?? (_selectDocumentCommand = new DelegateCommand(SelectDocument));

        public DelegateCommand RemoveDocumentCommand =>
            _removeDocumentCommand ?? (_removeDocumentCommand = new DelegateCommand(RemoveDocument));

        public DelegateCommand BackToDocumentListCommand =>
            _backToDocumentListCommand ?? (_backToDocumentListCommand = new DelegateCommand(BackToDocumentList));

        public DelegateCommand SaveDocumentCommand =>
            _saveDocumentCommand ?? (_saveDocumentCommand = new DelegateCommand(SaveDocument));

        /// <summary>
        /// The command parameter is a key string from the view that selects which popup and which
        /// list OpenPopUp sends.
        /// </summary>
        public DelegateCommand<string> OpenPopUpCommand =>
            _OpenPopUpCommand ?? (_OpenPopUpCommand = new DelegateCommand<string>(OpenPopUp));

        /// <summary>
        /// Maps the key to a popup page name and puts the matching lookup list into the navigation
        /// parameters. The lists are the ones loaded in OnNavigatingTo (or replaced in
        /// OnNavigatedTo for titles). When the popup closes, this page is navigated back to, and
        /// OnNavigatedTo reads the chosen item under keys such as SelectedDocumentType or
        /// SelectedCountry.
        /// </summary>
        async void OpenPopUp(string obj)
        {
            // Stays empty unless one of the six keys below matches.
            string nameOfPopUp = string.Empty;
            var navigationParameters = new NavigationParameters();
            if (obj.Equals("DocumentTypes"))
            {
                // The document-type list goes out under ContainerDocumentTypes. The popup's answer
                // returns as SelectedDocumentType, which triggers a reload of the title list.
                navigationParameters.Add("ContainerDocumentTypes", ListOfDocumentTypes);
                nameOfPopUp = "DocumentTypesPopUp";
            }
            else if (obj.Equals("Documents"))
            {
                // Sends the current title list. After a type has been chosen, this holds only the
                // titles loaded for that type id.
                navigationParameters.Add("ContainerDocumentTitle", ListOfDocuments);
                nameOfPopUp = "DocumentTitlePopUp";
            }
            else if (obj.Equals("Countries"))
            {
                navigationParameters.Add("ContainerCountries", ListOfCountry);
                nameOfPopUp = "CountriesPopUp";
            }
            else if (obj.Equals("Ranks"))
            {
                // The rank popup is the only one that also receives the IsFromDocuments flag, set
                // to true.
                navigationParameters.Add("IsFromDocuments", true);
                navigationParameters.Add("ContainerRanks", ListOfRanks);
                nameOfPopUp = "RankPopUp";
            }
            else if (obj.Equals("Offices"))
            {
                navigationParameters.Add("ContainerOffices", ListOfOffices);
                nameOfPopUp = "OfficePopUp";
            }
            else if (obj.Equals("Institutions"))
            {
                navigationParameters.Add("ContainerSchoolInstitutions", ListOfInstitution);
                nameOfPopUp = "SchoolInstitutionPopUp";
            }
            // The push is awaited, so OpenPopUp finishes only after the popup page has been
            // pushed, not when it closes.
            await NavigationService.PushPopupPageAsync(nameOfPopUp, navigationParameters);
        }

        /// <summary>
        /// Offline, it alerts and goes back a page. Online, it takes the semaphore, empties Content
        /// and hands off to the Android or iOS helper. Those helpers are async void and are not
        /// awaited, so the finally block runs as soon as each one has started. The helpers then set
        /// IsBusy to false again on their own exit paths.
        /// </summary>
        async void SelectDocument()
        {
            var OK = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var Error = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            // Set before the connection check so the busy indicator covers the check too.
            IsBusy = true;
            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(Error, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                // Goes back without the user parameters that BackToPreviousPage passes.
                await NavigationService.GoBackAsync();
                return;
            }
            try
            {
                // With a count of 1, a second tap waits here until the first call reaches its
                // finally block.
                await semaphoreSlim.WaitAsync();
                // Content is emptied before each pick, while FileName and IsFileName keep their
                // old values until a valid file replaces them.
                Content = new byte[0];
                // Both locals are null placeholders. Each helper overwrites its parameter with the
                // picker's result.
                Plugin.FilePicker.Abstractions.FileData pickerResult = null;
                MelviRix.Helpers.FilePicker.Abstractions.FileData fileDataIOS = null;
                // Only Android and iOS are handled; on any other platform nothing is picked and
                // the finally block just clears the busy state.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        GetFileAndroid(pickerResult);
                        break;
                    case Device.iOS:
                        FileIOSMenuHelper(fileDataIOS);
                        break;
                }               
            }
            finally
            {
                IsBusy = false;
                semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Lets an iOS user choose between a photo from the gallery and a file from documents. The
        /// awaited action sheet returns the tapped button text. A value matching none of the cases,
        /// such as null, falls through the switch and nothing is picked.
        /// </summary>
        async void FileIOSMenuHelper(MelviRix.Helpers.FilePicker.Abstractions.FileData fileDataIOS)
        {
            string action = await PageDialogService.DisplayActionSheetAsync("Attach a file", "Cancel", null,
                              "Gallery", "Documents");
            {
                switch (action)
                {
                    case "Gallery":
                        // Not awaited, so this method returns while the image picker is still
                        // open.
                        GetImageIOS();
                        break;
                    case "Documents":
                        GetFileIOS(fileDataIOS);
                        break;
                    case "Cancel":
                        break;
                }
            }
        }

        /// <summary>
        /// Asks for file-access permission first. If it is not granted, the method does nothing
        /// more and leaves IsBusy as it is. A null pick result means no file was chosen. Otherwise
        /// the file name and bytes go to FileExtensionHelper, and only an accepted file replaces
        /// Content, FileName and IsFileName.
        /// </summary>
        private async void GetFileAndroid(Plugin.FilePicker.Abstractions.FileData fileDataAndroid)
        {
            var result = await _permissionHelper.CheckIfPermissionForFileAccessIsAccepted();
            if (result == PermissionStatus.Granted)
            {
                // The incoming parameter value is discarded and replaced with the picker's result.
                fileDataAndroid = await Plugin.FilePicker.CrossFilePicker.Current
                                              .PickFile();
                if (fileDataAndroid == null)
                {
                    IsBusy = false;
                    return;
                }
                // Strips any directory part, so a picked path such as folder/report.pdf is stored
                // as report.pdf.
                var photoName = Path.GetFileName(fileDataAndroid.FileName);
                // The helper receives both the name and the bytes, so its check can use either.
                var isValid = _fileHelper.FileExtensionHelper(photoName, fileDataAndroid.DataArray);
                if (isValid)
                {
                    // IsFileName is what SaveDocument checks before it will send anything.
                    IsFileName = true;
                    Content = fileDataAndroid.DataArray;
                    FileName = photoName;
                    IsBusy = false;
                }
                else
                {
                    IsBusy = false;
                    // Shown for any file the helper rejects. The previously attached file, if any,
                    // stays attached.
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PDF_SUPPORTED_NOTIF_001"), "OK");
                }
            }
        }

        /// <summary>
        /// The iOS document path goes through the injected file picker helper, called with a null
        /// argument, and makes no permission check of its own. Validation and the state it updates
        /// match GetFileAndroid.
        /// </summary>
        async void GetFileIOS(MelviRix.Helpers.FilePicker.Abstractions.FileData fileDataIOS)
        {
            fileDataIOS = await _filePickerHelper.PickFile(null);
            if (fileDataIOS == null)
            {
                IsBusy = false;
                return;
            }
            var photoName = Path.GetFileName(fileDataIOS.FileName);
            var isValid = _fileHelper.FileExtensionHelper(photoName, fileDataIOS.DataArray);
            if (isValid)
            {
                IsFileName = true;
                Content = fileDataIOS.DataArray;
                FileName = photoName;
                IsBusy = false;
            }
            else
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PDF_SUPPORTED_NOTIF_001"), "OK");
            }
        }

        /// <summary>
        /// The iOS gallery path uses the same file-access permission check as Android, then the
        /// media plugin. A null image means nothing was chosen and only clears IsBusy. Unlike the
        /// file pickers, the image's FileName is passed to the validator and stored as given,
        /// without Path.GetFileName.
        /// </summary>
        async void GetImageIOS()
        {
            var result = await _permissionHelper.CheckIfPermissionForFileAccessIsAccepted();
            if (result == PermissionStatus.Granted)
            {
                var fileImage = await _mediaPlugin.GetImageData();
                if (fileImage != null)
                {
                    var isValid = _fileHelper.FileExtensionHelper(fileImage.FileName, fileImage.FileBytes);
                    if (isValid)
                    {
                        IsFileName = true;
                        Content = fileImage.FileBytes;
                        FileName = fileImage.FileName;
                        IsBusy = false;
                    }
                    else
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PDF_SUPPORTED_NOTIF_001"), "OK");
                    }
                }
                else
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Clears only the attached-file flag. Content and FileName keep their values, but
        /// SaveDocument will refuse to save until a new file is picked, because it checks
        /// IsFileName.
        /// </summary>
        void RemoveDocument()
        {
            IsFileName = false;
        }

        /// <summary>
        /// Asks for confirmation before leaving the page. Accepting clears the attached-file flag
        /// and goes back with the user parameters. Declining returns and stays on the page. If
        /// showing the dialog throws, the exception is swallowed and the page still goes back.
        /// </summary>
        async void BackToDocumentList()
        {
            var nameAlert = MessageHelperService.GetMessage("APPLICANT_DOCUMENTS_ADD_ALERT_001");
            var cancel = MessageHelperService.GetMessage("APPLICANT_DOCUMENTS_ADD_ALERT_002");
            var confirmation = MessageHelperService.GetMessage("APPLICANT_DOCUMENTS_CONFIRMATION_ALERT_000");
            try
            {
                // DisplayAlertAsync with accept and cancel texts returns true for the accept
                // button (nameAlert) and false for the cancel button.
                if (await PageDialogService.DisplayAlertAsync(confirmation, MessageHelperService.GetMessage("APPLICANT_DOCUMENTS_NOTIF_ALERT_000"), nameAlert, cancel))
                {
                    IsFileName = false;                   
                }
                else
                {
                    return;
                }
            }
            catch (Exception)
            {

            }
            BackToPreviousPage();
        }

        /// <summary>
        /// Saves the form. Offline, it alerts and goes back a page. Online, it proceeds only when
        /// both IsDocumentType and IsDocument are false, which the type and title setters produce,
        /// and a file is attached. It then builds a human-readable snapshot plus the id-based
        /// model, creates or updates depending on ApplicantDocumentId, and maps the result status
        /// to an alert and a follow-up navigation. The locals OK and Error shadow the fields of the
        /// same names.
        /// </summary>
        async void SaveDocument()
        {
            var OK = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var Error = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            IsBusy = true;
            if (_networkConnectivity.CheckConnection())
            {
                try
                {
                    // If a type or title is still unpicked, the else branch below only clears the
                    // busy state, with no message.
                    if (!IsDocumentType && !IsDocument)
                    {
                        if (!IsFileName)
                        {
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(string.Empty, "Kindly upload a document file", OK);
                            return;
                        }
                        else
                        {
                            // Each optional selection becomes a nullable id, so a field that does
                            // not apply to the chosen type is sent as null.
                            var ranks = SelectedRank?.RankId;
                            var offices = SelectedOffice?.OfficeId;
                            var institution = SelectedInstitution?.InstitutionID;
                            // Dates are sent only when their toggles are on. For example, with
                            // HasIssuedDate true and HasExpiryDate false, ValidityDateFrom carries
                            // the date and ValidityDateTo is null.
                            var issuedDate = HasIssuedDate ? IssuedDate : null;
                            var expiryDate = HasExpiryDate ? ExpiryDate : null;
                            // With no status chosen the value is an empty string rather than null;
                            // otherwise it is the StatusCode, P or F from the list built in
                            // OnNavigatingTo.
                            var resultStatus = SelectedStatus != null ? SelectedStatus.StatusCode : string.Empty;

                            // Names rather than ids, paired in the model with PreviousValue, which
                            // is filled only when an existing document was loaded and stays null
                            // when adding.
                            var currentValue = new ApplicantDocumentValue
                            {
                                DocumentType = SelectedDocumentType?.DocumentType,
                                DocumentName = SelectedDocument?.DocumentTitle,
                                ValidityDateFrom = issuedDate,
                                ValidityDateTo = expiryDate,
                                CountryName = SelectedCountry?.CountryName,
                                Location = SelectedOffice?.Location,
                                InstitutionName = SelectedInstitution?.InstitutionName,
                                RankName = SelectedRank?.RankName,
                                Result = Result,
                                Status = resultStatus,
                                IdentificationNumber = IdentificationNumber
                            };

                            // UserID comes from the SeafarerID parameter. FileData holds either
                            // freshly picked bytes or the bytes loaded with an existing document.
                            var model = new DocumentsAddModel
                            {
                                ApplicantId = UserID,
                                DocumentTypeID = SelectedDocumentType?.DocumentTypeId,
                                DocumentID = SelectedDocument?.DocumentId,
                                DocumentCountryId = SelectedCountry?.CountryId,
                                Filename = FileName,
                                FileData = Content,
                                ValidityDateFrom = issuedDate,
                                ValidityDateTo = expiryDate,
                                IdentificationNumber = IdentificationNumber,
                                RankId = ranks,
                                OfficeID = offices,
                                Status = resultStatus,
                                Result = Result,
                                InstitutionID = institution,
                                PreviousValue = PreviousValue,
                                CurrentValue = currentValue
                            };

                            var result = new DocumentsEntity();
                            // Nullable<int>.Equals(null) is true when the id has no value, so a
                            // new document is created. Any id received in OnNavigatingTo leads to
                            // an update of that document instead.
                            if (ApplicantDocumentId.Equals(null))
                            {
                                result = await _documentManager.SaveDocument(model);
                            }
                            else
                            {
                                result = await _documentManager.UpdateDocument(model, ApplicantDocumentId);
                            }                            
                            // OK, BAD_REQUEST and unmatched statuses each show their message and
                            // go back with the user parameters. UNAUTHORIZED logs out and calls
                            // SetNotAuthorized without going back from here.
                            if (result.StatusCode == EntityStatus.OK)
                            {
                                IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_001"), OK);
                                BackToPreviousPage();
                            }
                            else if (result.StatusCode == EntityStatus.BAD_REQUEST)
                            {
                                IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                                BackToPreviousPage();
                            }
                            else if (result.StatusCode == EntityStatus.UNAUTHORIZED)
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
                    }
                    else
                    {
                        IsBusy = false;
                    }
                }
                catch
                {
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                }
                finally
                {
                    // Runs on every path through the try, including the early return for a missing
                    // file.
                    IsBusy = false;
                }
            }
            else
            {
                IsBusy = false;
                // The offline path alerts with the Error title, then goes back without user
                // parameters.
                await PageDialogService.DisplayAlertAsync(Error, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                await NavigationService.GoBackAsync();
                return;
            }
        }

        /// <summary>
        /// Returns to the previous page with the same user values that OnNavigatingTo received, so
        /// that page gets back its identity, display data and tab index. GoBackAsync is not
        /// awaited, so callers carry on immediately after the navigation starts.
        /// </summary>
        void BackToPreviousPage()
        {
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("DisplayedName", DisplayName);
            navigationParameters.Add("ProfilePicture", ProfileImage);
            navigationParameters.Add("CountryCode", CountryCode);
            navigationParameters.Add("SeafarerID", UserID);
            navigationParameters.Add("UserName", userNameLocal);
            navigationParameters.Add("FirstName", FirstName);
            navigationParameters.Add("LastName", LastName);
            navigationParameters.Add("IsApplicant", IsApplicant);
            navigationParameters.Add("DisplayID", DisplayID);
            navigationParameters.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            NavigationService.GoBackAsync(navigationParameters);
        }

        #region Properties
        /// <summary>
        /// Names loaded with an existing document, sent with each save next to the new
        /// CurrentValue. It stays null while adding.
        /// </summary>
        public ApplicantDocumentValue PreviousValue { get => _PreviousValue; set => SetProperty(ref _PreviousValue, value); }
        private ApplicantDocumentValue _PreviousValue;

        /// <summary>
        /// False on each OnNavigatingTo. It becomes true once a title list has been loaded for a
        /// chosen type, either by the popup round trip or when editing.
        /// </summary>
        public bool IsListOfDocumentTitleVisible { get => _IsListOfDocumentTitleVisible; set => SetProperty(ref _IsListOfDocumentTitleVisible, value); }
        private bool _IsListOfDocumentTitleVisible;

        public string DisplayID
        {
            get => _DisplayID; set => SetProperty(ref _DisplayID, value);
        }
        private string _DisplayID;

        /// <summary>
        /// Received in OnNavigatingTo and only passed back in BackToPreviousPage.
        /// </summary>
        public int ApplicantMainMenuTabIndex
        {
            get => _ApplicantMainMenuTabIndex; set => SetProperty(ref _ApplicantMainMenuTabIndex, value);
        }
        private int _ApplicantMainMenuTabIndex;

        /// <summary>
        /// The header text depends only on whether an existing document id was received.
        /// </summary>
        public string TemplateTitle => ApplicantDocumentId != null ? "EDIT DOCUMENT" : "ADD DOCUMENT";
        public string TemplateBackButton => "\uF111";//metro.compactutility (F111 Back Arrow)

        /// <summary>
        /// The identity values below arrive in OnNavigatingTo and go back unchanged in
        /// BackToPreviousPage. UserID is also sent as the ApplicantId when saving.
        /// </summary>
        public string UserID
        {
            get { return _UserID; }
            set { SetProperty(ref _UserID, value); }
        }
        private string _UserID;

        public string userNameLocal
        {
            get { return _userNameLocal; }
            set { SetProperty(ref _userNameLocal, value); }
        }
        private string _userNameLocal;

        public string DisplayName
        {
            get { return _DisplayName; }
            set { SetProperty(ref _DisplayName, value); }
        }
        private string _DisplayName;

        public string FirstName
        {
            get { return _FirstName; }
            set { SetProperty(ref _FirstName, value); }
        }
        private string _FirstName;

        public string LastName
        {
            get { return _LastName; }
            set { SetProperty(ref _LastName, value); }
        }
        private string _LastName;

        public string ProfileImage
        {
            get { return _ProfileImage; }
            set { SetProperty(ref _ProfileImage, value); }
        }
        private string _ProfileImage;

        /// <summary>
        /// The name sent as Filename. It is set only by an accepted pick or by loading an existing
        /// document.
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
            set { SetProperty(ref _FileName, value); }
        }
        private string _FileName;

        /// <summary>
        /// Bytes sent as FileData. SelectDocument sets it to an empty array before each pick, and
        /// OrganizeEditItems fills it from the server.
        /// </summary>
        public byte[] Content
        {
            get { return _Content; }
            set { SetProperty(ref _Content, value); }
        }
        private byte[] _Content;

        /// <summary>
        /// True when a file is attached. SaveDocument refuses to send while it is false, and
        /// RemoveDocument and BackToDocumentList set it to false.
        /// </summary>
        public bool IsFileName
        {
            get { return _IsFileName; }
            set { SetProperty(ref _IsFileName, value); }
        }
        private bool _IsFileName;

        private string userEmail = string.Empty;
        private string userMobileNumber = string.Empty;
        /// <summary>
        /// A count of 1 lets only one SelectDocument call hold it at a time.
        /// </summary>
        private SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Filled in OnNavigatingTo from message keys, and read by the loading and navigation
        /// handlers. SelectDocument and SaveDocument use locals with the same names instead.
        /// </summary>
        private string OK = string.Empty;
        private string Error = string.Empty;

        /// <summary>
        /// True while no type has been chosen. OnNavigatingTo sets it true, and the
        /// SelectedDocumentType setter and OrganizeEditItems set it false.
        /// </summary>
        public bool IsDocumentType
        {
            get { return _isDocumentType; }
            set { SetProperty(ref _isDocumentType, value); }
        }
        private bool _isDocumentType;

        /// <summary>
        /// Loaded in OnNavigatingTo. OrganizeItemsIfHasApplicantDocumentID searches its result list
        /// by type id.
        /// </summary>
        public DocumentsEntity ListOfDocumentTypes
        {
            get { return _listOfDocumentTypes; }
            set { SetProperty(ref _listOfDocumentTypes, value); }
        }
        private DocumentsEntity _listOfDocumentTypes;

        /// <summary>
        /// A null value is ignored entirely, so the selection cannot be cleared through this
        /// setter. The first choice only sets the display name. A later choice whose DocumentType
        /// text differs from the displayed one also blanks the displayed title and sets IsDocument
        /// true, so SaveDocument waits for a new title. For example, switching from type A to type
        /// B empties SelectedDisplayDocument, although SelectedDocument keeps its old value until a
        /// new title is picked.
        /// </summary>
        public DocumentEntity SelectedDocumentType
        {
            get { return _selectedDocumentType; }
            set
            {
                if (value != null)
                {
                    IsDocumentType = false;
                    // Clearing IsDisabled here is what turns the rest of the form on after the
                    // first type pick.
                    IsDisabled = false;
                    SetProperty(ref _selectedDocumentType, value);
                    if (SelectedDisplayDocumentType != null)
                    {
                        if (!_selectedDocumentType.DocumentType.Equals(SelectedDisplayDocumentType))
                        {
                            SelectedDisplayDocumentType = _selectedDocumentType.DocumentType;
                            SelectedDisplayDocument = string.Empty;
                            IsDocument = true;
                        }
                    }
                    else
                    {
                        SelectedDisplayDocumentType = _selectedDocumentType.DocumentType;
                    }
                }
            }
        }
        private DocumentEntity _selectedDocumentType;

        /// <summary>
        /// The shown type name. The setter above compares the new type's DocumentType text with it
        /// to detect a change.
        /// </summary>
        public string SelectedDisplayDocumentType
        {
            get { return _selectedDisplayDocumentType; }
            set { SetProperty(ref _selectedDisplayDocumentType, value); }
        }
        private string _selectedDisplayDocumentType;

        /// <summary>
        /// True until a title is chosen, and set true again whenever the document type changes.
        /// </summary>
        public bool IsDocument
        {
            get { return _isDocument; }
            set { SetProperty(ref _isDocument, value); }
        }
        private bool _isDocument;

        /// <summary>
        /// True on entry, and false once a type is chosen or an existing document has been loaded.
        /// </summary>
        public bool IsDisabled
        {
            get { return _isDisabled; }
            set { SetProperty(ref _isDisabled, value); }
        }
        private bool _isDisabled;

        /// <summary>
        /// A null value is ignored. When HasSelectedDocumentType is true, which OnNavigatedTo sets
        /// just before assigning a type's titles, assignment also runs
        /// ArrangeItemsWhenNavigationBack to show or clear the type-specific fields. OnNavigatingTo
        /// and OrganizeEditItems assign it while the flag is false, so the arranging step is
        /// skipped there.
        /// </summary>
        public DocumentsEntity ListOfDocuments
        {
            get { return _listOfDocuments; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _listOfDocuments, value);
                    if (HasSelectedDocumentType)
                    {
                        ArrangeItemsWhenNavigationBack();
                    }
                }
            }
        }
        private DocumentsEntity _listOfDocuments;

        /// <summary>
        /// A null value is ignored. A real title clears IsDocument, which is one of the two
        /// conditions SaveDocument needs, and sets the displayed title.
        /// </summary>
        public DocumentEntity SelectedDocument
        {
            get { return _selectedDocument; }
            set
            {
                if (value != null )
                {
                    IsDocument = false;
                    SetProperty(ref _selectedDocument, value);
                    SelectedDisplayDocument = _selectedDocument.DocumentTitle;
                }
            }
        }
        private DocumentEntity _selectedDocument;

        public string SelectedDisplayDocument
        {
            get { return _selectedDisplayDocument; }
            set { SetProperty(ref _selectedDisplayDocument, value); }
        }
        private string _selectedDisplayDocument;

        public string CountryCode
        {
            get { return _countryCode; }
            set { SetProperty(ref _countryCode, value); }
        }
        private string _countryCode;

        public CountriesEntity ListOfCountry
        {
            get { return _listOfCountry; }
            set { SetProperty(ref _listOfCountry, value); }
        }
        private CountriesEntity _listOfCountry;

        /// <summary>
        /// Unlike the type and title setters, null is stored here. The display text then keeps its
        /// last value, which is why callers that clear a selection also clear its display string
        /// themselves. The rank, office, status and institution setters behave the same way.
        /// </summary>
        public CountryEntity SelectedCountry
        {
            get { return _selectedCountry; }
            set
            {
                SetProperty(ref _selectedCountry, value);
                if (value != null)
                {
                    SelectedDisplayCountry = _selectedCountry.CountryName;
                }
            }
        }
        private CountryEntity _selectedCountry;

        public string SelectedDisplayCountry
        {
            get { return _selectedDisplayCountry; }
            set { SetProperty(ref _selectedDisplayCountry, value); }
        }
        private string _selectedDisplayCountry;

        /// <summary>
        /// dd.MM.yyyy text of IssuedDate, or empty for the default and 1900 dates.
        /// DocumentExpiryDate below does the same for ExpiryDate.
        /// </summary>
        public string DocumentIssuedDate
        {
            get { return _documentIssuedDate; }
            set { SetProperty(ref _documentIssuedDate, value); }
        }
        private string _documentIssuedDate;

        public string DocumentExpiryDate
        {
            get { return _documentExpiryDate; }
            set { SetProperty(ref _documentExpiryDate, value); }
        }
        private string _documentExpiryDate;


        /// <summary>
        /// Only while both toggles are on does the setter check the order of the dates and record
        /// the accepted value in PreIssuedDate. When the new date falls after the expiry date, the
        /// setter assigns a rollback value, which re-enters it and passes the check, then shows an
        /// alert without awaiting it. For example, with expiry 10.05, a last accepted value of
        /// 01.05 and a pick of 20.05, the date becomes 01.05. Comparisons use .Date, so times of
        /// day are ignored.
        /// </summary>
        public DateTime? IssuedDate
        {
            get { return _issuedDate; }
            set
            {
                SetProperty(ref _issuedDate, value);
                if (HasIssuedDate && HasExpiryDate)
                {
                    if (ExpiryDate.Value.Date < IssuedDate.Value.Date)
                    {
                        var ok = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                        IsBusy = false;
                        // PreIssuedDate starts at DateTime.Now. When it is itself after the expiry
                        // date, the issue date is set to the expiry date instead.
                        IssuedDate = PreIssuedDate?.Date <= ExpiryDate.Value.Date ? PreIssuedDate : ExpiryDate;
                        PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("APPLICANT_DOCUMENTS_DATE_ERROR_000"), ok);
                        return;
                    }

                    // A nullable holding DateTime.MinValue shows as empty and is not recorded as
                    // the last accepted value. A null value is not equal to it and takes the else
                    // branch.
                    if (_issuedDate == default(DateTime))
                    {
                        DocumentIssuedDate = string.Empty;
                    }
                    else
                    {
                        DocumentIssuedDate = _issuedDate?.ToString("dd.MM.yyyy");
                        PreIssuedDate = IssuedDate;
                    }

                    // A date that formats as 01.01.1900 is displayed as empty, though
                    // PreIssuedDate has already taken it.
                    if (DocumentIssuedDate == "01.01.1900")
                    {
                        DocumentIssuedDate = string.Empty;
                        return;
                    }
                }
                else
                {
                    // With either toggle off, only the text changes and PreIssuedDate keeps the
                    // last value accepted while both were on.
                    DocumentIssuedDate = _issuedDate?.ToString("dd.MM.yyyy");
                }
            }
        }
        /// <summary>
        /// Both dates start at DateTime.Now, so on the same day they compare equal by .Date and
        /// pass the order check.
        /// </summary>
        private DateTime? _issuedDate = DateTime.Now;

        public DateTime? PreIssuedDate
        {
            get { return _preIssuedDate; }
            set
            {
                SetProperty(ref _preIssuedDate, value);
            }
        }
        private DateTime? _preIssuedDate = DateTime.Now;

        /// <summary>
        /// Keeps the YES/NO label in step with the toggle. Turning it off also sets HasExpiryDate
        /// to false.
        /// </summary>
        public bool HasIssuedDate
        {
            get { return _HasIssuedDate; }
            set
            {
                SetProperty(ref _HasIssuedDate, value);
                lblHasIssuedDate = HasIssuedDate ? "YES" : "NO";
                if (!HasIssuedDate)
                {
                    HasExpiryDate = false;
                }
            }
        }
        private bool _HasIssuedDate;

        public string lblHasIssuedDate
        {
            get { return _lblHasIssuedDate; }
            set
            {
                SetProperty(ref _lblHasIssuedDate, value);
            }
        }
        private string _lblHasIssuedDate;

        public string lblHasExpiryDate
        {
            get { return _lblHasExpiryDate; }
            set
            {
                SetProperty(ref _lblHasExpiryDate, value);
            }
        }
        private string _lblHasExpiryDate;

        /// <summary>
        /// While false, each set of HasExpiryDate with an issue date present copies IssuedDate into
        /// ExpiryDate. OrganizeEditItems sets it to true before turning HasExpiryDate on, so a
        /// loaded expiry date is kept. OnNavigatingTo resets it to false.
        /// </summary>
        public bool HasEditExpiryDate { get; set; }
        /// <summary>
        /// The copy runs on every set, on or off, whenever HasIssuedDate is true and
        /// HasEditExpiryDate is false. For example, with issue date 01.03, switching expiry on
        /// makes the expiry date 01.03, equal and therefore accepted.
        /// </summary>
        public bool HasExpiryDate
        {
            get { return _HasExpiryDate; }
            set
            {
                SetProperty(ref _HasExpiryDate, value);
                lblHasExpiryDate = HasExpiryDate ? "YES" : "NO";
                if (HasIssuedDate && !HasEditExpiryDate)
                {
                    ExpiryDate = IssuedDate;
                }
            }
        }
        private bool _HasExpiryDate;

        public bool IsIssuedDateError
        {
            get { return _IsIssuedDateError; }
            set { SetProperty(ref _IsIssuedDateError, value); }
        }
        private bool _IsIssuedDateError;

        public bool IsExpiryDateError
        {
            get { return _IsExpiryDateError; }
            set { SetProperty(ref _IsExpiryDateError, value); }
        }
        private bool _IsExpiryDateError;

        public DateTime? NullableExpiryDate { get; set; }
        public DateTime? NullableIssuedDate { get; set; }
        /// <summary>
        /// Unlike IssuedDate, the text is refreshed first for every value. The order check,
        /// rollback and PreExpiryDate update run only while both toggles are on. For example, with
        /// issue date 15.06, a last accepted expiry of 20.06 and a pick of 10.06, the expiry date
        /// returns to 20.06.
        /// </summary>
        public DateTime? ExpiryDate
        {
            get { return _expiryDate; }
            set
            {
                SetProperty(ref _expiryDate, value);
                DocumentExpiryDate = _expiryDate?.ToString("dd.MM.yyyy");

                if (HasIssuedDate && HasExpiryDate)
                {
                    if (ExpiryDate.Value.Date < IssuedDate.Value.Date)
                    {
                        var ok = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                        IsBusy = false;
                        // Re-enters this setter with the last accepted expiry, which starts as
                        // DateTime.Now. When it is itself before the issue date, the expiry date is
                        // set to the issue date instead.
                        ExpiryDate = PreExpiryDate?.Date >= IssuedDate.Value.Date ? PreExpiryDate : IssuedDate;
                        PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("APPLICANT_DOCUMENTS_DATE_ERROR_000"), ok);
                        return;
                    }

                    // Same rule as the issued date: MinValue shows as empty and is not kept as the
                    // last accepted value.
                    if (_expiryDate == default(DateTime))
                    {
                        DocumentExpiryDate = string.Empty;
                    }
                    else
                    {
                        DocumentExpiryDate = _expiryDate?.ToString("dd.MM.yyyy");
                        PreExpiryDate = ExpiryDate;
                    }

                    // A 1900 expiry shows as empty, but PreExpiryDate has already recorded it.
                    if (DocumentExpiryDate == "01.01.1900")
                    {
                        DocumentExpiryDate = string.Empty;
                    }
                }
            }
        }
        private DateTime? _expiryDate = DateTime.Now;

        /// <summary>
        /// Last expiry date accepted while both toggles were on, used as the rollback target. It
        /// starts at DateTime.Now.
        /// </summary>
        public DateTime? PreExpiryDate
        {
            get { return _preExpiryDate; }
            set
            {
                SetProperty(ref _preExpiryDate, value);
            }
        }
        private DateTime? _preExpiryDate = DateTime.Now;

        public bool IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
        }
        private bool _IsApplicant;

        /// <summary>
        /// Null means a new document. A value received in OnNavigatingTo turns on edit loading, the
        /// update call in SaveDocument and the EDIT header.
        /// </summary>
        public int? ApplicantDocumentId
        {
            get { return _ApplicantDocumentId; }
            set { SetProperty(ref _ApplicantDocumentId, value); }
        }
        private int? _ApplicantDocumentId;

        /// <summary>
        /// Set true for type ids 4, 13, 14, 15 and 16 by OrganizeEditItems and
        /// ArrangeItemsWhenNavigationBack; for other types the identification number is cleared
        /// after a popup pick.
        /// </summary>
        public bool IsID
        {
            get { return _IsID; }
            set { SetProperty(ref _IsID, value); }
        }
        private bool _IsID;
        
        public string IdentificationNumber
        {
            get { return _IdentificationNumber; }
            set { SetProperty(ref _IdentificationNumber, value); }
        }
        private string _IdentificationNumber;

        /// <summary>
        /// True only for type id 11, which also enables rank, office, status and result.
        /// </summary>
        public bool IsTest
        {
            get { return _IsTest; }
            set { SetProperty(ref _IsTest, value); }
        }
        private bool _IsTest;

        /// <summary>
        /// Free text sent as Result for every save. It is cleared when a type other than 11 comes
        /// back from the popup.
        /// </summary>
        public string Result
        {
            get { return _Result; }
            set { SetProperty(ref _Result, value); }
        }
        private string _Result;

        /// <summary>
        /// The fixed two-entry list built in OnNavigatingTo. Edit loading matches the stored status
        /// against its StatusCode.
        /// </summary>
        public SmartObservableCollection<StatusModel> Status
        {
            get { return _Status; }
            set { SetProperty(ref _Status, value); }
        }
        private SmartObservableCollection<StatusModel> _Status;

        public StatusModel SelectedStatus
        {
            get { return _SelectedStatus; }
            set
            {
                SetProperty(ref _SelectedStatus, value);
                if (value != null)
                {
                    SelectedDisplayStatus = _SelectedStatus.StatusTitle;
                }
            }
        }
        private StatusModel _SelectedStatus;

        public string SelectedDisplayStatus
        {
            get { return _SelectedDisplayStatus; }
            set { SetProperty(ref _SelectedDisplayStatus, value); }
        }
        private string _SelectedDisplayStatus;

        public RanksEntity ListOfRanks
        {
            get { return _ListOfRanks; }
            set { SetProperty(ref _ListOfRanks, value); }
        }
        private RanksEntity _ListOfRanks;

        /// <summary>
        /// Rank is used only by type 11. Its id goes into the model and its name into the value
        /// snapshot.
        /// </summary>
        public RankEntity SelectedRank
        {
            get { return _selectedRank; }
            set
            {
                SetProperty(ref _selectedRank, value);
                if (value != null)
                {
                    SelectedDisplayRank = _selectedRank.RankName;
                }
            }
        }
        private RankEntity _selectedRank;

        public string SelectedDisplayRank
        {
            get { return _selectedDisplayRank; }
            set { SetProperty(ref _selectedDisplayRank, value); }
        }
        private string _selectedDisplayRank;

        public OfficesEntity ListOfOffices
        {
            get { return _ListOfOffices; }
            set { SetProperty(ref _ListOfOffices, value); }
        }
        private OfficesEntity _ListOfOffices;

        /// <summary>
        /// The office's Location, not an id, is what the UI shows and what the snapshot records.
        /// </summary>
        public OfficeEntity SelectedOffice
        {
            get { return _SelectedOffice; }
            set
            {
                SetProperty(ref _SelectedOffice, value);
                if (value != null)
                {
                    SelectedDisplayOffice = _SelectedOffice.Location;
                }
            }
        }
        private OfficeEntity _SelectedOffice;

        public string SelectedDisplayOffice
        {
            get { return _SelectedDisplayOffice; }
            set { SetProperty(ref _SelectedDisplayOffice, value); }
        }
        private string _SelectedDisplayOffice;

        /// <summary>
        /// True only for type id 9, which enables the institution pick.
        /// </summary>
        public bool IsEducation
        {
            get { return _IsEducation; }
            set { SetProperty(ref _IsEducation, value); }
        }
        private bool _IsEducation;

        public InstitutionsEntity ListOfInstitution
        {
            get { return _ListOfInstitution; }
            set { SetProperty(ref _ListOfInstitution, value); }
        }
        private InstitutionsEntity _ListOfInstitution;

        public InstitutionEntity SelectedInstitution
        {
            get { return _SelectedInstitution; }
            set
            {
                SetProperty(ref _SelectedInstitution, value);
                if (value != null)
                {
                    SelectedDisplayInstitution = _SelectedInstitution.InstitutionName;
                }
            }
        }
        private InstitutionEntity _SelectedInstitution;

        public string SelectedDisplayInstitution
        {
            get { return _SelectedDisplayInstitution; }
            set { SetProperty(ref _SelectedDisplayInstitution, value); }
        }
        private string _SelectedDisplayInstitution;

        /// <summary>
        /// Reset to false on each OnNavigatingTo, and set true in OnNavigatedTo right before a
        /// type's titles are assigned. It stays true afterwards, so later ListOfDocuments
        /// assignments also rearrange the form.
        /// </summary>
        public bool HasSelectedDocumentType { get; set; }
        #endregion

        #region Events
        /// <summary>
        /// Edit-mode loader, called from OnNavigatingTo after all lookup lists have loaded. It
        /// fetches the stored document by id, keeps its names as PreviousValue and selects the
        /// matching type from ListOfDocumentTypes. It then lets OrganizeEditItems fill the rest of
        /// the form. Other statuses show a message and go back, or log out when unauthorized;
        /// exceptions are swallowed, and the finally block always clears the busy state.
        /// </summary>
        async Task OrganizeItemsIfHasApplicantDocumentID()
        {
            try
            {
                IsBusy = true;
                var model = new DocumentsAddModel
                {
                    ApplicantDocumentId = ApplicantDocumentId
                };
                var result = await _documentManager.GetApplicantDocument(model);
                if (result.StatusCode == EntityStatus.OK)
                {
                    var value = new ApplicantDocumentValue
                    {
                        DocumentType = result.DocumentTypeName,
                        DocumentName = result.DocumentTitle,
                        CountryName = result.CountryName,
                        Location = result.Location,
                        InstitutionName = result.InstitutionName,
                        RankName = result.RankName,
                    };
                    PreviousValue = value;

                    // FirstOrDefault gives null when no type has that id, and the setter ignores
                    // null, so SelectedDocumentType keeps its previous value.
                    var displayDocumentTypes = ListOfDocumentTypes.result.Where(x => x.DocumentTypeId.Equals(result.DocumentTypeId)).FirstOrDefault();
                    SelectedDocumentType = displayDocumentTypes;
                    await OrganizeEditItems(SelectedDocumentType, result);
                }
                else if (result.StatusCode == EntityStatus.BAD_REQUEST)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    BackToPreviousPage();
                }
                else if (result.StatusCode == EntityStatus.UNAUTHORIZED)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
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
            catch
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The parameter SelectedDocumentType hides the property of the same name. The method loads
        /// the titles for the type and selects the stored title and country, file, dates and
        /// type-specific values. Finally it marks the form complete, so SaveDocument can run
        /// without any new picks. Lookups use FirstOrDefault, so an id missing from a list gives a
        /// null selection. Exceptions are swallowed here, and busy clearing is left to the caller's
        /// finally block.
        /// </summary>
        async Task OrganizeEditItems(DocumentEntity SelectedDocumentType, DocumentEntity result)
        {
            try
            {
                var listOfDocuments = await _documentManager.GetListDocuments(SelectedDocumentType.DocumentTypeId);
                if (listOfDocuments.StatusCode == EntityStatus.OK)
                {
                    IsListOfDocumentTitleVisible = true;
                    // HasSelectedDocumentType is still false from OnNavigatingTo, so this
                    // assignment does not trigger ArrangeItemsWhenNavigationBack; the flags are
                    // set further down instead.
                    ListOfDocuments = listOfDocuments;
                    SelectedDocument = ListOfDocuments.result.Where(x => x.DocumentId.Equals(result.DocumentId)).FirstOrDefault();
                    SelectedCountry = ListOfCountry.Countries.Where(x => x.CountryId.Equals(result.CountryId)).FirstOrDefault();
                    FileName = result.Filename;
                    Content = result.FileData;

                    // The value is assigned before the toggle. With HasIssuedDate still false from
                    // OnNavigatingTo, the setter only updates the text and skips the order check.
                    var issuedDate = result.ValidityDateFrom;
                    if (issuedDate == null)
                    {
                        IssuedDate = DateTime.Now;
                        HasIssuedDate = false;
                    }
                    else
                    {
                        IssuedDate = result.ValidityDateFrom;
                        HasIssuedDate = true;
                    }

                    // A null expiry leaves HasEditExpiryDate false. If an issue date was loaded,
                    // setting HasExpiryDate to false then copies IssuedDate into ExpiryDate.
                    var expiryDate = result.ValidityDateTo;
                    if (expiryDate == null)
                    {
                        ExpiryDate = DateTime.Now;
                        HasExpiryDate = false;
                    }
                    else
                    {
                        ExpiryDate = result.ValidityDateTo;
                        // Must come before HasExpiryDate = true; in the other order, that setter
                        // would overwrite the loaded expiry date with the issue date.
                        HasEditExpiryDate = true;
                        HasExpiryDate = true;
                    }

                    // Only these type ids load the identification number from the stored document.
                    if (SelectedDocumentType.DocumentTypeId.Equals(4) || SelectedDocumentType.DocumentTypeId.Equals(13) || SelectedDocumentType.DocumentTypeId.Equals(14) || SelectedDocumentType.DocumentTypeId.Equals(15) || SelectedDocumentType.DocumentTypeId.Equals(16))
                    {
                        IsID = true;
                        IdentificationNumber = result.IdentificationNumber;
                    }
                    if (SelectedDocumentType.DocumentTypeId.Equals(11))
                    {
                        IsTest = true;
                        SelectedRank = ListOfRanks.Ranks.Where(x => x.RankId.Equals(result.RankId)).FirstOrDefault();
                        SelectedOffice = ListOfOffices.result.Where(x => x.OfficeId.Equals(result.OfficeID)).FirstOrDefault();
                        // Matches the stored status code against the two codes in Status, P and F.
                        SelectedStatus = Status.Where(s => s.StatusCode.Equals(result.Status)).FirstOrDefault();
                        Result = result.Result;
                    }
                    if (SelectedDocumentType.DocumentTypeId.Equals(9))
                    {
                        IsEducation = true;
                        SelectedInstitution = ListOfInstitution.result.Where(x => x.InstitutionID.Equals(result.InstitutionID)).FirstOrDefault();
                    }

                    // With these flags set, SaveDocument's type, title and file checks pass using
                    // the loaded values and server bytes.
                    IsFileName = true;
                    IsDocumentType = false;
                    IsDocument = false;
                    IsDisabled = false;
                }
                else if (listOfDocuments.StatusCode == EntityStatus.BAD_REQUEST)
                {
                    IsBusy = false;

                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), "OK");
                    BackToPreviousPage();
                }
                else if (listOfDocuments.StatusCode == EntityStatus.UNAUTHORIZED)
                {
                    IsBusy = false;

                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), "OK");
                    await ExecuteLogOut();
                    SetNotAuthorized();
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), "OK");
                    BackToPreviousPage();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Runs from the ListOfDocuments setter after a type returns from the popup, so
        /// SelectedDocumentType is already set. It shows the title list and switches the ID, test
        /// and education sections on or off by type id. For every section switched off, it empties
        /// the values so they are not sent with the new type. Display strings are cleared
        /// separately, because the selection setters leave them unchanged when given null.
        /// </summary>
        private void ArrangeItemsWhenNavigationBack()
        {            
            IsListOfDocumentTitleVisible = true;

            if (SelectedDocumentType.DocumentTypeId.Equals(4) || SelectedDocumentType.DocumentTypeId.Equals(13) || SelectedDocumentType.DocumentTypeId.Equals(14) || SelectedDocumentType.DocumentTypeId.Equals(15) || SelectedDocumentType.DocumentTypeId.Equals(16))
            {
                IsID = true;
            }
            else
            {
                IsID = false;
                IdentificationNumber = string.Empty;
            }

            if (SelectedDocumentType.DocumentTypeId.Equals(11))
            {
                IsTest = true;
            }
            else
            {
                IsTest = false;
                SelectedRank = null;
                SelectedDisplayRank = string.Empty;
                SelectedOffice = null;
                SelectedDisplayOffice = string.Empty;
                SelectedDisplayStatus = string.Empty;
                Result = string.Empty;
            }


            if (SelectedDocumentType.DocumentTypeId.Equals(9))
            {
                IsEducation = true;
            }
            else
            {
                IsEducation = false;
                SelectedInstitution = null;
                SelectedDisplayInstitution = string.Empty;
            }
        }
        #endregion

        #region Confiugrations
        /// <summary>
        /// Only forwards to the base class.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Runs each time the page is shown. Offline, it alerts and goes back. On a back navigation
        /// it applies whatever the popup returned: a type reloads that type's titles before the
        /// other keys are read, and every other key just replaces its selection through the setter.
        /// Setting HasSelectedDocumentType before assigning ListOfDocuments is what makes the
        /// setter rearrange the type-specific fields.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), "OK");
                BackToPreviousPage();
                return;
            }

            if (this.NavigationMode == NavigationMode.Back)
            {
                if (parameters.ContainsKey("SelectedDocumentType"))
                {
                    // The setter clears IsDocumentType and IsDisabled, and blanks the shown title
                    // if the type name changed.
                    SelectedDocumentType = (DocumentEntity)parameters["SelectedDocumentType"];
                    try
                    {
                        IsBusy = true;
                        // Awaited, so a title returned in the same parameters is applied only
                        // after the new title list is in place.
                        var listOfDocuments = await _documentManager.GetListDocuments(SelectedDocumentType.DocumentTypeId);
                        if (listOfDocuments.StatusCode == EntityStatus.OK)
                        {
                            IsBusy = false;
                            HasSelectedDocumentType = true;
                            ListOfDocuments = listOfDocuments;
                        }
                        else if (listOfDocuments.StatusCode == EntityStatus.BAD_REQUEST)
                        {
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), "OK");
                            // This branch goes back without the user parameters, unlike the other
                            // error paths.
                            await NavigationService.GoBackAsync();
                        }
                        else if (listOfDocuments.StatusCode == EntityStatus.UNAUTHORIZED)
                        {
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), "OK");
                            await ExecuteLogOut();
                            SetNotAuthorized();
                        }
                        else
                        {
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), "OK");
                            BackToPreviousPage();
                        }
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
                // Each remaining key replaces only its own selection, and the setters refresh the
                // shown text.
                if (parameters.ContainsKey("SelectedDocumentTitle"))
                {
                    SelectedDocument = (DocumentEntity)parameters["SelectedDocumentTitle"];
                }
                if (parameters.ContainsKey("SelectedCountry"))
                {
                    SelectedCountry = (CountryEntity)parameters["SelectedCountry"];
                }
                if (parameters.ContainsKey("SelectedRank"))
                {
                    SelectedRank = (RankEntity)parameters["SelectedRank"];
                }
                if (parameters.ContainsKey("SelectedOffice"))
                {
                    SelectedOffice = (OfficeEntity)parameters["SelectedOffice"];
                }
                if (parameters.ContainsKey("SelectedSchoolInstitution"))
                {
                    SelectedInstitution = (InstitutionEntity)parameters["SelectedSchoolInstitution"];
                }
            }
        }

        /// <summary>
        /// Runs on arrival. It resets HasSelectedDocumentType, reads the message texts and copies
        /// the incoming user values, then checks the network. It builds the status list and loads
        /// six lookup lists, one awaited call after another, and resets every form flag. On
        /// success, with an ApplicantDocumentId present, it loads the stored document. Failures are
        /// grouped: any BAD_REQUEST goes back with a message, any UNAUTHORIZED logs out, and
        /// anything else shows the generic error and goes back.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            IsBusy = true;
            HasSelectedDocumentType = false;

            OK = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            Error = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            if (parameters.ContainsKey("UserName"))
            {
                userNameLocal = (string)parameters["UserName"];
            }
            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (string)parameters["SeafarerID"];
            }
            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
            }
            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
            }
            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (string)parameters["DisplayedName"];
            }
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }
            if (parameters.ContainsKey("EmailAddress"))
            {
                userEmail = (string)parameters["EmailAddress"];
            }
            if (parameters.ContainsKey("MobileNumber"))
            {
                userMobileNumber = (string)parameters["MobileNumber"];
            }
            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
            }
            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"];
            }
            if (parameters.ContainsKey("ApplicantDocumentId"))
            {
                // The id stays null when the key is absent, which keeps the page in add mode.
                ApplicantDocumentId = (int)parameters["ApplicantDocumentId"];
            }
            if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
            {
                ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
            }
            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }
            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                BackToPreviousPage();
                return;
            }

            // P and F are the codes SaveDocument sends as Status and that OrganizeEditItems
            // matches against the stored status.
            Status = new SmartObservableCollection<StatusModel>
            {
                new StatusModel{StatusCode = "P",StatusTitle="Passed"},
                new StatusModel{StatusCode="F",StatusTitle="Failed"}
            };
            // Empty entities are assigned first, so the bound lists are not null while the six
            // loads run.
            ListOfCountry = new CountriesEntity();
            ListOfDocumentTypes = new DocumentsEntity();
            ListOfDocuments = new DocumentsEntity();
            ListOfRanks = new RanksEntity();
            ListOfOffices = new OfficesEntity();
            ListOfInstitution = new InstitutionsEntity();

            ListOfCountry = await _commonServiceManager.GetListCountries(string.Empty, null);
            ListOfDocumentTypes = await _documentManager.GetListDocumentTypesForApplicant();
            // A null type id is passed here; OnNavigatedTo and OrganizeEditItems later reload the
            // titles for a specific type.
            ListOfDocuments = await _documentManager.GetListDocuments(null);
            ListOfRanks = await _commonServiceManager.GetListRanks();
            ListOfOffices = await _commonServiceManager.GetListOffices();
            ListOfInstitution = await _commonServiceManager.GetListInstitutions();

            // The flags are reset after the loads and before edit loading. OrganizeEditItems
            // depends on HasIssuedDate, HasExpiryDate and HasEditExpiryDate being false here, so
            // its date assignments only update text.
            IsDocumentType = true;
            IsDocument = true;
            IsDisabled = true;
            IsBusy = false;
            IsID = false;
            IsTest = false;
            IsEducation = false;
            IsIssuedDateError = false;
            IsExpiryDateError = false;
            HasIssuedDate = false;
            HasEditExpiryDate = false;
            HasExpiryDate = false;
            IsListOfDocumentTitleVisible = false;
            // Edit data is loaded only when every one of the six results reports status 0. When no
            // id was passed, success just leaves the blank form ready for picks.
            if (ListOfCountry.StatusCode.Equals(0) && ListOfDocumentTypes.response.StatusCode.Equals(0) && ListOfDocuments.response.StatusCode.Equals(0) && ListOfRanks.StatusCode.Equals(0) && ListOfOffices.response.StatusCode.Equals(0) && ListOfInstitution.response.StatusCode.Equals(0))
            {
                if (ApplicantDocumentId != null)
                {
                    await OrganizeItemsIfHasApplicantDocumentID();
                }
            }
            else if ((ListOfCountry.StatusCode == EntityStatus.BAD_REQUEST) || (ListOfDocumentTypes.StatusCode == EntityStatus.BAD_REQUEST) || (ListOfDocuments.StatusCode == EntityStatus.BAD_REQUEST) || (ListOfRanks.StatusCode == EntityStatus.BAD_REQUEST) || (ListOfOffices.StatusCode == EntityStatus.BAD_REQUEST) || (ListOfInstitution.StatusCode == EntityStatus.BAD_REQUEST))
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                BackToPreviousPage();
            }
            else if ((ListOfCountry.StatusCode == EntityStatus.UNAUTHORIZED) || (ListOfDocumentTypes.StatusCode == EntityStatus.UNAUTHORIZED) || (ListOfDocuments.StatusCode == EntityStatus.UNAUTHORIZED) || (ListOfRanks.StatusCode == EntityStatus.UNAUTHORIZED) || (ListOfOffices.StatusCode == EntityStatus.UNAUTHORIZED) || (ListOfInstitution.StatusCode == EntityStatus.UNAUTHORIZED))
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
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

    }
}
