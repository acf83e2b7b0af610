/*
 * Shows a searchable list of document entities sorted by title, taken from navigation parameters,
 * and pops back with the user's choice. OnNavigatingTo reads the caller flag and the container,
 * builds the sorted master list and fills DocTitle from it. SearchItemCommand then rebuilds
 * DocTitle from that master list on every run, so one filter never narrows the result of an
 * earlier one. Picking an entry and closing both pop the popup, and both send the caller flag back
 * when it was set. A search relies on the master list, so it depends on the container parameter
 * having been received.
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
    /// Popup view model that lists the document titles handed over by the caller (the applicant
    /// document form, or the highest-certificate step of account creation), sorted by title, and
    /// returns the one the user picks under "SelectedDocumentTitle".
    /// </summary>
    public class DocumentTitlePopUpViewModel : BaseViewModel
    {
        /// <summary>
        /// Text from the search box; only ExecuteSearchItemCommand reads it.
        /// </summary>
        string _SearchItem;
        /// <summary>
        /// Container received from the caller; its result list is the source of the sorted master
        /// list.
        /// </summary>
        DocumentsEntity _DocumentTitleContainer;
        /// <summary>
        /// Backing field for the list the view shows; every load or search replaces it with a new
        /// collection rather than editing it in place.
        /// </summary>
        SmartObservableCollection<DocumentEntity> _DocTitle;

        /// <summary>
        /// These are created on first access by the expression-bodied properties below and then
        /// reused.
        /// </summary>
        DelegateCommand _SearchItemCommand;
        DelegateCommand<DocumentEntity> _GetDocumentTitleCommand;
        DelegateCommand _CloseMenuCommand;

        public DocumentTitlePopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IConversationManager conversationManager,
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

        public DocumentsEntity DocumentTitleContainer
        {
            get { return _DocumentTitleContainer; }
            set { SetProperty(ref _DocumentTitleContainer, value); }
        }

        public SmartObservableCollection<DocumentEntity> DocTitle
        {
            get { return _DocTitle; }
            set { SetProperty(ref _DocTitle, value); }
        }

        /// <summary>
        /// Full title-sorted list every search runs against; null until "ContainerDocumentTitle"
        /// arrives.
        /// </summary>
        public List<DocumentEntity> sorted { get; set; }

        /// <summary>
        /// Set when account creation opened the popup. That caller reads its selection only when
        /// this flag comes back, so it is returned on pick and on close.
        /// </summary>
        public bool IsFromApplicantCreationHighestCertificate { get; set; }

        public DelegateCommand SearchItemCommand => _SearchItemCommand ?? (_SearchItemCommand = new DelegateCommand(ExecuteSearchItemCommand));

        void ExecuteSearchItemCommand()
        {
            // Null, empty or whitespace-only text restores the full sorted list, so a search for "
            // " shows every title.
            if (string.IsNullOrWhiteSpace(SearchItem))
            {
                DocTitle = new SmartObservableCollection<DocumentEntity>(sorted);
            }
            else
            {
                // Matches substrings without regard to case, because both sides are lowered:
                // "cert" matches "Certificate". Filtering sorted keeps the titles in order, and
                // assigning a new collection makes the bindings refresh.
                DocTitle = new SmartObservableCollection<DocumentEntity>(sorted.Where(d => d.DocumentTitle.ToLower().Contains(SearchItem.ToLower())).ToList());
            }
        }

        public DelegateCommand<DocumentEntity> GetDocumentTitleCommand => _GetDocumentTitleCommand ?? (_GetDocumentTitleCommand = new DelegateCommand<DocumentEntity>(ExecuteGetDocumentTitleCommand));

        async void ExecuteGetDocumentTitleCommand(DocumentEntity obj)
        {
            var parameters = new NavigationParameters();
            // The flag goes back only when true; otherwise the key is absent rather than set to
            // false.
            if (IsFromApplicantCreationHighestCertificate)
                parameters.Add("IsFromApplicantCreationHighestCertificate", true);
            // The tapped entity is passed back as the command received it.
            parameters.Add("SelectedDocumentTitle", obj);

            // Closes the popup and hands these parameters to the page beneath it.
            await NavigationService.PopupGoBackAsync(parameters);
        }

        public DelegateCommand CloseMenuCommand => _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand));

        async void ExecuteCloseMenuCommand()
        {
            // No selection goes back, so the caller keeps its current title.
            var parameters = new NavigationParameters();
            if (IsFromApplicantCreationHighestCertificate)
                parameters.Add("IsFromApplicantCreationHighestCertificate", true);

            await NavigationService.PopupGoBackAsync(parameters);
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
            // Reset first so that, when the key is absent, a reused instance does not keep the
            // flag from an earlier opening.
            IsFromApplicantCreationHighestCertificate = false;
            if (parameters.ContainsKey("IsFromApplicantCreationHighestCertificate"))
            {
                // A direct cast, so the caller must pass a bool under this key.
                IsFromApplicantCreationHighestCertificate = (bool)parameters["IsFromApplicantCreationHighestCertificate"];
            }
            if (parameters.ContainsKey("ContainerDocumentTitle"))
            {
                DocumentTitleContainer = (DocumentsEntity)parameters["ContainerDocumentTitle"];
                // A missing result list becomes an empty one, so the popup shows no rows. OrderBy
                // sorts ascending by DocumentTitle and keeps ties in their given order:
                // "Passport", "CoC", "Visa" become "CoC", "Passport", "Visa".
                sorted = (DocumentTitleContainer.result ?? new List<DocumentEntity>()).OrderBy(d => d.DocumentTitle).ToList();

                // The first display is the whole sorted list, the same as an empty search.
                DocTitle = new SmartObservableCollection<DocumentEntity>(sorted);
            }
        }
    }
}
