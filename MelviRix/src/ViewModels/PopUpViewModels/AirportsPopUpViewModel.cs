/*
 * Backs a popup that lists airports grouped under the uppercase first letter of their names,
 * filters them by a search string, and hands the chosen airport back to the page that opened it.
 * OnNavigatingTo reads the airport container and two origin flags from the navigation parameters
 * and builds the first grouped list. The search command rebuilds the groups from that same
 * container on each run, so filtering never narrows an already filtered list. Choosing an airport
 * closes the popup and returns it with whichever flags are true, while the close command returns
 * nothing.
 */
using MelviRix.Common.CommonServices.Grouping;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Plugin.Popups;
using Prism.Services;
using System;
using System.Linq;

namespace MelviRix.ViewModels.PopUpViewModels
{
    public class AirportsPopUpViewModel : BaseViewModel
    {
        #region --Constructor--
        public AirportsPopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IConversationManager conversationManager, IAnnouncementManager announcementManager, IPinStorage pinStorage, ISettings settings, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture) : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
        }
        #endregion

        #region --Attributes--
        private string _SearchItem;
        /// <summary>
        /// Source for every grouping and search; OnNavigatingTo replaces it on each navigation.
        /// </summary>
        private ApplicantAirportsEntity _ApplicantAirportsContainer;
        private SmartObservableCollection<GroupingService<string, ApplicantAirportEntity>> _GroupedAirports;
        /// <summary>
        /// Set from incoming parameters and returned unchanged on selection, so the opener can tell
        /// which of its fields the chosen airport belongs to.
        /// </summary>
        private bool _IsFromClosestAirport;
        private bool _IsFromAlternateAirport;

        private DelegateCommand<string> _SearchItemCommand;
        private DelegateCommand<ApplicantAirportEntity> _GetAirportCommand;
        private DelegateCommand _CloseMenuCommand;
        #endregion

        #region --Public Properties--
        public string SearchItem
        { 
            get => _SearchItem; 
            set => SetProperty(ref _SearchItem, value); 
        }
        public ApplicantAirportsEntity ApplicantAirportsContainer
        { 
            get => _ApplicantAirportsContainer; 
            set => SetProperty(ref _ApplicantAirportsContainer, value); 
        }
        public SmartObservableCollection<GroupingService<string, ApplicantAirportEntity>> GroupedAirports 
        { 
            get => _GroupedAirports; 
            set => SetProperty(ref _GroupedAirports, value); 
        }
        public bool IsFromClosestAirport
        {
            get => _IsFromClosestAirport; 
            set => SetProperty(ref _IsFromClosestAirport, value);
        }
        public bool IsFromAlternateAirport 
        {
            get => _IsFromAlternateAirport; 
            set => SetProperty(ref _IsFromAlternateAirport, value); 
        }
        #endregion

        #region --Commands--
        public DelegateCommand<string> SearchItemCommand => _SearchItemCommand ?? (_SearchItemCommand = new DelegateCommand<string>(ExecuteSearchItemCommand));
        /// <summary>
        /// Reads the bound SearchItem property for the filter text.
        /// </summary>
        void ExecuteSearchItemCommand(string searchItem)
        {
            if (string.IsNullOrWhiteSpace(SearchItem))
            {
                // Blank or whitespace-only text restores the full list. Grouping indexes the first
                // character, so each AirportName must be non-empty. For example, "Hamburg" and
                // "heathrow" both fall under key "H".
                GroupedAirports = new SmartObservableCollection<GroupingService<string, ApplicantAirportEntity>>(
                      ApplicantAirportsContainer.ApplicantAirports
                        .OrderBy(x => x.AirportName)
                        .GroupBy(x => x.AirportName[0].ToString().ToUpperInvariant())
                        .Select(x => new GroupingService<string, ApplicantAirportEntity>(x.Key, x))
                        .ToList());


                return;
            }

            // Matching is a case-insensitive substring test via ToLower. Sorting before grouping
            // keeps both the groups and their members alphabetical, because GroupBy keeps the
            // order of first appearance. For example, "port" matches "Newport" and "Portland",
            // giving groups "N" then "P".
            GroupedAirports = new SmartObservableCollection<GroupingService<string, ApplicantAirportEntity>>(
                 ApplicantAirportsContainer.ApplicantAirports
                           .OrderBy(x => x.AirportName)
                           .Where(x => x.AirportName.ToLower().Contains(SearchItem.ToLower()))
                           .GroupBy(x => x.AirportName[0].ToString().ToUpperInvariant())
                           .Select(x => new GroupingService<string, ApplicantAirportEntity>(x.Key, x))
                           .ToList());
        }

        public DelegateCommand<ApplicantAirportEntity> GetAirportCommand =>
            _GetAirportCommand ?? (_GetAirportCommand = new DelegateCommand<ApplicantAirportEntity>(ExecuteGetAirportCommand));

        /// <summary>
        /// The item comes from the tapped row. Flags are added only when true, so for a false flag
        /// the receiving page sees no key at all.
        /// </summary>
        void ExecuteGetAirportCommand(ApplicantAirportEntity item)
        {
            var navigationParams = new NavigationParameters();
            navigationParams.Add("SelectedAirport", item);

            if (IsFromAlternateAirport)
                navigationParams.Add("IsFromAlternateAirport", IsFromAlternateAirport);

            if (IsFromClosestAirport)
                navigationParams.Add("IsFromClosestAirport", IsFromClosestAirport);

            // Closes the popup and delivers the parameters to the previous page, passing false as
            // the animation flag.
            NavigationService.PopupGoBackAsync(navigationParams, false);

        }

        public DelegateCommand CloseMenuCommand =>
           _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand));

        async void ExecuteCloseMenuCommand()
        {
            // Dismisses without parameters, so the opener receives no airport.
            await NavigationService.PopupGoBackAsync(null, false);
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
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Starts from a fresh container so one from an earlier navigation is not reused when
            // "ContainerAirports" is absent. GroupedAirports is not reset here.
            ApplicantAirportsContainer = new ApplicantAirportsEntity();

            if (parameters.ContainsKey("ContainerAirports"))
            {
                // The value must be an ApplicantAirportsEntity, or the cast throws
                // InvalidCastException.
                ApplicantAirportsContainer = (ApplicantAirportsEntity)parameters["ContainerAirports"];
                // Builds the same unfiltered grouping as a blank search.
                GroupedAirports = new SmartObservableCollection<GroupingService<string, ApplicantAirportEntity>>(
                     ApplicantAirportsContainer.ApplicantAirports
                               .OrderBy(x => x.AirportName)
                               .GroupBy(x => x.AirportName[0].ToString().ToUpperInvariant())
                               .Select(x => new GroupingService<string, ApplicantAirportEntity>(x.Key, x))
                               .ToList());
            }

            // Each flag changes only when its key is present; otherwise it keeps its previous
            // value.
            if (parameters.ContainsKey("IsFromClosestAirport"))
                IsFromClosestAirport = (bool)parameters["IsFromClosestAirport"];

            if (parameters.ContainsKey("IsFromAlternateAirport"))
                IsFromAlternateAirport = (bool)parameters["IsFromAlternateAirport"];
        }

        #endregion
    }
}
