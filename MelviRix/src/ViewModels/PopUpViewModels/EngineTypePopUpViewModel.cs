/*
 * Lets the user pick a vessel engine from a searchable list ordered by Description, filled from
 * the VesselEnginesEntity that the form passes under "ApplicantSeaServiceVesselEngines".
 * OnNavigatingTo builds the sorted master list and the displayed collection. SearchItemCommand
 * filters that master list again on every run rather than the current view. Picking or closing
 * pops the popup; both calls pass false as the second argument, where the document popups use the
 * default.
 */
using System.Collections.Generic;
using System.Linq;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.CommonEntities.VesselEngine;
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
    /// Popup view model behind VesselEngineTypePopUp: lists the vessel engines handed over by the
    /// applicant sea service form, sorted by description, and returns the tapped one under
    /// "ApplicantSeaServiceVesselEngineSelected".
    /// </summary>
    public class EngineTypePopUpViewModel : BaseViewModel
    {
        string _SearchItem;
        /// <summary>
        /// Container from the form; its VesselEngines list feeds sorted.
        /// </summary>
        VesselEnginesEntity _VesselEngineContainer;
        /// <summary>
        /// The shown list, replaced by a new collection on every load or search.
        /// </summary>
        SmartObservableCollection<VesselEngineEntity> _VesselEngines;

        DelegateCommand _SearchItemCommand;
        DelegateCommand<VesselEngineEntity> _GetVesselEngineCommand;
        DelegateCommand _CloseMenuCommand;

        public EngineTypePopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IConversationManager conversationManager,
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

        public VesselEnginesEntity VesselEngineContainer
        {
            get { return _VesselEngineContainer; }
            set { SetProperty(ref _VesselEngineContainer, value); }
        }

        public SmartObservableCollection<VesselEngineEntity> VesselEngines
        {
            get { return _VesselEngines; }
            set { SetProperty(ref _VesselEngines, value); }
        }

        /// <summary>
        /// Full description-sorted list every search runs against; null until
        /// "ApplicantSeaServiceVesselEngines" arrives.
        /// </summary>
        public List<VesselEngineEntity> sorted { get; set; }

        public DelegateCommand SearchItemCommand => _SearchItemCommand ?? (_SearchItemCommand = new DelegateCommand(ExecuteSearchItemCommand));

        void ExecuteSearchItemCommand()
        {
            // Blank search text brings back every engine in description order.
            if (string.IsNullOrWhiteSpace(SearchItem))
            {
                VesselEngines = new SmartObservableCollection<VesselEngineEntity>(sorted);
            }
            else
            {
                // Matches substrings of Description without regard to case, so "diesel" matches
                // "Main Diesel Engine"; the order comes from sorted.
                VesselEngines = new SmartObservableCollection<VesselEngineEntity>(sorted.Where(e => e.Description.ToLower().Contains(SearchItem.ToLower())).ToList());
            }
        }

        public DelegateCommand<VesselEngineEntity> GetVesselEngineCommand => _GetVesselEngineCommand ?? (_GetVesselEngineCommand = new DelegateCommand<VesselEngineEntity>(ExecuteGetVesselEngineCommand));

        async void ExecuteGetVesselEngineCommand(VesselEngineEntity obj)
        {
            // The chosen engine is the only value returned.
            var navigationParameter = new NavigationParameters
            {
                { "ApplicantSeaServiceVesselEngineSelected", obj }
            };

            await NavigationService.PopupGoBackAsync(navigationParameter, false);
        }

        public DelegateCommand CloseMenuCommand => _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand));

        async void ExecuteCloseMenuCommand()
        {
            // Nothing goes back, so the form keeps its current engine.
            await NavigationService.PopupGoBackAsync(null, false);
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
            // Nothing is loaded if the form sent no engines.
            if (parameters.ContainsKey("ApplicantSeaServiceVesselEngines"))
            {
                VesselEngineContainer = (VesselEnginesEntity)parameters["ApplicantSeaServiceVesselEngines"];
                // A null VesselEngines list counts as empty. OrderBy sorts ascending by
                // Description, so "Main", "Auxiliary" become "Auxiliary", "Main".
                sorted = (VesselEngineContainer.VesselEngines ?? new List<VesselEngineEntity>()).OrderBy(e => e.Description).ToList();

                // The first display is the same as an empty search.
                VesselEngines = new SmartObservableCollection<VesselEngineEntity>(sorted);
            }
        }
    }
}
