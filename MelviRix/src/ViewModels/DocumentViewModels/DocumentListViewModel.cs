/*
 * Backs a page that lists a seafarer's documents in type groups, with filter, sort, help and
 * PDF-view actions. OnNavigatedTo does most of the work. On a new visit it fetches documents
 * through IDocumentManager, fetches again for a current or planned service when the result names
 * one, and seeds three filter-state entities. On return from the filter or sort popup it fetches
 * again and reapplies FilterData. Document is the shared list that fetches replace and FilterData
 * narrows. OrganizeGroup then relabels Valid items, orders each type through SortData and rebuilds
 * GroupedDocumentStatuses. Tapping an item checks PDF availability before opening PdfPage.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using AutoMapper;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities.Document;
using MelviRix.Entities.Document.DocumentRequirement;
using MelviRix.Enums;
using MelviRix.Helpers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Document;
using MelviRix.Managers.Notification;
using MelviRix.Resources;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Plugin.Media;
using FFImageLoading;
using System.Collections.Generic;
using Rg.Plugins.Popup.Services;
using MelviRix.PushNotification.Services;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Managers;
using MelviRix.Common.FileServices;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using MelviRix.Entities.Authentication;
using Prism;
using Prism.Events;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Reactive.Threading.Tasks;
using Plugin.Multilingual;
using Plugin.DeviceInfo;
using Plugin.Media.Abstractions;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using MelviRix.Common;
using MelviRix.Repository;
using MelviRix.Entities;
using MelviRix.Models;
using static System.String;
using MelviRix.Common.Settings;

namespace MelviRix.ViewModels.DocumentViewModels
{
    public partial class DocumentListViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {
        private IPinStorage _pinStorage;
        /// <summary>
        /// Supplies every document fetch, the PDF source for an item and the availability check
        /// made before opening it. Each fetch is a GetDocuments call with a user name, an optional
        /// service id and a flag. Each result is a whole entity that replaces Document, and callers
        /// branch on its StatusCode.
        /// </summary>
        private IDocumentManager _documentManager;
        /// <summary>
        /// Copies filter state between the general ServiceReqEntity and its CurrentServiceReqEntity
        /// and PlannedServiceReqEntity counterparts, in both directions. A popup result is mapped
        /// into the selected service panel. When a sort needs the filter reapplied, a panel is
        /// mapped back into a ServiceReqEntity.
        /// </summary>
        private IServiceEntityMapper _serviceMapper;
        /// <summary>
        /// Read only once, in the first-visit path of OnNavigatedTo, and only after the first
        /// GetDocuments call has already been awaited. A failed check shows an alert and leaves the
        /// page.
        /// </summary>
        private INetworkConnectivity _networkConnectivity;

        #region Properties

        /// <summary>
        /// DisplayID, UserNameLocal, DisplayName, UserID, ProfileImage and CountryCode are copied
        /// from the navigation parameters in OnNavigatedTo and passed on unchanged. LoadDocuments
        /// sends all six back to the previous page, and opening PdfPage sends all but CountryCode.
        /// A key missing from a later navigation leaves the earlier value in place.
        /// </summary>
        private string _DisplayID;
        public string DisplayID
        {
            get => _DisplayID;
            set => SetProperty(ref _DisplayID, value);
        }

        /// <summary>
        /// The user name is the first argument to every GetDocuments call and to GetDocumentPDF,
        /// and it travels onward under the key UserName.
        /// </summary>
        private string _userNameLocal;
        public string UserNameLocal
        {
            get => _userNameLocal;
            set => SetProperty(ref _userNameLocal, value);
        }

        private string _displayName;
        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }

        /// <summary>
        /// Sent onward under the key SeafarerID, the same key OnNavigatedTo reads it from.
        /// </summary>
        private string _userID;
        public string UserID
        {
            get => _userID;
            set => SetProperty(ref _userID, value);
        }
        /// <summary>
        /// Page size for LoadMoreDataAsync's range check. With 23 items in Document and 20 already
        /// shown, 23 &lt; 20 + 10, so the last 3 are taken. The branch that takes a full page uses
        /// a fixed count of 10.
        /// </summary>
        public int PageSize { get; set; } = 10;

        /// <summary>
        /// Set true by Initialize and recomputed by each LoadMoreDataAsync call: it stays true
        /// while Document holds more items than DocumentStatuses.
        /// </summary>
        public bool HasMoreItems { get; set; }
        /// <summary>
        /// True only while a LoadMoreDataAsync call runs; its finally block resets it.
        /// </summary>
        public bool IsLoadingIncrementally { get; set; }
        /// <summary>
        /// Assigned in Initialize. It runs LoadDocuments, which navigates back carrying the
        /// identity values, rather than LoadMoreDataAsync.
        /// </summary>
        public ICommand LoadMoreItemsCommand { get; set; }

        private string _profileImage;
        public string ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value);
        }
        private string _countryCode;
        public string CountryCode
        {
            get => _countryCode;
            set => SetProperty(ref _countryCode, value);
        }
        /// <summary>
        /// Flat, paged copy of Document's items, grown by LoadMoreDataAsync one range at a time.
        /// Initialize creates it empty. Until then the field is unset, so LoadMoreDataAsync's count
        /// fails inside its try and nothing is appended.
        /// </summary>
        private SmartObservableCollection<SeafarerDocumentStatusEntity> _documentStatuses;
        public SmartObservableCollection<SeafarerDocumentStatusEntity> DocumentStatuses
        {
            get => _documentStatuses;
            set => SetProperty(ref _documentStatuses, value);
        }
        /// <summary>
        /// OrganizeGroup replaces this collection as a whole. It holds one group per document type
        /// that has at least one item, in the fixed order CER, EMP, INT, MED, PAS, SMB, SPE, TST,
        /// VIS, CRS, OCS, CBT. A final StatusCode of 102 leaves the previous groups in place.
        /// </summary>
        private SmartObservableCollection<GroupedDocumentsEntity> _GroupedDocumentStatuses;
        public SmartObservableCollection<GroupedDocumentsEntity> GroupedDocumentStatuses
        {
            get => _GroupedDocumentStatuses;
            set => SetProperty(ref _GroupedDocumentStatuses, value);
        }
        /// <summary>
        /// Cleared at the end of SelectedDocumentCommandExecute on the paths that fall through.
        /// </summary>
        private GroupedDocumentsEntity _selectedDocumentStatus;
        public GroupedDocumentsEntity SelectedDocumentStatus
        {
            get => _selectedDocumentStatus;
            set => SetProperty(ref _selectedDocumentStatus, value);
        }
        /// <summary>
        /// Holds the latest fetch result, and every other step works on this list. FilterData
        /// replaces its SeafarerDocumentStatuses with the filtered subset, and
        /// OrganizeCompliedValidItems changes item labels in place. The unfiltered list comes back
        /// only with a new fetch. When a popup result triggers a new fetch, its CurrentServiceId
        /// and PlannedServiceId are read to choose the service.
        /// </summary>
        private SeafarerDocumentEntity _document;
        public SeafarerDocumentEntity Document
        {
            get => _document;
            set => SetProperty(ref _document, value);
        }
        /// <summary>
        /// Scratch result of SortData. Each call replaces it with a new entity holding one type's
        /// items, and OrganizeGroup reads it straight after. Once OrganizeGroup finishes, it holds
        /// the items of the last type handled.
        /// </summary>
        private SeafarerDocumentEntity _SortedDocument;
        public SeafarerDocumentEntity SortedDocument
        {
            get => _SortedDocument;
            set => SetProperty(ref _SortedDocument, value);
        }
        /// <summary>
        /// Gates PopUpCommand through ObservesCanExecute. OpenPopupPage clears it before awaiting
        /// the push and sets it again afterwards, so the command cannot execute while a popup is
        /// being pushed.
        /// </summary>
        private bool _canPopup = true;
        public bool CanPopup
        {
            get => _canPopup;
            set => SetProperty(ref _canPopup, value);
        }
        /// <summary>
        /// Written by LoadMoreDataAsync on each call as the number of items in Document.
        /// </summary>
        private int _TotalRecords;
        public int TotalRecords
        {
            get => _TotalRecords;
            set => SetProperty(ref _TotalRecords, value);
        }
        /// <summary>
        /// OrganizeGroup sets it according to whether any group was built, and a final StatusCode
        /// of 102 sets it true. LoadMoreDataAsync changes it only while DocumentStatuses is still
        /// empty.
        /// </summary>
        private bool _noRecordVisible;
        public bool NoRecordVisible
        {
            get => _noRecordVisible;
            set => SetProperty(ref _noRecordVisible, value);
        }
        /// <summary>
        /// Cleared at the start of OnNavigatedTo. It is set true only after a StatusCode 0 result
        /// has been grouped, so the list stays hidden on the error and 102 paths.
        /// </summary>
        private bool _stackIsVisible;
        public bool StackIsVisible
        {
            get => _stackIsVisible;
            set => SetProperty(ref _stackIsVisible, value);
        }
        /// <summary>
        /// Filter state for the current-service panel. ServiceEnabled and ServiceSelected decide
        /// which fetch a popup result triggers, and whether OrganizeCompliedValidItems labels Valid
        /// items COMPLIED. OnNavigatedTo creates it only after a first fetch with StatusCode 0, and
        /// OrganizeGroup reads it without a null check.
        /// </summary>
        private CurrentServiceReqEntity _currentServiceReqEntity;
        public CurrentServiceReqEntity CurrentServiceReqEntity
        {
            get => _currentServiceReqEntity;
            set => SetProperty(ref _currentServiceReqEntity, value);
        }
        /// <summary>
        /// Planned-service counterpart, built in the same first-visit step.
        /// OrganizeCompliedValidItems consults it only when the current service is not both
        /// selected and enabled.
        /// </summary>
        private PlannedServiceReqEntity _plannedServiceReqEntity;
        public PlannedServiceReqEntity PlannedServiceReqEntity
        {
            get => _plannedServiceReqEntity;
            set => SetProperty(ref _plannedServiceReqEntity, value);
        }
        /// <summary>
        /// Chooses the ordering in SortData. 0 is ValidityDateFrom descending; 1 is
        /// ValidityDateFrom ascending with undated items last; 2 and 3 do the same for
        /// ValidityDateTo. 4 is name ascending (the default) and 5 is name descending. Any other
        /// value matches no branch.
        /// </summary>
        private int _sortNumber = 4;
        public int SortNumber
        {
            get => _sortNumber;
            set => SetProperty(ref _sortNumber, value);
        }
        /// <summary>
        /// Backing field for CanPopup2, which gates HelpCommand while the help popup is being
        /// pushed.
        /// </summary>
        private bool _canPopup2 = true;

        /// <summary>
        /// General filter state, used when neither service panel is selected. The DocumentFilter
        /// presets in OnNavigatedTo edit it directly and then filter with it. They rely on it
        /// having been created by a first visit that reached StatusCode 0.
        /// </summary>
        private ServiceReqEntity _serviceReqEntity;
        public ServiceReqEntity ServiceReqEntity
        {
            get => _serviceReqEntity;
            set => SetProperty(ref _serviceReqEntity, value);
        }

        #endregion

        #region Label
        /// <summary>
        /// Looked up through MessageHelperService on every read, so the title always shows the text
        /// that key returns at that moment.
        /// </summary>
        public string TemplateTitle => MessageHelperService.GetMessage("DOCUMENT_ITEM_LABEL_001");
        public string TemplateBackButton => "\uF111";
        #endregion
        /// <summary>
        /// Hands the shared services to the base class and keeps the four this page uses directly.
        /// An analytics event is tracked each time an instance is built, not each time the page is
        /// shown.
        /// </summary>
        public DocumentListViewModel(INavigationService navigationService,
                                     IPageDialogService pageDialogService,
                                     IMessageHelper messageHelperService,
                                     INotificationManager notificationManager,
                                     IPinStorage pinStorage,
                                     IDocumentManager documentManager,
                                     IServiceEntityMapper serviceMapper,
                                     INetworkConnectivity networkConnectivity,
                                     IConversationManager conversationManager,
                                     IAnnouncementManager announcementManager,
                                     Common.Settings.ISettings settings,
                                     INotificationRegistrationService notificationRegistrationService,
                                     IPageTimeoutService pageTimeoutService,
                                     IPicture picture)
                                  : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _pinStorage = pinStorage;
            _documentManager = documentManager;
            _serviceMapper = serviceMapper;
            _networkConnectivity = networkConnectivity;

            Analytics.TrackEvent("Document List page has been accessed");
        }

        #region Command

        private DelegateCommand _backCommand;
        /// <summary>
        /// Created on first read and cached, so every binding gets the same command instance.
        /// </summary>
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Declared async void, so callers such as the error branches cannot await it. Their
        /// following return runs while GoBackAsync is still in progress.
        /// </summary>
        public async void ExecuteBackCommand()
        {
            await NavigationService.GoBackAsync();
        }

        private DelegateCommand<string> _popUpCommand;
        /// <summary>
        /// ObservesCanExecute makes Prism re-evaluate CanExecute whenever CanPopup raises a change,
        /// so the command is unavailable while OpenPopupPage is awaiting. The command parameter is
        /// the name of the popup page.
        /// </summary>
        public DelegateCommand<string> PopUpCommand => _popUpCommand ?? (_popUpCommand = new DelegateCommand<string>(OpenPopupPage).ObservesCanExecute(() => CanPopup));

        private DelegateCommand<SeafarerDocumentStatusEntity> _navigateToDetail;
        /// <summary>
        /// Item-tap command. It passes the tapped entity to SelectedDocumentCommandExecute, which
        /// either shows an alert or opens PdfPage.
        /// </summary>
        public DelegateCommand<SeafarerDocumentStatusEntity> NavigateToDetail =>
            _navigateToDetail ?? (_navigateToDetail = new DelegateCommand<SeafarerDocumentStatusEntity>
                        (SelectedDocumentCommandExecute));

        /// <summary>
        /// Backing field for HelpCommand, which is defined in the Pop-up region and created on
        /// first read.
        /// </summary>
        private DelegateCommand _helpCommand;
        #endregion

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

        }
        /// <summary>
        /// The base call runs first, then HelpVisibility, a base-class property, is turned on
        /// before the page is shown.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            HelpVisibility = true;
        }

        /// <summary>
        /// Rebuilds the grouped view from Document. It first relabels Valid items, then, for each
        /// known type present, calls SortData and copies the sorted items into that type's group.
        /// Finally it keeps the non-empty groups in a fixed order. Items whose DocumentType is
        /// outside the twelve codes are dropped from the view. Document, CurrentServiceReqEntity
        /// and PlannedServiceReqEntity must all be set.
        /// </summary>
        private void OrganizeGroup()
        {
            // Must come first. The copies made below take DocumentItemStatus and
            // DocumentStatusColor from the originals, so relabelling afterwards would not reach
            // the grouped view.
            OrganizeCompliedValidItems();

            List<GroupedDocumentsEntity> listDocumentStatus = new List<GroupedDocumentsEntity>();

            // All twelve group headers are built up front, even for types with no items; empty
            // ones are dropped before publishing. LongName holds the header text for each group.
            var CER = new GroupedDocumentsEntity()
            {
                LongName = "CERTIFICATE",
                ShortName = DOCUMENTTYPES.DocumentTypeCer
            };

            var EMP = new GroupedDocumentsEntity()
            {
                LongName = "EMPLOYMENT DOCUMENTS",
                ShortName = DOCUMENTTYPES.DocumentTypeEmp
            };

            var INT = new GroupedDocumentsEntity()
            {
                LongName = "INTERNAL DOCUMENTS",
                ShortName = DOCUMENTTYPES.DocumentTypeInt
            };

            var MED = new GroupedDocumentsEntity()
            {
                LongName = "MEDICAL",
                ShortName = DOCUMENTTYPES.DocumentTypeMed
            };

            var PAS = new GroupedDocumentsEntity()
            {
                LongName = "PASSPORT",
                ShortName = DOCUMENTTYPES.DocumentTypePas
            };

            var SMB = new GroupedDocumentsEntity()
            {
                LongName = "SEAMAN'S BOOK",
                ShortName = DOCUMENTTYPES.DocumentTypeSmb
            };

            var SPE = new GroupedDocumentsEntity()
            {
                LongName = "SPECIAL COMPETENCY",
                ShortName = DOCUMENTTYPES.DocumentTypeSpe
            };

            var TST = new GroupedDocumentsEntity()
            {
                LongName = "TEST",
                ShortName = DOCUMENTTYPES.DocumentTypeTst
            };

            var VIS = new GroupedDocumentsEntity()
            {
                LongName = "VISA",
                ShortName = DOCUMENTTYPES.DocumentTypeVis
            };

            var CRS = new GroupedDocumentsEntity()
            {
                LongName = "COURSES",
                ShortName = DOCUMENTTYPES.DocumentTypeCrs,
            };

            var OCS = new GroupedDocumentsEntity()
            {
                LongName = "OFFSHORE COURSES",
                ShortName = DOCUMENTTYPES.DocumentTypeOCS,
            };

            var CBT = new GroupedDocumentsEntity()
            {
                LongName = "CBT",
                ShortName = DOCUMENTTYPES.DocumentTypeCBT,
            };

            // Allow-list of the twelve codes. It filters on DocumentType, while FilterData's type
            // pass compares TypeCode against the same literals.
            var DocumentTypeCodes = new List<string> { DOCUMENTTYPES.DocumentTypeCer, DOCUMENTTYPES.DocumentTypeEmp, DOCUMENTTYPES.DocumentTypeInt, DOCUMENTTYPES.DocumentTypeMed, DOCUMENTTYPES.DocumentTypePas, DOCUMENTTYPES.DocumentTypeSmb, DOCUMENTTYPES.DocumentTypeSpe, DOCUMENTTYPES.DocumentTypeTst, DOCUMENTTYPES.DocumentTypeVis, DOCUMENTTYPES.DocumentTypeCrs, DOCUMENTTYPES.DocumentTypeOCS, DOCUMENTTYPES.DocumentTypeCBT};

            // The distinct types actually present. Their order only decides the order in which
            // SortData runs; the published order is fixed by the appends further down. Example:
            // items typed MED, CER, MED, XYZ give [MED, CER], and XYZ is never grouped.
            var Distinct = Document.SeafarerDocumentStatuses.Where(x => DocumentTypeCodes.Contains(x.DocumentType)).Select(x => x.DocumentType).Distinct().ToList();

            foreach (var item in Distinct)
            {
                switch (item)
                {
                    case DOCUMENTTYPES.DocumentTypeCer:
                        // Fills SortedDocument with this type's items in the current SortNumber
                        // order. The loop below depends on it having just been refreshed for the
                        // same type.
                        SortData(item);

                        foreach (var cert in SortedDocument.SeafarerDocumentStatuses)
                        {
                            // Builds a fresh entity for each item rather than reusing the
                            // original. Only the listed fields are copied. Fields such as
                            // DocumentStatus and TypeCode are not carried over and keep whatever a
                            // new entity starts with.
                            CER.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = cert.SeafarerDocumentId,
                                DocumentName = cert.DocumentName,
                                DocumentIdNumber = cert.DocumentIdNumber,
                                DocumentCountry = cert.DocumentCountry,
                                DocumentTitle = cert.DocumentTitle,
                                DocumentType = cert.DocumentType,
                                DocumentDescription = cert.DocumentDescription,
                                DocumentItemStatus = cert.DocumentItemStatus,
                                DocumentStatusColor = cert.DocumentStatusColor,
                                IsDocumentDescriptionVisible = cert.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = cert.IsValidityDateFromVisible,
                                IsValidityDateToVisible = cert.IsValidityDateToVisible,
                                ValidityDateFrom = cert.ValidityDateFrom,
                                ValidityDateTo = cert.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeEmp:
                        SortData(item);

                        foreach (var emp in SortedDocument.SeafarerDocumentStatuses)
                        {
                            EMP.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = emp.SeafarerDocumentId,
                                DocumentName = emp.DocumentName,
                                DocumentIdNumber = emp.DocumentIdNumber,
                                DocumentCountry = emp.DocumentCountry,
                                DocumentTitle = emp.DocumentTitle,
                                DocumentType = emp.DocumentType,
                                DocumentDescription = emp.DocumentDescription,
                                DocumentItemStatus = emp.DocumentItemStatus,
                                DocumentStatusColor = emp.DocumentStatusColor,
                                IsDocumentDescriptionVisible = emp.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = emp.IsValidityDateFromVisible,
                                IsValidityDateToVisible = emp.IsValidityDateToVisible,
                                ValidityDateFrom = emp.ValidityDateFrom,
                                ValidityDateTo = emp.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeInt:
                        SortData(item);

                        foreach (var internalDoc in SortedDocument.SeafarerDocumentStatuses)
                        {
                            INT.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = internalDoc.SeafarerDocumentId,
                                DocumentName = internalDoc.DocumentName,
                                DocumentIdNumber = internalDoc.DocumentIdNumber,
                                DocumentCountry = internalDoc.DocumentCountry,
                                DocumentTitle = internalDoc.DocumentTitle,
                                DocumentType = internalDoc.DocumentType,
                                DocumentDescription = internalDoc.DocumentDescription,
                                DocumentItemStatus = internalDoc.DocumentItemStatus,
                                DocumentStatusColor = internalDoc.DocumentStatusColor,
                                IsDocumentDescriptionVisible = internalDoc.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = internalDoc.IsValidityDateFromVisible,
                                IsValidityDateToVisible = internalDoc.IsValidityDateToVisible,
                                ValidityDateFrom = internalDoc.ValidityDateFrom,
                                ValidityDateTo = internalDoc.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeMed:
                        SortData(item);

                        foreach (var med in SortedDocument.SeafarerDocumentStatuses)
                        {
                            MED.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = med.SeafarerDocumentId,
                                DocumentName = med.DocumentName,
                                DocumentIdNumber = med.DocumentIdNumber,
                                DocumentCountry = med.DocumentCountry,
                                DocumentTitle = med.DocumentTitle,
                                DocumentType = med.DocumentType,
                                DocumentDescription = med.DocumentDescription,
                                DocumentItemStatus = med.DocumentItemStatus,
                                DocumentStatusColor = med.DocumentStatusColor,
                                IsDocumentDescriptionVisible = med.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = med.IsValidityDateFromVisible,
                                IsValidityDateToVisible = med.IsValidityDateToVisible,
                                ValidityDateFrom = med.ValidityDateFrom,
                                ValidityDateTo = med.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypePas:
                        SortData(item);

                        foreach (var pass in SortedDocument.SeafarerDocumentStatuses)
                        {
                            PAS.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = pass.SeafarerDocumentId,
                                DocumentName = pass.DocumentName,
                                DocumentIdNumber = pass.DocumentIdNumber,
                                DocumentCountry = pass.DocumentCountry,
                                DocumentTitle = pass.DocumentTitle,
                                DocumentType = pass.DocumentType,
                                DocumentDescription = pass.DocumentDescription,
                                DocumentItemStatus = pass.DocumentItemStatus,
                                DocumentStatusColor = pass.DocumentStatusColor,
                                IsDocumentDescriptionVisible = pass.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = pass.IsValidityDateFromVisible,
                                IsValidityDateToVisible = pass.IsValidityDateToVisible,
                                ValidityDateFrom = pass.ValidityDateFrom,
                                ValidityDateTo = pass.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeSmb:
                        SortData(item);

                        foreach (var smb in SortedDocument.SeafarerDocumentStatuses)
                        {
                            SMB.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = smb.SeafarerDocumentId,
                                DocumentName = smb.DocumentName,
                                DocumentIdNumber = smb.DocumentIdNumber,
                                DocumentCountry = smb.DocumentCountry,
                                DocumentTitle = smb.DocumentTitle,
                                DocumentType = smb.DocumentType,
                                DocumentDescription = smb.DocumentDescription,
                                DocumentItemStatus = smb.DocumentItemStatus,
                                DocumentStatusColor = smb.DocumentStatusColor,
                                IsDocumentDescriptionVisible = smb.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = smb.IsValidityDateFromVisible,
                                IsValidityDateToVisible = smb.IsValidityDateToVisible,
                                ValidityDateFrom = smb.ValidityDateFrom,
                                ValidityDateTo = smb.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeSpe:
                        SortData(item);

                        foreach (var spec in SortedDocument.SeafarerDocumentStatuses)
                        {
                            SPE.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = spec.SeafarerDocumentId,
                                DocumentName = spec.DocumentName,
                                DocumentIdNumber = spec.DocumentIdNumber,
                                DocumentCountry = spec.DocumentCountry,
                                DocumentTitle = spec.DocumentTitle,
                                DocumentType = spec.DocumentType,
                                DocumentDescription = spec.DocumentDescription,
                                DocumentItemStatus = spec.DocumentItemStatus,
                                DocumentStatusColor = spec.DocumentStatusColor,
                                IsDocumentDescriptionVisible = spec.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = spec.IsValidityDateFromVisible,
                                IsValidityDateToVisible = spec.IsValidityDateToVisible,
                                ValidityDateFrom = spec.ValidityDateFrom,
                                ValidityDateTo = spec.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeTst:
                        SortData(item);

                        foreach (var test in SortedDocument.SeafarerDocumentStatuses)
                        {
                            // Tests show their score in the description, which is forced visible.
                            // A TestResult of "85 " gives "Result: 85%", and null or empty gives
                            // "Result: ?". An all-space value trims to nothing and gives "Result:
                            // %".
                            TST.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = test.SeafarerDocumentId,
                                DocumentName = test.DocumentName,
                                DocumentIdNumber = test.DocumentIdNumber,
                                DocumentCountry = test.DocumentCountry,
                                DocumentTitle = test.DocumentTitle,
                                DocumentType = test.DocumentType,
                                DocumentDescription = $"Result: {((test.TestResult != null) ? ((test.TestResult == string.Empty) ? "?" : string.Format("{0}%", test.TestResult.Trim())) : "?")}",
                                DocumentItemStatus = test.DocumentItemStatus,
                                DocumentStatusColor = test.DocumentStatusColor,
                                IsDocumentDescriptionVisible = true,
                                IsValidityDateFromVisible = test.IsValidityDateFromVisible,
                                IsValidityDateToVisible = test.IsValidityDateToVisible,
                                ValidityDateFrom = test.ValidityDateFrom,
                                ValidityDateTo = test.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeVis:
                        SortData(item);

                        foreach (var visa in SortedDocument.SeafarerDocumentStatuses)
                        {
                            VIS.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = visa.SeafarerDocumentId,
                                DocumentName = visa.DocumentName,
                                DocumentIdNumber = visa.DocumentIdNumber,
                                DocumentCountry = visa.DocumentCountry,
                                DocumentTitle = visa.DocumentTitle,
                                DocumentType = visa.DocumentType,
                                DocumentDescription = visa.DocumentDescription,
                                DocumentItemStatus = visa.DocumentItemStatus,
                                DocumentStatusColor = visa.DocumentStatusColor,
                                IsDocumentDescriptionVisible = visa.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = visa.IsValidityDateFromVisible,
                                IsValidityDateToVisible = visa.IsValidityDateToVisible,
                                ValidityDateFrom = visa.ValidityDateFrom,
                                ValidityDateTo = visa.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeCrs:
                        SortData(item);

                        foreach (var course in SortedDocument.SeafarerDocumentStatuses)
                        {
                            CRS.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = course.SeafarerDocumentId,
                                DocumentName = course.DocumentName,
                                DocumentIdNumber = course.DocumentIdNumber,
                                DocumentCountry = course.DocumentCountry,
                                DocumentTitle = course.DocumentTitle,
                                DocumentType = course.DocumentType,
                                DocumentDescription = course.DocumentDescription,
                                DocumentItemStatus = course.DocumentItemStatus,
                                DocumentStatusColor = course.DocumentStatusColor,
                                IsDocumentDescriptionVisible = course.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = course.IsValidityDateFromVisible,
                                IsValidityDateToVisible = course.IsValidityDateToVisible,
                                ValidityDateFrom = course.ValidityDateFrom,
                                ValidityDateTo = course.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeOCS:
                        SortData(item);

                        foreach (var course in SortedDocument.SeafarerDocumentStatuses)
                        {
                            OCS.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = course.SeafarerDocumentId,
                                DocumentName = course.DocumentName,
                                DocumentIdNumber = course.DocumentIdNumber,
                                DocumentCountry = course.DocumentCountry,
                                DocumentTitle = course.DocumentTitle,
                                DocumentType = course.DocumentType,
                                DocumentDescription = course.DocumentDescription,
                                DocumentItemStatus = course.DocumentItemStatus,
                                DocumentStatusColor = course.DocumentStatusColor,
                                IsDocumentDescriptionVisible = course.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = course.IsValidityDateFromVisible,
                                IsValidityDateToVisible = course.IsValidityDateToVisible,
                                ValidityDateFrom = course.ValidityDateFrom,
                                ValidityDateTo = course.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeCBT:
                        SortData(item);

                        foreach (var cbt in SortedDocument.SeafarerDocumentStatuses)
                        {
                            // Builds the same result text as tests, read from Total_Score instead
                            // of TestResult. " 72" becomes "Result: 72%", and null or empty
                            // becomes "Result: ?". The description is forced visible.
                            CBT.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = cbt.SeafarerDocumentId,
                                DocumentName = cbt.DocumentName,
                                DocumentIdNumber = cbt.DocumentIdNumber,
                                DocumentCountry = cbt.DocumentCountry,
                                DocumentTitle = cbt.DocumentTitle,
                                DocumentType = cbt.DocumentType,
                                DocumentDescription = $"Result: {((cbt.Total_Score != null) ? ((cbt.Total_Score == string.Empty) ? "?" : string.Format("{0}%", cbt.Total_Score.Trim())) : "?")}", 
                                DocumentItemStatus = cbt.DocumentItemStatus,
                                DocumentStatusColor = cbt.DocumentStatusColor,
                                IsDocumentDescriptionVisible = true,
                                IsValidityDateFromVisible = cbt.IsValidityDateFromVisible,
                                IsValidityDateToVisible = cbt.IsValidityDateToVisible,
                                ValidityDateFrom = cbt.ValidityDateFrom,
                                ValidityDateTo = cbt.ValidityDateTo
                            });
                        }
                        break;
                }
            }

            // Groups are appended in this fixed sequence whatever the sort order, and a type with
            // no items contributes no group.
            if (CER != null && CER.Count > 0)
            {
                listDocumentStatus.Add(CER);
            }

            if (EMP != null && EMP.Count > 0)
            {
                listDocumentStatus.Add(EMP);
            }

            if (INT != null && INT.Count > 0)
            {
                listDocumentStatus.Add(INT);
            }

            if (MED != null && MED.Count > 0)
            {
                listDocumentStatus.Add(MED);
            }

            if (PAS != null && PAS.Count > 0)
            {
                listDocumentStatus.Add(PAS);
            }

            if (SMB != null && SMB.Count > 0)
            {
                listDocumentStatus.Add(SMB);
            }

            if (SPE != null && SPE.Count > 0)
            {
                listDocumentStatus.Add(SPE);
            }

            if (TST != null && TST.Count > 0)
            {
                listDocumentStatus.Add(TST);
            }

            if (VIS != null && VIS.Count > 0)
            {
                listDocumentStatus.Add(VIS);
            }

            if (CRS != null && CRS.Count > 0)
            {
                listDocumentStatus.Add(CRS);
            }

            if (OCS != null && OCS.Count > 0)
            {
                listDocumentStatus.Add(OCS);
            }

            if (CBT != null && CBT.Count > 0)
            {
                listDocumentStatus.Add(CBT);
            }

            // A new collection replaces the previous one rather than editing it, so groups from an
            // earlier run are dropped even when this run finds fewer types.
            GroupedDocumentStatuses = new SmartObservableCollection<GroupedDocumentsEntity>(listDocumentStatus);
            var IsZeroCount = GroupedDocumentStatuses.Count.Equals(0);
            NoRecordVisible = IsZeroCount ? true : false;
        }

        /// <summary>
        /// Rewrites the label and colour of every item whose DocumentStatus equals the Valid value,
        /// in place on Document. If a service panel is both selected and enabled (current checked
        /// first) and at least one Valid item exists, those items read COMPLIED; otherwise they
        /// read VALID. Example: with the current service selected and enabled and three Valid
        /// items, all three read COMPLIED; with no panel selected they read VALID. Items with other
        /// statuses are left untouched, and both labels get the same fixed colour.
        /// </summary>
        private void OrganizeCompliedValidItems()
        {
            var status = ServiceReqEntity.StatusCompliedSelected;
            var complied = new List<SeafarerDocumentStatusEntity>();

            // Inside the lambda, ServiceSelected is already known to be true here, so the list is
            // simply the Valid items; only whether it is empty matters below.
            if (CurrentServiceReqEntity.ServiceSelected && CurrentServiceReqEntity.ServiceEnabled)
                complied = Document.SeafarerDocumentStatuses.Where(x => x.DocumentStatus == (int)SeafarerDocumentStatus.Valid && CurrentServiceReqEntity.ServiceSelected).ToList();
            else if (PlannedServiceReqEntity.ServiceSelected && PlannedServiceReqEntity.ServiceEnabled)
                complied = Document.SeafarerDocumentStatuses.Where(x => x.DocumentStatus == (int)SeafarerDocumentStatus.Valid && PlannedServiceReqEntity.ServiceSelected).ToList();
            else
                complied = new List<SeafarerDocumentStatusEntity>();

            if (complied != null && complied.Count > 0)
            {
                for (int i = 0; i < Document.SeafarerDocumentStatuses.Count; i++)
                {
                    if (Document.SeafarerDocumentStatuses[i].DocumentStatus == (int)SeafarerDocumentStatus.Valid)
                    {
                        Document.SeafarerDocumentStatuses[i].DocumentItemStatus = "COMPLIED";
                        Document.SeafarerDocumentStatuses[i].DocumentStatusColor = Color.FromHex("#007500");

                    }
                }
            }
            else
            {
                for (int i = 0; i < Document.SeafarerDocumentStatuses.Count; i++)
                {
                    if (Document.SeafarerDocumentStatuses[i].DocumentStatus == (int)SeafarerDocumentStatus.Valid)
                    {
                        Document.SeafarerDocumentStatuses[i].DocumentItemStatus = "VALID";
                        Document.SeafarerDocumentStatuses[i].DocumentStatusColor = Color.FromHex("#007500");
                    }
                }
            }
        }

        /// <summary>
        /// Builds SortedDocument from Document's items of one DocumentType. The ordering is applied
        /// to the whole list and the type filter after it. Where keeps the order produced before
        /// it, so the filtered items stay sorted. DocumentName breaks ties in every date ordering.
        /// </summary>
        private void SortData(string DocumentType)
        {

            SortedDocument = new SeafarerDocumentEntity();
            if (SortNumber == 0)
            {
                // ValidityDateFrom descending, ties by ascending name. Where undated items land
                // depends on the default comparer for the field's type, unlike modes 1 and 3,
                // which place them explicitly.
                SortedDocument.SeafarerDocumentStatuses = Document.SeafarerDocumentStatuses.OrderByDescending(x => x.ValidityDateFrom).ThenBy(x => x.DocumentName).Where(t => t.DocumentType == DocumentType).ToList();
            }
            else if (SortNumber == 1)
            {
                // Ascending mode splits dated and undated items so that undated ones come last,
                // each part in its own order. Example: X with no date, Y with a later date and Z
                // with an earlier date give Z, Y, X. Two undated items fall back to name order.
                var NullableValuesSortAZ = Document.SeafarerDocumentStatuses.Where(x => x.ValidityDateFrom == null && x.DocumentType == DocumentType).OrderBy(x => x.DocumentName);
                var NotNullableValuesSortAZ = Document.SeafarerDocumentStatuses.Where(x => x.ValidityDateFrom != null && x.DocumentType == DocumentType).OrderBy(x => x.ValidityDateFrom).ThenBy(x => x.DocumentName);

                SortedDocument.SeafarerDocumentStatuses = new List<SeafarerDocumentStatusEntity>();
                SortedDocument.SeafarerDocumentStatuses.AddRange(NotNullableValuesSortAZ);
                SortedDocument.SeafarerDocumentStatuses.AddRange(NullableValuesSortAZ);
            }
            else if (SortNumber == 2)
            {
                SortedDocument.SeafarerDocumentStatuses = Document.SeafarerDocumentStatuses.OrderByDescending(x => x.ValidityDateTo).ThenBy(x => x.DocumentName).Where(t => t.DocumentType == DocumentType).ToList();
            }
            else if (SortNumber == 3)
            {

                // Mode 3 repeats mode 1 on ValidityDateTo: dated items by ascending end date then
                // name, followed by undated items by name.
                var NullableValuesSortAZ = Document.SeafarerDocumentStatuses.Where(x => x.ValidityDateTo == null && x.DocumentType == DocumentType).OrderBy(x => x.DocumentName);
                var NotNullableValuesSortAZ = Document.SeafarerDocumentStatuses.Where(x => x.ValidityDateTo != null && x.DocumentType == DocumentType).OrderBy(x => x.ValidityDateTo).ThenBy(x => x.DocumentName);

                SortedDocument.SeafarerDocumentStatuses = new List<SeafarerDocumentStatusEntity>();
                SortedDocument.SeafarerDocumentStatuses.AddRange(NotNullableValuesSortAZ);
                SortedDocument.SeafarerDocumentStatuses.AddRange(NullableValuesSortAZ);

            }
            else if (SortNumber == 4)
            {
                // Name order only. Items with equal names keep their relative order from Document,
                // because OrderBy is a stable sort.
                SortedDocument.SeafarerDocumentStatuses = Document.SeafarerDocumentStatuses.OrderBy(x => x.DocumentName).Where(t => t.DocumentType == DocumentType).ToList();
            }
            else if (SortNumber == 5)
            {
                SortedDocument.SeafarerDocumentStatuses = Document.SeafarerDocumentStatuses.OrderByDescending(x => x.DocumentName).Where(t => t.DocumentType == DocumentType).ToList();
            }
        }

        /// <summary>
        /// Narrows Document's list in two passes, status first, then type. A pass runs only when at
        /// least one of its options is both Selected and Enabled. Once it runs, its predicate keeps
        /// an item if any Selected option matches, enabled or not. Both passes overwrite
        /// Document.SeafarerDocumentStatuses, so the effect lasts until the next fetch. Example:
        /// Expired and Medical, both selected and enabled, keep only items with DocumentStatus 2
        /// and TypeCode MED.
        /// </summary>
        private void FilterData(ServiceReqEntity  serviceReqEntity)
        {
            if(serviceReqEntity.StatusExpiredSelected == true && serviceReqEntity.StatusExpiredEnabled == true ||
               serviceReqEntity.StatusSoonToExpireSelected == true && serviceReqEntity.StatusSoonToExpireEnabled == true ||
               serviceReqEntity.StatusCompliedSelected == true && serviceReqEntity.StatusCompliedEnabled == true ||
               serviceReqEntity.StatusMissingSelected == true && serviceReqEntity.StatusMissingEnabled == true || 
               serviceReqEntity.StatusValidEnabled == true && serviceReqEntity.StatusValidSelected == true)
            {
                // Status values map as Valid 0, soon-to-expire 1, expired 2 and missing 3.
                // Complied accepts both 0 and 1, so it overlaps Valid and soon-to-expire. Once
                // this pass runs, an item with any other status value is dropped.
                Document.SeafarerDocumentStatuses = Document.SeafarerDocumentStatuses.Where(x =>

                        (serviceReqEntity.StatusValidSelected && x.DocumentStatus == 0)
                     || (serviceReqEntity.StatusSoonToExpireSelected && x.DocumentStatus == 1)
                     || (serviceReqEntity.StatusExpiredSelected && x.DocumentStatus == 2)
                     || (serviceReqEntity.StatusMissingSelected && x.DocumentStatus == 3)
                     || (serviceReqEntity.StatusCompliedSelected && (x.DocumentStatus == 0 || x.DocumentStatus == 1))

                ).ToList();
            }

            if (serviceReqEntity.TypeCertificateSelected == true && serviceReqEntity.TypeCertificateEnabled == true ||
              serviceReqEntity.TypeEmploymentDocumentsSelected == true && serviceReqEntity.TypeEmploymentDocumentsEnabled == true ||
              serviceReqEntity.TypeCourseSelected == true && serviceReqEntity.TypeCourseEnabled == true ||
              serviceReqEntity.TypeOffshoreCourseSelected == true && serviceReqEntity.TypeOffshoreCourseEnabled == true ||
              serviceReqEntity.TypeCBTSelected == true && serviceReqEntity.TypeCBTEnabled == true ||
              serviceReqEntity.TypeInternalDocumentsSelected == true && serviceReqEntity.TypeInternalDocumentsEnabled == true ||
              serviceReqEntity.TypeMedicalSelected == true && serviceReqEntity.TypeMedicalEnabled == true ||
              serviceReqEntity.TypePassportSelected == true && serviceReqEntity.TypePassportEnabled == true ||
              serviceReqEntity.TypeSeamansBookSelected == true && serviceReqEntity.TypeSeamansBookEnabled == true ||
              serviceReqEntity.TypeSpecialCompetencySelected == true && serviceReqEntity.TypeSpecialCompetencyEnabled == true ||
              serviceReqEntity.TypeTestSelected == true && serviceReqEntity.TypeTestEnabled == true ||
              serviceReqEntity.TypeVisaSelected == true && serviceReqEntity.TypeVisaEnabled == true)
            {
                // Matches TypeCode against literal codes, not against the DOCUMENTTYPES constants
                // and not against DocumentType, which OrganizeGroup groups by. An item whose two
                // codes differ can pass here yet land in another group, or in none.
                Document.SeafarerDocumentStatuses = Document.SeafarerDocumentStatuses.Where(x =>

                      (serviceReqEntity.TypeCertificateSelected && x.TypeCode == "CER")
                   || (serviceReqEntity.TypeCBTSelected && x.TypeCode == "CBT")
                   || (serviceReqEntity.TypeCourseSelected && x.TypeCode == "CRS")
                   || (serviceReqEntity.TypeOffshoreCourseSelected && x.TypeCode == "OCS")
                   || (serviceReqEntity.TypeEmploymentDocumentsSelected && x.TypeCode == "EMP")
                   || (serviceReqEntity.TypeInternalDocumentsSelected && x.TypeCode == "INT")
                   || (serviceReqEntity.TypeMedicalSelected && x.TypeCode == "MED")
                   || (serviceReqEntity.TypePassportSelected && x.TypeCode == "PAS")
                   || (serviceReqEntity.TypeSeamansBookSelected && x.TypeCode == "SMB")
                   || (serviceReqEntity.TypeSpecialCompetencySelected && x.TypeCode == "SPE")
                   || (serviceReqEntity.TypeTestSelected && x.TypeCode == "TST")
                   || (serviceReqEntity.TypeVisaSelected && x.TypeCode == "VIS")

                ).ToList();
            }
        }

        /// <summary>
        /// Prepares incremental loading. It must run before LoadMoreDataAsync, which counts and
        /// appends to DocumentStatuses.
        /// </summary>
        public void Initialize()
        {
            DocumentStatuses = new SmartObservableCollection<SeafarerDocumentStatusEntity>();
            // The command's delegate awaits LoadDocuments, so invoking it navigates away from this
            // page.
            LoadMoreItemsCommand = new Command(async () => await LoadDocuments());
            HasMoreItems = true;
        }

        /// <summary>
        /// Navigates back instead of reloading, passing the six identity values so that the
        /// previous page receives them. The keys mirror the ones OnNavigatedTo reads.
        /// </summary>
        private async Task LoadDocuments()
        {
            var parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("UserName", UserNameLocal);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("DisplayID", DisplayID);
            await NavigationService.GoBackAsync(parameters);
        }

        #region Pop-up

        /// <summary>
        /// Gates HelpCommand. CrewingLoopInfoCommandExecute clears it while the help popup is being
        /// pushed.
        /// </summary>
        public bool CanPopup2
        {
            get => _canPopup2;
            set => SetProperty(ref _canPopup2, value);
        }

        /// <summary>
        /// ObservesCanExecute ties the command's availability to CanPopup2, so repeated taps cannot
        /// stack help popups while one is being pushed.
        /// </summary>
        public DelegateCommand HelpCommand =>
            _helpCommand ?? (_helpCommand = new DelegateCommand(CrewingLoopInfoCommandExecute).ObservesCanExecute(() => CanPopup2));

        #endregion

		/// <summary>
		/// Opens the popup named by the command parameter. Only the filter and sort popups receive
		/// data; any other name is pushed with empty parameters. CanPopup is cleared while the push
		/// is awaited. Because the method is async void, an exception from the push ends it before
		/// the reset runs, and PopUpCommand stays unavailable.
		/// </summary>
		private async void OpenPopupPage(string page)
		{
			CanPopup = false;
			NavigationParameters parameters = new NavigationParameters();
			if (page == "DocumentFilterPopup")
			{
				// The filter popup receives all three filter states. OnNavigatedTo's back branch
				// reads the answer from FromDocumentPopup, ApplyDocumentFilter, the four service
				// flags and ServiceReqEntity.
				parameters.Add("CurrentServiceReqEntity", CurrentServiceReqEntity);
				parameters.Add("PlannedServiceReqEntity", PlannedServiceReqEntity);
				parameters.Add("ServiceReqEntity", ServiceReqEntity);
			}
			else if (page == "DocumentSortingPopup")
			{
				// The sort popup receives the current SortNumber. When ApplyDocumentSorting is
				// set, the back branch reads the new value under the same key.
				parameters.Add("SortNumber", SortNumber);
			}

			await NavigationService.PushPopupPageAsync(page, parameters, true);
			// Runs only after the push's await completes, which makes PopUpCommand available
			// again.
			CanPopup = true;
		}
		
		/// <summary>
		/// Handles a tapped item. A MISSING item gets an alert with no network call. Otherwise the
		/// PDF source is resolved and checked. An InternalServerError message or a false
		/// availability gives the same alert. StatusCode 100 shows MESSAGE_ERROR_011 and leaves the
		/// page, and 401 logs out. An available document opens PdfPage with the identity values and
		/// a title chosen from the type. A null item skips all of this.
		/// </summary>
		public async void SelectedDocumentCommandExecute(SeafarerDocumentStatusEntity obj)
		{
			try
			{

				// The MESSAGE_INFO_001 text serves as the dismiss-button label for the 100 and 401
				// alerts below.
				string alertMessage = MessageHelperService.GetMessage("MESSAGE_INFO_001");
				string btnYesLabel = MessageHelperService.GetMessage("MESSAGE_INFO_002");


				IsBusy = true;

				// The label must be exactly MISSING. OrganizeCompliedValidItems rewrites only
				// Valid items, so a missing item keeps the label it had before grouping.
				if (obj != null 
				    && obj.DocumentItemStatus == "MISSING")
				{
					IsBusy = false;
					await PageDialogService.DisplayAlertAsync(obj.DocumentName, "No Document Available.", "Ok");
					return;
				}
				else if (obj != null)
				{
					// GetDocumentPDF is not awaited. It yields a file source, which is then passed
					// to the awaited availability check.
					var fileSource = _documentManager.GetDocumentPDF(UserNameLocal, obj.SeafarerDocumentId.ToString(), false);
					SeafarerDocumentAvailabilityEntity documentAvailability =
				       	await _documentManager.CheckDocumentAvailability(fileSource);
					// The message text is tested before StatusCode, so an InternalServerError
					// result gets the plain no-document alert even if its status would match one
					// of the branches below.
					if (documentAvailability.Message == "InternalServerError")
					{
						IsBusy = false;
						await PageDialogService.DisplayAlertAsync(obj.DocumentName, "No Document Available.", "Ok");
						return;
					}
					else
					{
						if (documentAvailability.StatusCode == 100)
						{
							// StatusCode 100 from the availability check leaves the whole list
							// page, not only the alert.
							IsBusy = false;
							await PageDialogService.DisplayAlertAsync(string.Empty,
								   MessageHelperService.GetMessage("MESSAGE_ERROR_011"), alertMessage);


							ExecuteBackCommand();
							return;
						}
						else if (documentAvailability.StatusCode == 401)
						{
							// A 401 from the availability check shows MESSAGE_ERROR_014, then
							// awaits the logout before SetNotAuthorized runs.
							IsBusy = false;

							await PageDialogService.DisplayAlertAsync(string.Empty,
								   MessageHelperService.GetMessage("MESSAGE_ERROR_014"), alertMessage);

							await ExecuteLogOut();
							SetNotAuthorized();
							return;
						}
						else if (documentAvailability.SeafarerDocumentAvailability)
						{
							// The PDF page receives the item id as a string plus the user id,
							// names and, after the title, the profile image and display id;
							// CountryCode is not passed.
							NavigationParameters parameters = new NavigationParameters();
							parameters.Add("SeafarerDocumentId", obj.SeafarerDocumentId.ToString());
							parameters.Add("SeafarerID", UserID);
							parameters.Add("DisplayedName", DisplayName);
							parameters.Add("UserName", UserNameLocal);
							// Chooses the PDF page title from the type code. The texts match the
							// group headers except for CRS, which sends COURSE. An unlisted type
							// adds no TemplateTitle parameter at all.
							switch (obj.DocumentType)
							{
								case "CER":
									parameters.Add("TemplateTitle", "CERTIFICATE");
									break;
								case "EMP":
									parameters.Add("TemplateTitle", "EMPLOYMENT DOCUMENTS");
									break;
								case "INT":
									parameters.Add("TemplateTitle", "INTERNAL DOCUMENTS");
									break;
								case "MED":
									parameters.Add("TemplateTitle", "MEDICAL");
									break;
								case "PAS":
									parameters.Add("TemplateTitle", "PASSPORT");
									break;
								case "SMB":
									parameters.Add("TemplateTitle", "SEAMAN'S BOOK");
									break;
								case "SPE":
									parameters.Add("TemplateTitle", "SPECIAL COMPETENCY");
									break;
								case "TST":
									parameters.Add("TemplateTitle", "TEST");
									break;
								case "VIS":
									parameters.Add("TemplateTitle", "VISA");
									break;
								case "CBT":
									parameters.Add("TemplateTitle", "CBT");
									break;
								case "CRS":
									parameters.Add("TemplateTitle", "COURSE");
									break;
								case "OCS":
									parameters.Add("TemplateTitle", "OFFSHORE COURSES");
									break;
							}

							parameters.Add("ProfilePicture", ProfileImage);
							parameters.Add("DisplayID", DisplayID);
							// IsBusy is still true when this navigation starts; the finally block
							// clears it once the await returns.
							await NavigationService.NavigateAsync("PdfPage", parameters);
						}
						else
						{
							// An availability of false without an error status gives the same
							// alert as a MISSING item.
							IsBusy = false;
							await PageDialogService.DisplayAlertAsync(obj.DocumentName, "No Document Available.", "Ok");
						}
					}
				}

				alertMessage = null;
			}
			finally
			{
				// Clears the busy flag on every exit, including the early returns after alerts and
				// any exception. The finally does not catch the exception, which still leaves this
				// async void method.
				IsBusy = false;
			}

			// Runs only when the method falls through: after navigating, after the final "No
			// Document Available" alert, or when there is no item. The early returns and any
			// exception skip it, so the selection stays set on those paths.
			SelectedDocumentStatus = null;
		}

        #region Methods

        /// <summary>
        /// Entry point for both first visits and returns. After copying the identity values, it
        /// reads Prism's navigation mode. New runs the first load and seeds the three filter
        /// states; Back applies a filter or sort popup result. A DocumentFilter parameter can then
        /// impose a preset filter, and a final StatusCode dispatch groups the list or reports the
        /// error. Any exception in the try ends in MESSAGE_ERROR_010 and back navigation.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Each value is copied only when its key is present, so a return that omits it keeps
            // the earlier one. These reads sit outside the try below.
            if (parameters.ContainsKey("UserName"))
                UserNameLocal = (string)parameters["UserName"];

            if (parameters.ContainsKey("SeafarerID"))
                UserID = (string)parameters["SeafarerID"];

            if (parameters.ContainsKey("DisplayedName"))
                DisplayName = (string)parameters["DisplayedName"];

            if (parameters.ContainsKey("ProfilePicture"))
                ProfileImage = (string)parameters["ProfilePicture"];

            if (parameters.ContainsKey("CountryCode"))
                CountryCode = (string)parameters["CountryCode"];

            if (parameters.ContainsKey("DisplayID"))
                DisplayID = (string)parameters["DisplayID"];

            // Only its Count, twelve, is used: it becomes ServiceReqEntity.includedTypesCount when
            // every type is enabled.
            var typeCodes = new List<string>
            {
                "CER",
                "EMP",
                "INT",
                "MED",
                "PAS",
                "SMB",
                "SPE",
                "TST",
                "VIS",
                "CRS",
                "OCS",
                "CBT"
            };

            // Fetched once and used as the dismiss label for most alerts in this method.
            var okButtonText = MessageHelperService.GetMessage("MESSAGE_INFO_001");

            try
            {
                // Both flags are reset before the mode is read. The cast of __NavigationMode that
                // follows is inside the try, so a missing or unexpected value lands in the catch.
                NoRecordVisible = false;
                StackIsVisible = false;

                //Verify if there was any Change on navigation mode
                Prism.Navigation.NavigationMode navigationMode =
                                       (Prism.Navigation.NavigationMode)parameters["__NavigationMode"];
                //

                if (navigationMode == Prism.Navigation.NavigationMode.New)
                {
                    // The first fetch passes no service id and a null flag, and its result decides
                    // which further fetches run.
                    IsBusy = true;

                    //Get Seafarer Document
                    var document =
                        await _documentManager.GetDocuments(UserNameLocal, null, null);
                    //

                    //if no connectivity
                    if (!_networkConnectivity.CheckConnection())
                    {
                        // Connectivity is checked only after the first fetch has been awaited.
                        // When offline, the page shows MESSAGE_ERROR_010 and goes back without
                        // reading the result.
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty,
                            MessageHelperService.GetMessage("MESSAGE_ERROR_010"),
                            MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                        await NavigationService.GoBackAsync();
                        return;
                    }

                    //Valid Seaferer Profile not found
                    if (document.StatusCode == 100)
                    {
                        // A first fetch with StatusCode 100 shows MESSAGE_ERROR_011 and leaves.
                        // ExecuteBackCommand is not awaited, so return runs at once.
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                        ExecuteBackCommand();
                        return;
                    }
                    //not authorized, invalid token, stop application and go back to login
                    if (document.StatusCode == 401)
                    {
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty,
                         MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                        await this.ExecuteLogOut();

                        SetNotAuthorized();
                        return;
                    }

                    //Correcto
                    if (document.StatusCode == 0)
                    {
                        //Planned service
                        PlannedServiceReqEntity = new PlannedServiceReqEntity();

                        //The second panel for actual service include 
                        //"Validation-1-Compliance requirements due to duty on port or country" 
                        CurrentServiceReqEntity = new CurrentServiceReqEntity();

                        //The first show the whole document requirements, can be previos from or "Validation-0-Baseline"
                        ServiceReqEntity = new ServiceReqEntity();
                        //

                        //Both panels at top are not selected by default
                        CurrentServiceReqEntity.ServiceEnabled = false;
                        PlannedServiceReqEntity.ServiceEnabled = false;

                        // Any non-null IsFromNotification value replaces the first result with a
                        // fetch using flag true and clears both service ids. Neither service
                        // branch then runs, and the no-service branch below fetches again with the
                        // same arguments.
                        if (parameters["IsFromNotification"] != null)
                        {
                            //Get Seafarer Document without any service
                            document = await _documentManager
                                .GetDocuments(UserNameLocal, null, true);
                            //

                            document.CurrentServiceId = null;
                            document.PlannedServiceId = null;
                        }

                        //CurrentServiceId for requested docutment
                        if (document.CurrentServiceId.HasValue)
                        {
                            //Get Seafarer Document filtered for current service contract
                            document = await _documentManager
                                .GetDocuments(UserNameLocal, document.CurrentServiceId, false);

                            //Check "Document Request Status" on result
                            //Valid Seaferer Profile not found
                            if (document.StatusCode == 100)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                ExecuteBackCommand();
                                return;
                            }
                            //Without contract found
                            else if (document.StatusCode == 101)
                            {
                                // StatusCode 101 from the current-service fetch shows
                                // MESSAGE_ERROR_010 and leaves. On the first fetch, 101 went to
                                // the generic else branch instead.
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), okButtonText);

                                ExecuteBackCommand();
                                return;
                            }
                            //not authorized, invalid token, stop application and go back to login
                            else if (document.StatusCode == 401)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty,
                                 MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                await this.ExecuteLogOut();

                                SetNotAuthorized();
                                return;
                            }
                            else
                            {
                                // Reached when the current-service fetch returns any status other
                                // than 100, 101 or 401. The current panel is switched on and
                                // selected, which lets OrganizeCompliedValidItems label Valid
                                // items COMPLIED.
                                CurrentServiceReqEntity.ServiceEnabled = true;
                                CurrentServiceReqEntity.ServiceSelected = true;

                                CurrentServiceReqEntity.CurrentServiceVessel = document.CurrentServiceVessel;

                                // A type checkbox is enabled only for types with at least one
                                // Valid or soon-to-expire item. Example: MED valid, MED expired,
                                // PAS soon-to-expire and VIS missing enable MED and PAS and give
                                // an includedTypesCount of 2.
                                var certificatedSeafarerStatusCodes = document.SeafarerDocumentStatuses
                                    .Where(x => x.DocumentStatus == (int)SeafarerDocumentStatus.Valid
                                        || x.DocumentStatus == (int)SeafarerDocumentStatus.SoonToExpire)
                                    .Select(x => x.TypeCode)
                                    .Distinct().ToList();

                                foreach (var item in certificatedSeafarerStatusCodes)
                                {
                                    switch (item)
                                    {
                                        case "CER":
                                            CurrentServiceReqEntity.TypeCertificateEnabled = true;
                                            break;
                                        case "EMP":
                                            CurrentServiceReqEntity.TypeEmploymentDocumentsEnabled = true;
                                            break;
                                        case "INT":
                                            CurrentServiceReqEntity.TypeInternalDocumentsEnabled = true;
                                            break;
                                        case "MED":
                                            CurrentServiceReqEntity.TypeMedicalEnabled = true;
                                            break;
                                        case "PAS":
                                            CurrentServiceReqEntity.TypePassportEnabled = true;
                                            break;
                                        case "SMB":
                                            CurrentServiceReqEntity.TypeSeamansBookEnabled = true;
                                            break;
                                        case "SPE":
                                            CurrentServiceReqEntity.TypeSpecialCompetencyEnabled = true;
                                            break;
                                        case "TST":
                                            CurrentServiceReqEntity.TypeTestEnabled = true;
                                            break;
                                        case "VIS":
                                            CurrentServiceReqEntity.TypeVisaEnabled = true;
                                            break;
                                        case "OCS":
                                            CurrentServiceReqEntity.TypeOffshoreCourseEnabled = true;
                                            break;
                                        case "CRS":
                                            CurrentServiceReqEntity.TypeCourseEnabled = true;
                                            break;
                                        case "CBT":
                                            CurrentServiceReqEntity.TypeCBTEnabled = true;
                                            break;
                                    }
                                }

                                // Counts distinct TypeCodes, so a code outside the twelve cases is
                                // counted even though it enables no checkbox.
                                CurrentServiceReqEntity.includedTypesCount = certificatedSeafarerStatusCodes.Count;
                                // The current panel offers Complied, soon-to-expire, expired and
                                // missing, but not Valid.
                                CurrentServiceReqEntity.StatusCompliedEnabled = true;
                                CurrentServiceReqEntity.StatusSoonToExpireEnabled = true;
                                CurrentServiceReqEntity.StatusExpiredEnabled = true;
                                CurrentServiceReqEntity.StatusMissingEnabled = true;
                                CurrentServiceReqEntity.StatusValidEnabled = false;
                                CurrentServiceReqEntity.SeaServicesTitleIsVisible = true;
                            }
                        }

                        //PlannedServiceId for requested docutment
                        if (document.PlannedServiceId.HasValue)
                        {
                            // The planned panel is enabled whenever the result names a planned
                            // service. It is selected, and fetched for, only when the current
                            // service is not enabled. Otherwise the planned panel's vessel and
                            // type flags below come from the current-service result still held in
                            // document.
                            PlannedServiceReqEntity.ServiceEnabled = true;

                            if (CurrentServiceReqEntity.ServiceEnabled == false)
                            {
                                // Selecting planned here makes later filter and sort results fetch
                                // with PlannedServiceId.
                                PlannedServiceReqEntity.ServiceSelected = true;

                                //Get Seafarer Document filtered for planned service contract
                                document = await _documentManager
                                    .GetDocuments(UserNameLocal, document.PlannedServiceId, false);

                                //Check "Document Request Status" on result
                                //Valid Seaferer Profile not found
                                if (document.StatusCode == 100)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                    ExecuteBackCommand();
                                    return;
                                }
                                //Without contract found
                                else if (document.StatusCode == 101)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), okButtonText);

                                    ExecuteBackCommand();
                                    return;
                                }
                                //not authorized, invalid token, stop application and go back to login
                                else if (document.StatusCode == 401)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty,
                                     MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                    await this.ExecuteLogOut();

                                    SetNotAuthorized();
                                    return;
                                }
                            }

                            PlannedServiceReqEntity.PlannedServiceVessel = document.PlannedServiceVessel;

                            // Same rule as for the current panel: only types with a Valid or
                            // soon-to-expire item are enabled.
                            var certificatedSeafarerStatusCodes = document.SeafarerDocumentStatuses
                                .Where(x => x.DocumentStatus == (int)SeafarerDocumentStatus.Valid
                                    || x.DocumentStatus == (int)SeafarerDocumentStatus.SoonToExpire)
                                .Select(x => x.TypeCode)
                                .Distinct().ToList();

                            foreach (var item in certificatedSeafarerStatusCodes)
                            {
                                switch (item)
                                {
                                    case "CER":
                                        PlannedServiceReqEntity.TypeCertificateEnabled = true;
                                        break;
                                    case "EMP":
                                        PlannedServiceReqEntity.TypeEmploymentDocumentsEnabled = true;
                                        break;
                                    case "INT":
                                        PlannedServiceReqEntity.TypeInternalDocumentsEnabled = true;
                                        break;
                                    case "MED":
                                        PlannedServiceReqEntity.TypeMedicalEnabled = true;
                                        break;
                                    case "PAS":
                                        PlannedServiceReqEntity.TypePassportEnabled = true;
                                        break;
                                    case "SMB":
                                        PlannedServiceReqEntity.TypeSeamansBookEnabled = true;
                                        break;
                                    case "SPE":
                                        PlannedServiceReqEntity.TypeSpecialCompetencyEnabled = true;
                                        break;
                                    case "TST":
                                        PlannedServiceReqEntity.TypeTestEnabled = true;
                                        break;
                                    case "VIS":
                                        PlannedServiceReqEntity.TypeVisaEnabled = true;
                                        break;
                                    case "OCS":
                                        PlannedServiceReqEntity.TypeOffshoreCourseEnabled = true;
                                        break;
                                    case "CRS":
                                        PlannedServiceReqEntity.TypeCourseEnabled = true;
                                        break;
                                    case "CBT":
                                        PlannedServiceReqEntity.TypeCBTEnabled = true;
                                        break;
                                }
                            }

                            // Counted the same way as for the current panel, from the distinct
                            // TypeCodes of Valid or soon-to-expire items.
                            PlannedServiceReqEntity.includedTypesCount = certificatedSeafarerStatusCodes.Count;

                            foreach (int item in document.SeafarerDocumentStatuses
                                .Select(x => x.DocumentStatus)
                                .Distinct().ToList())
                            {
                                switch (item)
                                {
                                    case 0:
                                        PlannedServiceReqEntity.StatusValidEnabled = true;
                                        break;
                                    case 1:
                                        PlannedServiceReqEntity.StatusSoonToExpireEnabled = true;
                                        break;
                                    case 2:
                                        PlannedServiceReqEntity.StatusExpiredEnabled = true;
                                        break;
                                    case 3:
                                        PlannedServiceReqEntity.StatusMissingEnabled = true;
                                        break;
                                }
                            }

                            // These final assignments give the planned panel the same status
                            // options as the current panel: Complied, soon-to-expire, expired and
                            // missing on, Valid off.
                            PlannedServiceReqEntity.StatusCompliedEnabled = true;
                            PlannedServiceReqEntity.StatusSoonToExpireEnabled = true;
                            PlannedServiceReqEntity.StatusExpiredEnabled = true;
                            PlannedServiceReqEntity.StatusMissingEnabled = true;
                            PlannedServiceReqEntity.StatusValidEnabled = false;
                            PlannedServiceReqEntity.SeaServicesTitleIsVisible = true;
                        }
                        //

                        if (document.CurrentServiceId.HasValue || document.PlannedServiceId.HasValue)
                        {
                            // With any service id, the general panel enables all twelve types and
                            // the Valid, soon-to-expire and expired statuses. Missing and Complied
                            // stay off, and the sea-services title is shown. The ids tested are
                            // those of the latest result held in document.
                            ServiceReqEntity.TypeCertificateEnabled = true;
                            ServiceReqEntity.TypeEmploymentDocumentsEnabled = true;
                            ServiceReqEntity.TypeInternalDocumentsEnabled = true;
                            ServiceReqEntity.TypeMedicalEnabled = true;
                            ServiceReqEntity.TypePassportEnabled = true;
                            ServiceReqEntity.TypeSeamansBookEnabled = true;
                            ServiceReqEntity.TypeSpecialCompetencyEnabled = true;
                            ServiceReqEntity.TypeTestEnabled = true;
                            ServiceReqEntity.TypeVisaEnabled = true;
                            ServiceReqEntity.TypeCourseEnabled = true;
                            ServiceReqEntity.TypeOffshoreCourseEnabled = true;
                            ServiceReqEntity.TypeCBTEnabled = true;

                            ServiceReqEntity.includedTypesCount = typeCodes.Count;

                            ServiceReqEntity.SeaServicesTitleIsVisible = true;
                            ServiceReqEntity.StatusSoonToExpireEnabled = true;
                            ServiceReqEntity.StatusExpiredEnabled = true;
                            ServiceReqEntity.StatusMissingEnabled = false;
                            ServiceReqEntity.StatusValidEnabled = true;
                            ServiceReqEntity.StatusCompliedEnabled = false;
                        }

                        //if no service present at this point, is a normal user                        
                        if (!document.CurrentServiceId.HasValue && !document.PlannedServiceId.HasValue)
                        {
                            //Get Document filter for SOLTAZO Office
                            document = await _documentManager.GetDocuments(UserNameLocal, null, true);
                            //

                            //Check "Document Request Status" on result
                            if (document.StatusCode == 100)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                ExecuteBackCommand();
                                return;
                            }
                            //not authorized, invalid token, stop application and go back to login
                            else if (document.StatusCode == 401)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty,
                                 MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                await this.ExecuteLogOut();

                                SetNotAuthorized();
                                return;
                            }

                            // Normal-user path, reached when neither id is present after any
                            // earlier fetches. The list was fetched again with flag true. The
                            // general panel gets the same options as in the service case, but with
                            // the sea-services title hidden.
                            ServiceReqEntity.TypeCertificateEnabled = true;
                            ServiceReqEntity.TypeEmploymentDocumentsEnabled = true;
                            ServiceReqEntity.TypeInternalDocumentsEnabled = true;
                            ServiceReqEntity.TypeMedicalEnabled = true;
                            ServiceReqEntity.TypePassportEnabled = true;
                            ServiceReqEntity.TypeSeamansBookEnabled = true;
                            ServiceReqEntity.TypeSpecialCompetencyEnabled = true;
                            ServiceReqEntity.TypeTestEnabled = true;
                            ServiceReqEntity.TypeVisaEnabled = true;
                            ServiceReqEntity.TypeCourseEnabled = true;
                            ServiceReqEntity.TypeOffshoreCourseEnabled = true;
                            ServiceReqEntity.TypeCBTEnabled = true;

                            ServiceReqEntity.includedTypesCount = typeCodes.Count;

                            ServiceReqEntity.SeaServicesTitleIsVisible = false;
                            ServiceReqEntity.StatusSoonToExpireEnabled = true;
                            ServiceReqEntity.StatusExpiredEnabled = true;
                            ServiceReqEntity.StatusMissingEnabled = false;
                            ServiceReqEntity.StatusValidEnabled = true;
                            ServiceReqEntity.StatusCompliedEnabled = false;
                            //
                        }
                        //


                        //Assing Document Itens to VM
                        Document = document;
                    }
                    else
                    {
                        // Reached when the first fetch has a StatusCode other than 0, 100 or 401,
                        // for example 102. The page shows MESSAGE_ERROR_010 and leaves, so the
                        // final dispatch below never sees that result.
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), okButtonText);

                        ExecuteBackCommand();
                        return;
                    }
                }

                //Se viene de o Document Popup
                else if (navigationMode == Prism.Navigation.NavigationMode.Back)
                {
                    // Back branch. The three flags default to false when their keys are absent,
                    // and Convert.ToBoolean also accepts the string "True". With neither filter
                    // nor sort requested, as on a return carrying no popup flags, nothing is
                    // fetched and the final dispatch regroups the existing Document.
                    bool fromDocumentPopup = false;
                    bool applyDocumentFilter = false;
                    bool applyDocumentSorting = false;

                    ServiceReqEntity serviceReqEntity = null;

                    if (parameters.ContainsKey("FromDocumentPopup"))
                        fromDocumentPopup = Convert.ToBoolean(parameters["FromDocumentPopup"]);

                    if (parameters.ContainsKey("ApplyDocumentFilter"))
                        applyDocumentFilter = Convert.ToBoolean(parameters["ApplyDocumentFilter"]);

                    if (parameters.ContainsKey("ApplyDocumentSorting"))
                        applyDocumentSorting = Convert.ToBoolean(parameters["ApplyDocumentSorting"]);

                    if (fromDocumentPopup && applyDocumentFilter)
                    {
                        IsBusy = true;

                        bool serviceCurrentSelected = false;
                        bool servicePlannedSelected = false;
                        bool serviceCurrentEnabled = false;
                        bool servicePlannedEnabled = false;

                        // The four service flags come from the filter popup's answer. A missing
                        // flag reads as false, which routes the new fetch to the general one.
                        if (parameters.ContainsKey("ServiceCurrentSelected"))
                            serviceCurrentSelected = Convert.ToBoolean(parameters["ServiceCurrentSelected"]);

                        if (parameters.ContainsKey("ServicePlannedSelected"))
                            servicePlannedSelected = Convert.ToBoolean(parameters["ServicePlannedSelected"]);

                        if (parameters.ContainsKey("ServiceCurrentEnabled"))
                            serviceCurrentEnabled = Convert.ToBoolean(parameters["ServiceCurrentEnabled"]);

                        if (parameters.ContainsKey("ServicePlannedEnabled"))
                            servicePlannedEnabled = Convert.ToBoolean(parameters["ServicePlannedEnabled"]);

                        //Validar val "DocumentFilter"
                        if (parameters.ContainsKey("ServiceReqEntity"))
                        {
                            // The popup's ServiceReqEntity goes into the selected panel through
                            // the mapper, or replaces the general state when no service was
                            // chosen. Without this key, serviceReqEntity stays null when
                            // FilterData is called below, and the resulting exception is handled
                            // by the catch.
                            serviceReqEntity = (ServiceReqEntity)parameters["ServiceReqEntity"];

                            if (serviceCurrentSelected)
                                CurrentServiceReqEntity = _serviceMapper.Map<CurrentServiceReqEntity>(serviceReqEntity);
                            else if (servicePlannedSelected)
                                PlannedServiceReqEntity = _serviceMapper.Map<PlannedServiceReqEntity>(serviceReqEntity);
                            else
                                this.ServiceReqEntity = serviceReqEntity;

                            // Written after the mapping, so the popup's service flags are the
                            // final values on both panels.
                            CurrentServiceReqEntity.ServiceSelected = serviceCurrentSelected;
                            PlannedServiceReqEntity.ServiceSelected = servicePlannedSelected;
                            CurrentServiceReqEntity.ServiceEnabled = serviceCurrentEnabled;
                            PlannedServiceReqEntity.ServiceEnabled = servicePlannedEnabled;
                        }


                        //Current service was selected by user
                        if (serviceCurrentSelected)
                        {
                            //Get Seafarer Document filtered for service contract
                            var taskDocument1 = _documentManager.GetDocuments(UserNameLocal, Document.CurrentServiceId, false);
                            // Awaiting WhenAll on a single task waits for that task, so reading
                            // Result afterwards does not block.
                            await Task.WhenAll(taskDocument1);
                            Document = taskDocument1.Result;

                            //Check "Document Request Status" on result
                            if (Document.StatusCode == 100)
                            {
                                // A 100 here also calls SetNotAuthorized after starting back
                                // navigation.
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                ExecuteBackCommand();
                                SetNotAuthorized();
                                return;
                            }
                            //not authorized, invalid token, stop application and go back to login
                            else if (Document.StatusCode == 401)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty,
                                 MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                await this.ExecuteLogOut();

                                return;
                            }
                            else
                            {
                                // Only the vessel is refreshed from the new result; the type and
                                // status options keep the values the popup returned.
                                CurrentServiceReqEntity.CurrentServiceVessel = Document.CurrentServiceVessel;
                            }
                        }
                        //Planned service was selected by user
                        else if (servicePlannedSelected)
                        {
                            //Get Seafarer Document filtered for service contract
                            var taskDocument2 = _documentManager.GetDocuments(UserNameLocal, Document.PlannedServiceId, false);
                            await Task.WhenAll(taskDocument2);
                            Document = taskDocument2.Result;

                            //Check "Document Request Status" on result
                            if (Document.StatusCode == 100)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                ExecuteBackCommand();
                                return;
                            }
                            //not authorized, invalid token, stop application and go back to login
                            else if (Document.StatusCode == 401)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty,
                                 MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                await this.ExecuteLogOut();

                                SetNotAuthorized();
                                return;
                            }
                            else
                            {
                                PlannedServiceReqEntity.PlannedServiceVessel = Document.PlannedServiceVessel;
                            }
                        }
                        else
                        {
                            //Get Seafarer Document
                            var taskDocument3 =
                                _documentManager.GetDocuments(UserNameLocal, null, true);
                            // No service chosen: the fetch passes no id and flag true, the same
                            // call the first visit makes for a normal user.
                            await Task.WhenAll(taskDocument3);
                            Document = taskDocument3.Result;
                            //

                            //Check "Document Request Status" on result
                            if (Document.StatusCode == 100)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                ExecuteBackCommand();
                                return;
                            }
                            //not authorized, invalid token, stop application and go back to login
                            else if (Document.StatusCode == 401)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty,
                                 MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                await this.ExecuteLogOut();

                                SetNotAuthorized();
                                return;
                            }
                        }

                        //Check "Document Request Status" on result
                        if (Document.StatusCode == 0)
                        {

                        }
                        else if (Document.StatusCode == 100)
                        {
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                            ExecuteBackCommand();
                            return;
                        }
                        else if (Document.StatusCode == 101)
                        {
                            // The earlier checks already returned on 100 and 401; this repeated
                            // check adds 101, which ends with MESSAGE_ERROR_010 and back
                            // navigation. 0 and any unlisted code go on to FilterData.
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), okButtonText);

                            ExecuteBackCommand();
                            return;
                        }
                        //not authorized, invalid token, stop application and go back to login
                        else if (Document.StatusCode == 401)
                        {
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync(string.Empty,
                             MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                            await this.ExecuteLogOut();

                            SetNotAuthorized();
                            return;
                        }


                        // Filters the list just fetched, so each popup result starts from a full
                        // list rather than narrowing the previous filter.
                        FilterData(serviceReqEntity);
                    }
                    else if (fromDocumentPopup && applyDocumentSorting)
                    {
                        IsBusy = true;

                        if (parameters.ContainsKey("SortNumber"))
                        {
                            // The new SortNumber takes effect when OrganizeGroup calls SortData at
                            // the end. Before that, the list is fetched again and the active
                            // panel's filter is reapplied, so a sort keeps the filter chosen
                            // earlier.
                            SortNumber = Convert.ToInt32(parameters["SortNumber"]);

                            if (CurrentServiceReqEntity.ServiceSelected)
                            {
                                // The current panel's flags are mapped into a ServiceReqEntity
                                // because FilterData accepts only that type.
                                serviceReqEntity = _serviceMapper.Map<ServiceReqEntity>(CurrentServiceReqEntity);

                                //Get Seafarer Document filtered for service contract
                                var taskDocument4 = _documentManager.GetDocuments(UserNameLocal, Document.CurrentServiceId, false);
                                await Task.WhenAll(taskDocument4);
                                Document = taskDocument4.Result;

                                //Check "Document Request Status" on result
                                if (Document.StatusCode == 100)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                    ExecuteBackCommand();
                                    return;
                                }
                                //not authorized, invalid token, stop application and go back to login
                                else if (Document.StatusCode == 401)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty,
                                     MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                    await this.ExecuteLogOut();

                                    SetNotAuthorized();
                                    return;
                                }
                            }
                            else if (PlannedServiceReqEntity.ServiceSelected)
                            {
                                serviceReqEntity = _serviceMapper.Map<ServiceReqEntity>(PlannedServiceReqEntity);

                                //Get Seafarer Document filtered for service contract
                                var taskDocument5 = _documentManager.GetDocuments(UserNameLocal, Document.PlannedServiceId, false);
                                await Task.WhenAll(taskDocument5);
                                Document = taskDocument5.Result;

                                //Check "Document Request Status" on result
                                if (Document.StatusCode == 100)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                    ExecuteBackCommand();
                                    return;
                                }
                                //not authorized, invalid token, stop application and go back to login
                                else if (Document.StatusCode == 401)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty,
                                     MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                    await this.ExecuteLogOut();

                                    SetNotAuthorized();
                                    return;
                                }
                            }
                            else
                            {
                                // Even the general state goes through the mapper before filtering,
                                // so all three branches hand FilterData a mapper result.
                                serviceReqEntity = _serviceMapper.Map<ServiceReqEntity>(ServiceReqEntity);

                                //Get Seafarer Document
                                var taskDocument6 =
                                    _documentManager.GetDocuments(UserNameLocal, null, true);
                                await Task.WhenAll(taskDocument6);
                                Document = taskDocument6.Result;
                                //

                                //Check "Document Request Status" on result
                                if (Document.StatusCode == 100)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                    ExecuteBackCommand();
                                    return;
                                }
                                //not authorized, invalid token, stop application and go back to login
                                else if (Document.StatusCode == 401)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty,
                                     MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                    await this.ExecuteLogOut();

                                    SetNotAuthorized();
                                    return;
                                }
                            }

                            //Check "Document Request Status" on result
                            if (Document.StatusCode == 0)
                            {

                            }
                            else if (Document.StatusCode == 100)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                ExecuteBackCommand();
                                return;
                            }
                            else if (Document.StatusCode == 101)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), okButtonText);

                                ExecuteBackCommand();
                                return;
                            }
                            //not authorized, invalid token, stop application and go back to login
                            else if (Document.StatusCode == 401)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty,
                                 MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                await this.ExecuteLogOut();

                                SetNotAuthorized();
                                return;
                            }

                            // Reapplies the kept filter to the freshly fetched list before
                            // grouping.
                            if (serviceReqEntity != null)
                                FilterData(serviceReqEntity);
                        }
                    }

                    else
                    {
                        // No popup action: only the stack is hidden here. The final dispatch below
                        // shows it again if Document still has StatusCode 0.
                        StackIsVisible = false;
                    }
                }

                // Preset filters requested by the caller, applied after whichever mode branch ran
                // and before grouping. Each preset edits ServiceReqEntity and calls FilterData, so
                // it adds to any filter applied above. At most one value can match.
                if (parameters.ContainsKey("DocumentFilter"))
                {
                    //Validate documents, if any
                    if (parameters["DocumentFilter"].ToString() == "CBT")
                    {
                        // The course-type presets (CBT, CRS, OCS) select and enable one type, so
                        // FilterData's type pass keeps only that TypeCode. The status pass still
                        // depends on the status flags ServiceReqEntity already holds.
                        ServiceReqEntity.SelectionTypeIsVisible = true;
                        ServiceReqEntity.TypeCBTEnabled = true;
                        ServiceReqEntity.TypeCBTSelected = true;
                        this.FilterData(ServiceReqEntity);
                        IsBusy = false;
                    }

                    if (parameters["DocumentFilter"].ToString() == "CRS")
                    {
                        ServiceReqEntity.SelectionTypeIsVisible = true;
                        ServiceReqEntity.TypeCourseEnabled = true;
                        ServiceReqEntity.TypeCourseSelected = true;
                        this.FilterData(ServiceReqEntity);
                        IsBusy = false;
                    }

                    var x = parameters["DocumentFilter"];

                    if (x.ToString() == "OCS")
                    {
                        ServiceReqEntity.SelectionTypeIsVisible = true;
                        ServiceReqEntity.TypeOffshoreCourseEnabled = true;
                        ServiceReqEntity.TypeOffshoreCourseSelected = true;
                        this.FilterData(ServiceReqEntity);
                        IsBusy = false;
                    }

                    if (x.ToString() == "Expired")
                    {
                        // Expired preset: expired is the only status both selected and enabled, so
                        // the status pass keeps DocumentStatus 2 items. The select-all flags and
                        // type-selection visibility are switched off. The type pass still depends
                        // on whatever type pairs are already selected and enabled.
                        ServiceReqEntity.IsSelectAllStatusSelected = false;
                        ServiceReqEntity.IsSelectAllTypeSelected = false;
                        ServiceReqEntity.SelectionTypeIsVisible = false;
                        ServiceReqEntity.SeaServicesTitleIsVisible = true;

                        ServiceReqEntity.StatusMissingEnabled = false;
                        ServiceReqEntity.StatusExpiredEnabled = true;
                        ServiceReqEntity.StatusSoonToExpireEnabled = true;
                        ServiceReqEntity.StatusExpiredSelected = true;
                        ServiceReqEntity.StatusSoonToExpireSelected = false;
                        ServiceReqEntity.StatusValidEnabled = true;
                        ServiceReqEntity.StatusValidSelected = false;
                        ServiceReqEntity.StatusMissingSelected = false;
                        ServiceReqEntity.StatusCompliedSelected = false;
                        ServiceReqEntity.StatusCompliedEnabled = false;

                        this.FilterData(ServiceReqEntity);
                        IsBusy = false;
                    }

                    // Soon-to-expire preset: the same settings as Expired with the selection
                    // swapped, so the status pass keeps DocumentStatus 1 items.
                    if (x.ToString() == "SoonToExpire")
                    {
                        ServiceReqEntity.IsSelectAllStatusSelected = false;
                        ServiceReqEntity.IsSelectAllTypeSelected = false;
                        ServiceReqEntity.SelectionTypeIsVisible = false;
                        ServiceReqEntity.SeaServicesTitleIsVisible = true;

                        ServiceReqEntity.StatusMissingEnabled = false;
                        ServiceReqEntity.StatusExpiredEnabled = true;
                        ServiceReqEntity.StatusSoonToExpireEnabled = true;
                        ServiceReqEntity.StatusExpiredSelected = false;
                        ServiceReqEntity.StatusSoonToExpireSelected = true;
                        ServiceReqEntity.StatusValidEnabled = true;
                        ServiceReqEntity.StatusValidSelected = false;
                        ServiceReqEntity.StatusMissingSelected = false;
                        ServiceReqEntity.StatusCompliedSelected = false;
                        ServiceReqEntity.StatusCompliedEnabled = false;

                        this.FilterData(ServiceReqEntity);
                        IsBusy = false;
                    }
                }

                // Final dispatch on whatever Document now holds, for both modes. StatusCode 0
                // prepares each item, groups the list and shows it. 102 only shows the empty label
                // and keeps the previous groups. 100, 401 and 1 report and leave. Any other code
                // changes nothing, and IsBusy keeps its current value.
                if (Document != null)
                {
                    if (Document.StatusCode == 0)
                    {
                        foreach (var item in Document.SeafarerDocumentStatuses)
                        {
                            // SetMetaData runs on every item before OrganizeGroup. For Valid
                            // items, the label and colour that remain are the ones
                            // OrganizeCompliedValidItems writes afterwards.
                            item.SetMetaData();
                        }

                        this.OrganizeGroup();
                        IsBusy = false;
                        StackIsVisible = true;
                    }
                    else if (Document.StatusCode == 102)
                    {
                        IsBusy = false;
                        NoRecordVisible = true;
                    }
                    //Valid Seaferer Profile not found
                    else if (Document.StatusCode == 100)
                    {
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);

                        ExecuteBackCommand();
                        return;
                    }
                    //not authorized, invalid token, stop application and go back to login
                    else if (Document.StatusCode == 401)
                    {
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty,
                         MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                        await this.ExecuteLogOut();

                        SetNotAuthorized();
                        return;
                    }
                    else if (Document.StatusCode == 1)
                    {
                        // StatusCode 1 shows the generic MESSAGE_ERROR_010 and leaves.
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), okButtonText);

                        ExecuteBackCommand();
                        return;
                    }
                }

            }
            catch (Exception)
            {
                // Any exception in the try, such as a failed cast of the navigation mode or a null
                // filter state, shows MESSAGE_ERROR_010 and navigates back.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), okButtonText);
                ExecuteBackCommand();
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Appends the next page of Document's items to DocumentStatuses. If fewer than a page
        /// remain, it takes all the remaining items; otherwise it takes ten. Example: 35 total with
        /// 10 shown takes items 10 to 19; 23 total with 20 shown takes the last 3. Exceptions are
        /// swallowed, and the flags are cleared in finally.
        /// </summary>
        public async Task LoadMoreDataAsync()
        {
            IsLoadingIncrementally = true;
            IsBusy = true;
            try
            {
                var newDocs = new List<SeafarerDocumentStatusEntity>();
                // itemCount is the number of items already shown and also the start index of the
                // next slice.
                var itemCount = DocumentStatuses.Count();
                TotalRecords = Document.SeafarerDocumentStatuses.Count();
                // Strictly less than: with exactly itemCount + PageSize items, the else branch
                // takes a full page of ten.
                if (TotalRecords < itemCount + PageSize)
                {
                    newDocs = Document.SeafarerDocumentStatuses.GetRange(itemCount, TotalRecords - itemCount);
                }
                else
                {
                    newDocs = Document.SeafarerDocumentStatuses.GetRange(itemCount, 10);
                }
                
                DocumentStatuses.AddRangeListCollection(newDocs);

                // More items remain only while Document is larger than what is shown.
                // NoRecordVisible changes only when nothing is shown yet: false if more may come,
                // true if the source is empty too.
                if (TotalRecords > DocumentStatuses.Count())
                {
                    HasMoreItems = true;
                    if (DocumentStatuses.Count() == 0)
                    {
                        NoRecordVisible = false;
                    }
                }
                else
                {
                    if (DocumentStatuses.Count() == 0)
                    {
                        NoRecordVisible = true;
                    }
                    HasMoreItems = false;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Both flags are cleared even when the range read fails, so a later call can start
                // over.
                IsLoadingIncrementally = false;
                IsBusy = false;

            }
        }        
        #endregion

        #region Commands

        /// <summary>
        /// Pushes DocumentHelpView with a DocumentsHelp marker parameter. CanPopup2 is false while
        /// the push is awaited, so HelpCommand cannot fire again meanwhile.
        /// </summary>
        private async void CrewingLoopInfoCommandExecute()
        {
            CanPopup2 = false;
            NavigationParameters param = new NavigationParameters();
            param.Add("DocumentsHelp", "DocumentsHelp");
            await NavigationService.PushPopupPageAsync("DocumentHelpView", param);
            CanPopup2 = true;
        }

        /// <summary>
        /// Refreshing goes through LoadDocuments, so it navigates back with the identity values
        /// rather than fetching again here.
        /// </summary>
        private async void PullToRefreshCommandExecute()
        {
            await LoadDocuments();
        }
        #endregion
    }

    /// <summary>
    /// Type codes used by OrganizeGroup's switch; because they are const they can serve as case
    /// labels. FilterData, SelectedDocumentCommandExecute and OnNavigatedTo spell the same codes as
    /// literals, so changing a value here changes grouping only.
    /// </summary>
    internal class DOCUMENTTYPES
    {
        public const string DocumentTypeCer = "CER";

        public const string DocumentTypeEmp = "EMP";

        public const string DocumentTypeInt = "INT";

        public const string DocumentTypeMed = "MED";

        public const string DocumentTypePas = "PAS";

        public const string DocumentTypeSmb = "SMB";

        public const string DocumentTypeSpe = "SPE";

        public const string DocumentTypeTst = "TST";

        public const string DocumentTypeVis = "VIS";

        public const string DocumentTypeOCS = "OCS";

        public const string DocumentTypeCrs = "CRS";

        public const string DocumentTypeCBT = "CBT";
    }
}
