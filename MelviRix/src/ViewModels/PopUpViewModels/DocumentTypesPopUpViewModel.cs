/*
 * Lets the user pick a document type from a searchable list sorted by DocumentType, built from a
 * container passed in navigation parameters. OnNavigatingTo builds the sorted master list once and
 * shows it. Each search rebuilds DocType from that master list, so filters never stack. A pick
 * pops the popup with the chosen entity, and closing pops it with no parameters at all. Unlike the
 * title popup, this one neither reads nor returns a caller flag.
 */
using System.Collections.Generic;
using System.Linq;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.Document;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels.PopUpViewModels
{
    /// <summary>
    /// Popup view model that lists the document types handed over by the applicant document form,
    /// sorted by name, and returns the one the user picks under "SelectedDocumentType".
    /// </summary>
    public class DocumentTypesPopUpViewModel : BaseViewModel
    {
        /// <summary>
        /// Search text; it is read only when SearchItemCommand runs.
        /// </summary>
        string _SearchItem;
        DocumentsEntity _DocumentTypesContainer;
        /// <summary>
        /// The shown list; every load or search assigns a new collection instead of changing this
        /// one.
        /// </summary>
        SmartObservableCollection<DocumentEntity> _DocType;

        DelegateCommand _SearchItemCommand;
        DelegateCommand<DocumentEntity> _GetDocumentTypeCommand;
        DelegateCommand _CloseMenuCommand;

        public DocumentTypesPopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IConversationManager conversationManager,
             IAnnouncementManager announcementManager, IPinStorage pinStorage,
             ISettings settings, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings,
                  notificationRegistrationService, pageTimeoutService, picture)
        {
        }

        public string SearchItem
        {
            get { return _SearchItem; }
            set { SetProperty(ref _SearchItem, value); }
        }

        public DocumentsEntity DocumentTypesContainer
        {
            get { return _DocumentTypesContainer; }
            set { SetProperty(ref _DocumentTypesContainer, value); }
        }

        public SmartObservableCollection<DocumentEntity> DocType
        {
            get { return _DocType; }
            set { SetProperty(ref _DocType, value); }
        }

        /// <summary>
        /// Full name-sorted list every search runs against; null until "ContainerDocumentTypes"
        /// arrives.
        /// </summary>
        public List<DocumentEntity> sorted { get; set; }

        public DelegateCommand SearchItemCommand => _SearchItemCommand ?? (_SearchItemCommand = new DelegateCommand(ExecuteSearchItemCommand));

        void ExecuteSearchItemCommand()
        {
            // Blank or whitespace-only text shows the full sorted list again.
            if (string.IsNullOrWhiteSpace(SearchItem))
            {
                DocType = new SmartObservableCollection<DocumentEntity>(sorted);
            }
            else
            {
                // Matches on DocumentType, not on the title, ignoring case, so "pass" matches
                // "Passport". Results keep name order because they are drawn from sorted.
                DocType = new SmartObservableCollection<DocumentEntity>(sorted.Where(d => d.DocumentType.ToLower().Contains(SearchItem.ToLower())).ToList());
            }
        }

        public DelegateCommand<DocumentEntity> GetDocumentTypeCommand => _GetDocumentTypeCommand ?? (_GetDocumentTypeCommand = new DelegateCommand<DocumentEntity>(ExecuteGetDocumentTypeCommand));

        async void ExecuteGetDocumentTypeCommand(DocumentEntity obj)
        {
            var parameters = new NavigationParameters();
            // Only the picked entity goes back, and the form reads it under this key.
            parameters.Add("SelectedDocumentType", obj);

            await NavigationService.PopupGoBackAsync(parameters);
        }

        public DelegateCommand CloseMenuCommand => _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand));

        async void ExecuteCloseMenuCommand()
        {
            // Closes with no parameters, so the form keeps its current document type.
            await NavigationService.PopupGoBackAsync();
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Without this key the lists are left as they were.
            if (parameters.ContainsKey("ContainerDocumentTypes"))
            {
                DocumentTypesContainer = (DocumentsEntity)parameters["ContainerDocumentTypes"];
                // A null result list becomes an empty one, so the popup opens with no rows.
                // OrderBy sorts ascending by DocumentType and keeps equal names in their given
                // order.
                sorted = (DocumentTypesContainer.result ?? new List<DocumentEntity>()).OrderBy(d => d.DocumentType).ToList();

                // The first display is the whole list, the same as an empty search.
                DocType = new SmartObservableCollection<DocumentEntity>(sorted);
            }
        }
    }
}
