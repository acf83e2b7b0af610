using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using AutoMapper;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.ConstVariableService;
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
using FFImageLoading.Config;
using System.Collections.Generic;
using MelviRix.Views.Conversation;
using Rg.Plugins.Popup.Services;
using MelviRix.Views.Popup;
using MelviRix.PushNotification.Services;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Managers;
using MelviRix.Views.DocumentPages.DocumentList;
using MelviRix.Common.FileServices;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;

namespace MelviRix.ViewModels.DocumentViewModels
{
    public partial class DocumentListViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {
        private IPinStorage _pinStorage;
        private IDocumentManager _documentManager;
        private IServiceEntityMapper _serviceMapper;
        private INetworkConnectivity _networkConnectivity;

        #region Properties

        private string _DisplayID;
        public string DisplayID
        {
            get => _DisplayID;
            set => SetProperty(ref _DisplayID, value);
        }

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

        private string _userID;
        public string UserID
        {
            get => _userID;
            set => SetProperty(ref _userID, value);
        }
        /// <summary>
        /// The initial request below passes its own max of 10 and does not read this property.
        /// </summary>
        public int PageSize { get; set; } = 10;

        public bool HasMoreItems { get; set; }
        public bool IsLoadingIncrementally { get; set; }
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
        private SmartObservableCollection<SeafarerDocumentStatusEntity> _documentStatuses;
        public SmartObservableCollection<SeafarerDocumentStatusEntity> DocumentStatuses
        {
            get => _documentStatuses;
            set => SetProperty(ref _documentStatuses, value);
        }
        private SmartObservableCollection<GroupedDocumentsEntity> _GroupedDocumentStatuses;
        public SmartObservableCollection<GroupedDocumentsEntity> GroupedDocumentStatuses
        {
            get => _GroupedDocumentStatuses;
            set => SetProperty(ref _GroupedDocumentStatuses, value);
        }
        private GroupedDocumentsEntity _selectedDocumentStatus;
        public GroupedDocumentsEntity SelectedDocumentStatus
        {
            get => _selectedDocumentStatus;
            set => SetProperty(ref _selectedDocumentStatus, value);
        }
        private SeafarerDocumentEntity _document;
        public SeafarerDocumentEntity Document
        {
            get => _document;
            set => SetProperty(ref _document, value);
        }
        private SeafarerDocumentEntity _SortedDocument;
        public SeafarerDocumentEntity SortedDocument
        {
            get => _SortedDocument;
            set => SetProperty(ref _SortedDocument, value);
        }
        private bool _canPopup = true;
        public bool CanPopup
        {
            get => _canPopup;
            set => SetProperty(ref _canPopup, value);
        }
        private int _TotalRecords;
        public int TotalRecords
        {
            get => _TotalRecords;
            set => SetProperty(ref _TotalRecords, value);
        }
        private bool _noRecordVisible;
        public bool NoRecordVisible
        {
            get => _noRecordVisible;
            set => SetProperty(ref _noRecordVisible, value);
        }
        private bool _stackIsVisible;
        public bool StackIsVisible
        {
            get => _stackIsVisible;
            set => SetProperty(ref _stackIsVisible, value);
        }
        private CurrentServiceReqEntity _currentServiceReqEntity;
        public CurrentServiceReqEntity CurrentServiceReqEntity
        {
            get => _currentServiceReqEntity;
            set => SetProperty(ref _currentServiceReqEntity, value);
        }
        private PlannedServiceReqEntity _plannedServiceReqEntity;
        public PlannedServiceReqEntity PlannedServiceReqEntity
        {
            get => _plannedServiceReqEntity;
            set => SetProperty(ref _plannedServiceReqEntity, value);
        }
        /// <summary>
        /// This is a placeholder until the first load sets the preparation count.
        /// </summary>
        private int _sortNumber = 4;
        public int SortNumber
        {
            get => _sortNumber;
            set => SetProperty(ref _sortNumber, value);
        }
        private bool _canPopup2 = true;

        private ServiceReqEntity _serviceReqEntity;
        public ServiceReqEntity ServiceReqEntity
        {
            get => _serviceReqEntity;
            set => SetProperty(ref _serviceReqEntity, value);
        }

        #endregion

        #region Label
        public string TemplateTitle => MessageHelperService.GetMessage("DOCUMENT_ITEM_LABEL_001");
        /// <summary>
        /// This is an icon-font glyph code used as the back button's text.
        /// </summary>
        public string TemplateBackButton => "\uF111";
        #endregion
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

