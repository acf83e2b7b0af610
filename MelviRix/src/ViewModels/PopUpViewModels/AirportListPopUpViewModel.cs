/*
 * Backs a popup that lists airports passed in by the page that opened it, lets the user narrow the
 * list by name, and sends the chosen airport back. OnNavigatingTo reads the list from one of two
 * parameter keys, stores that key in CommandType, shows the list in Airports and keeps the full
 * list in ContainerAirportList. SearchItemCommand rebuilds Airports from the full list on every
 * run, so one filter never narrows the next. GetAirportCommand closes the popup and returns the
 * choice under a key chosen by CommandType, while CloseMenuCommand closes it without a result.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using Prism.Navigation;
using Prism.Services;
using MelviRix.Helpers;
using MelviRix.Managers.Notification;
using MelviRix.Managers.Conversation;
using MelviRix.Managers;
using MelviRix.Common.LocalStorage;
using MelviRix.Managers.CommonService;
using MelviRix.Common.Settings;
using MelviRix.Entities.SeafarerProfile;
using Prism.Commands;
using MelviRix.PushNotification.Services;
using MelviRix.Common.PageTimeoutService;
using Prism.Plugin.Popups;
using MelviRix.Common.FileServices;

namespace MelviRix.ViewModels.PopUpViewModels
{
    internal class AirportListPopUpViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {
        #region -------------- Variables --------------
        /// <summary>
        /// The list the view shows; each search replaces it with a new collection rather than
        /// editing it in place.
        /// </summary>
        SmartObservableCollection<AirportEntity> _Airports;
        string _SearchItem;
        /// <summary>
        /// Holds the parameter key the list arrived under and picks the result key in
        /// ExecuteGetAirportCommand; stays null if neither known key was sent.
        /// </summary>
        string _CommandType;
        DelegateCommand _SearchItemCommand;
        DelegateCommand<AirportEntity> _GetAirportCommand;
        DelegateCommand _CloseMenuCommand;
        #endregion
        public AirportListPopUpViewModel(INavigationService navigationService,
                                         IPageDialogService pageDialogService,
                                         IMessageHelper messageHelperService,
                                         INotificationManager notificationManager,
                                         IConversationManager conversationManager,
                                         IAnnouncementManager announcementManager,
                                         IPinStorage pinStorage,
                                         ICommonServiceManager commonServiceManager,
                                         ISettings settings,
                                         INotificationRegistrationService notificationRegistrationService,
                                         IPageTimeoutService pageTimeoutService,
                                         IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, 
                   notificationManager, conversationManager, announcementManager, 
                   pinStorage, settings, notificationRegistrationService, pageTimeoutService,
                  picture)
        {
        }


        #region -------------- Properties --------------
        public SmartObservableCollection<AirportEntity> Airports
        {
            get { return _Airports; }
            set { SetProperty(ref _Airports, value, nameof(Airports)); }
        }
        /// <summary>
        /// The unfiltered source list, set only in OnNavigatingTo, that every search starts from.
        /// </summary>
        List<AirportEntity> _ContainerAirportList;
        public List<AirportEntity> ContainerAirportList
        {
            get { return _ContainerAirportList; }
            set { SetProperty(ref _ContainerAirportList, value, nameof(ContainerAirportList)); }
        }
        public string SearchItem
        {
            get { return _SearchItem; }
            set { SetProperty(ref _SearchItem, value, nameof(SearchItem)); }
        }
        public string CommandType
        {
            get { return _CommandType; }
            set { SetProperty(ref _CommandType, value, nameof(CommandType)); }
        }
        #endregion

        #region -------------- Commands --------------
        public DelegateCommand SearchItemCommand =>
             _SearchItemCommand ?? (_SearchItemCommand = new DelegateCommand(ExecuteSearchItemCommand));
        void ExecuteSearchItemCommand()
        {
            List<AirportEntity> listData;
            // Relies on OnNavigatingTo having set ContainerAirportList first. Blank or
            // whitespace-only text brings back the whole list, now sorted by AirportName, unlike
            // the unsorted first display.
            if (string.IsNullOrWhiteSpace(SearchItem))
            {
                listData = ContainerAirportList.OrderBy(x => x.AirportName).ToList();
                Airports = new SmartObservableCollection<AirportEntity>(listData);
            }
            else
            {
                // Sorts by name, then keeps entries whose lower-cased name contains the
                // lower-cased search text anywhere; for example "lon" keeps "London" and "Heathrow
                // London" but drops "Paris".
                listData = ContainerAirportList.OrderBy(x => x.AirportName).Where(x => x.AirportName.ToLower().Contains(SearchItem.ToLower())).ToList();
                Airports = new SmartObservableCollection<AirportEntity>(listData);
            }
        }

        public DelegateCommand<AirportEntity> GetAirportCommand =>
            _GetAirportCommand ?? (_GetAirportCommand = new DelegateCommand<AirportEntity>(ExecuteGetAirportCommand));

        /// <summary>
        /// The result key follows CommandType: "ClosestAirportList" returns the airport as
        /// "SelectedClosestAirport" and "AlternateAirportList" returns it as
        /// "SelectedAlternateAirport"; any other value closes the popup with empty parameters.
        /// </summary>
        async void ExecuteGetAirportCommand(AirportEntity obj)
        {
            var navigationParams = new NavigationParameters();
            if (CommandType == "ClosestAirportList")
            {
                navigationParams.Add("SelectedClosestAirport", obj);
            }
            if (CommandType == "AlternateAirportList")
            {
                navigationParams.Add("SelectedAlternateAirport", obj);
            }
            await NavigationService.PopupGoBackAsync(navigationParams, false);
        }

        public DelegateCommand CloseMenuCommand =>
             _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand));

        /// <summary>
        /// Passes null parameters, so the calling page gets no selection key and can tell a cancel
        /// from a pick.
        /// </summary>
        async void ExecuteCloseMenuCommand()
        {
            await NavigationService.PopupGoBackAsync(null, false);
        }
        #endregion
        #region -------------- Overrides --------------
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
            // Starts as an empty list so the popup still opens, showing nothing, when neither key
            // is present.
            var airportList = new List<AirportEntity>();
            if (parameters.ContainsKey("ClosestAirportList"))
            {
                this.CommandType = "ClosestAirportList";
                airportList = (List<AirportEntity>)parameters["ClosestAirportList"];
            }
            // Checked after the closest-airport key, so if both keys are sent, the alternate list
            // and its CommandType win.
            if (parameters.ContainsKey("AlternateAirportList"))
            {
                this.CommandType = "AlternateAirportList";
                airportList = (List<AirportEntity>)parameters["AlternateAirportList"];
            }

            // Airports shows the list in the order it was received; sorting by name happens only
            // once a search runs.
            var data = new SmartObservableCollection<AirportEntity>(airportList);
            this.Airports = new SmartObservableCollection<AirportEntity>(data);
            this.ContainerAirportList = airportList;
        }
        #endregion
    }
}