            // The event is sent when the view model is constructed, not on each navigation to the
            // page.
            Analytics.TrackEvent("Document List page has been accessed");
        }

        #region Command

        private DelegateCommand _backCommand;
        /// <summary>
        /// The command is created on first access and then reused.
        /// </summary>
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        public async void ExecuteBackCommand()
        {
            await NavigationService.GoBackAsync();
        }

        private DelegateCommand<string> _popUpCommand;
        /// <summary>
        /// The popup command is enabled only while CanPopup is true. ObservesCanExecute
        /// re-evaluates it whenever CanPopup raises a change.
        /// </summary>
        public DelegateCommand<string> PopUpCommand => _popUpCommand ?? (_popUpCommand = new DelegateCommand<string>(ExecutePopUpCommand).ObservesCanExecute(() => CanPopup));

        private async void ExecutePopUpCommand(string page)
        {
            await NavigationService.NavigateAsync(page);
        }

        private DelegateCommand<SeafarerDocumentStatusEntity> _navigateToDetail;
        public DelegateCommand<SeafarerDocumentStatusEntity> NavigateToDetail =>
            _navigateToDetail ?? (_navigateToDetail = new DelegateCommand<SeafarerDocumentStatusEntity>
                        (ExecuteNavigateToDetail));

        public async void ExecuteNavigateToDetail(SeafarerDocumentStatusEntity obj)
        {
            // Details need a connection. When offline, the user is sent to NoInternetConnection
            // instead of a detail page built from cached data.
            if (_networkConnectivity.IsConnected())
            {
                string SortType = obj.SortType;
                // Only the preparation sort type opens PreparationDetail, carrying profile and
                // display data. Every other sort type opens DocumentDetail with the status record.
                if (SortType == TblSeafarerDocument.PREPARATION)
                {
                    // The current and planned requirements passed on are the ones loaded in
                    // OnNavigatedTo, or null if loading has not yet completed.
                    TblRequirements requirements = new TblRequirements()
                    {
                        Id = obj.Id,
                        Type = SortType,
                        PageCategory = SortType,
                        CurrentServiceReq = CurrentServiceReqEntity,
                        PlannedServiceReq = PlannedServiceReqEntity,
                        ProfileImage = ProfileImage,
                        CountryCode = CountryCode,
                        UserNameLocal = UserNameLocal,
                        DisplayID = DisplayID
                    };

                    // The event name begins with the sort type, so each type is reported as a
                    // separate analytics event.
                    Analytics.TrackEvent(SortType + " details of document has been selected.");
                    await NavigationService.NavigateAsync(nameof(PreparationDetail),
                                            new NavigationParameters
                                            {
                                                {NavigationParameter.Requirement.ToString(),requirements}
                                            });
                }
                else
                {
                    TblStatuses statuses = new TblStatuses()
                    {
                        Id = obj.Id,
                        Status = SortType,
                        PageCategory = SortType,
                        CurrentServiceReq = CurrentServiceReqEntity,
                        PlannedServiceReq = PlannedServiceReqEntity
                    };

                    Analytics.TrackEvent(SortType + " details of document has been selected.");
                    await NavigationService.NavigateAsync(nameof(DocumentDetail),
                                                           new NavigationParameters
                                                           {
                                                                {NavigationParameter.Status.ToString(),statuses}
                                                           });
                }
            }
            else
            {
                await NavigationService.NavigateAsync(nameof(NoInternetConnection));
            }

        }
        private DelegateCommand _helpCommand;
        #endregion

        /// <summary>
        /// No extra cleanup runs here, and the Messaging registration made in OnNavigatedTo stays
        /// in place.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

        }
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {

            // The profile picture name is prepared before any list data, and every navigation to
            // this page awaits it.
            await CreateProfilePictureName(_pinStorage);

            //Maintaining the Created, Sent and Rejected status on pop events
            if (TotalRecords == 0)
            {
                // This requests page "1" with at most 10 records, newest date first, and with no
                // search filter. The same request object feeds both the flat and the grouped
                // lists.
                GetAllDocumentRequirements objDocument = new GetAllDocumentRequirements()
                {
                    facility = Infrastructure.Default.Facility,
                    hideWNA = false,
                    mode = MasterDataResources.AllReord,
                    userId = _pinStorage.Get_UserID(),
                    page = "1",
                    max = 10,
                    sortColumn = SortColumn.Date,
                    sortOrder = SortOrder.Descending,
                    searchColumn = "",
                    searchValue = "",
                    displayId = ""
                };

                #region Check internet connectivity
                if (_networkConnectivity.IsConnected())
                {
                    DocumentStatuses = new SmartObservableCollection<SeafarerDocumentStatusEntity>(await _serviceMapper.GetDocuments(objDocument));
                    // Physical paths are resolved one item at a time, awaiting each before the
                    // next, so a large list lengthens the page load linearly.
                    foreach (var item in DocumentStatuses)
                    {
                        await GetPhysicalPath(item);
                    }
                    // The grouped view is fetched separately from the flat list, so the two come
                    // from two service calls made with identical criteria.
                    GroupedDocumentStatuses = new SmartObservableCollection<GroupedDocumentsEntity>(await _serviceMapper.GetGroupedDocument(objDocument));

                    // The current requirement uses the current-record mode. The planned
                    // requirement below uses the all-record mode with the same user and workflow
                    // state.
                    CurrentServiceReqEntity = await _documentManager.GetDocumentRequirement(new GetSeaFarerDocumentRequirements()
                    {
                        facility = Infrastructure.Default.Facility,
                        mode = MasterDataResources.CurrentRecord,
                        userId = _pinStorage.Get_UserID(),
                        workFlowState = Infrastructure.Default.WorkFlowState
                    });

                    PlannedServiceReqEntity = await _documentManager.GetPlannedRequirement(new GetSeaFarerDocumentRequirements()
                    {
                        facility = Infrastructure.Default.Facility,
                        mode = MasterDataResources.AllReord,
                        userId = _pinStorage.Get_UserID(),
                        workFlowState = Infrastructure.Default.WorkFlowState
                    });
                    // SortNumber is the count of preparation items in the loaded list. It replaces
                    // the initial value of 4 on every load.
                    SortNumber = DocumentStatuses.Where(e => e.SortType == TblSeafarerDocument.PREPARATION).Count();
                    // The cached list is read here, before Save_DocumentStatuses below overwrites
                    // it. OfflineCer therefore receives the previous offline copy alongside the
                    // freshly loaded data. Moving the save above this call would hand OfflineCer
                    // the new list twice.
                    await OfflineCer(_pinStorage.Get_DocumentStatuses(), DocumentStatuses, GroupedDocumentStatuses, PlannedServiceReqEntity, CurrentServiceReqEntity);
                    // Every online load replaces the stored statuses and both requirement
                    // entities, so the offline branch always shows the last successful online
                    // result.
                    _pinStorage.Save_DocumentStatuses(DocumentStatuses);
                    _pinStorage.SaveCurrentServiceReq(CurrentServiceReqEntity);
                    _pinStorage.SavePlannedServiceReq(PlannedServiceReqEntity);
                    // Offlinedocumentlist is cleared only after the new data has been saved, so it
                    // does not carry entries into the next load.
                    Offlinedocumentlist.Clear();
                    
                }
                else
                {
                    var activeDoc = _pinStorage.Get_DocumentStatuses();
                    // Offline, the list shows only the newest cached items, ordered by Date and
                    // capped at Infrastructure.Default.PageSize. For example, 25 cached documents
                    // with a page size of 10 show the 10 most recent.
                    DocumentStatuses = new SmartObservableCollection<SeafarerDocumentStatusEntity>(activeDoc.OrderByDescending(x => x.Date).Take(Infrastructure.Default.PageSize));
                    // Grouping uses the full cached list rather than the trimmed page, so group
                    // contents can include documents not shown in DocumentStatuses.
                    GroupedDocumentStatuses = new SmartObservableCollection<GroupedDocumentsEntity>(GetDocumenStatusGroup(activeDoc));
                    CurrentServiceReqEntity = _pinStorage.Get_CurrentServiceReq();
                    PlannedServiceReqEntity = _pinStorage.Get_PlannedServiceReq();
                    // This is computed the same way as online, but over the trimmed offline page
                    // only.
                    SortNumber = DocumentStatuses.Where(e => e.SortType == TblSeafarerDocument.PREPARATION).Count();
                }
                #endregion
            }
            // This runs on every visit, whether or not the document list was reloaded.
            await GetConversationChannel();
            // A HideDocument message from DocumentListPage opens DocumentPreference. The
            // navigation is not awaited, so its failures are not observed here.
            Messaging.Default.Register<DocumentListPage>(this, Messaging.MessageMaskFlag.HideDocument, (sender) =>
            {
                NavigationService.NavigateAsync(nameof(DocumentPreference));
            });
            // Help is made visible both while navigating to the page and again after loading
            // finishes.
            HelpVisibility = true;
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            HelpVisibility = true;
        }
    }
}
