/*
 * Backs a popup that lists countries passed in by the page that opened it, lets the user filter
 * them by name and returns the chosen country. OnNavigatingTo accepts the list under one of three
 * parameter keys and records that key in CommandType, which later decides the key the selection is
 * returned under. Countries is what the view shows; ContainerCountryList keeps the unfiltered list
 * so every search starts from the full set. Picking a country and closing the popup both go back
 * through PopupGoBackAsync, and only picking sends a result.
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
    internal class CountryListPopUpViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {
        #region -------------- Variables --------------
        /// <summary>
        /// The list the view shows; each search replaces it with a new collection rather than
        /// editing it in place.
        /// </summary>
        SmartObservableCollection<CountryEntity> _Countries;
        string _SearchItem;
        /// <summary>
        /// One of "CountryList", "ClosestAirportCountryList" or "AlternateAirportCountryList", or
        /// null when none of those keys arrived.
        /// </summary>
        string _CommandType;
        DelegateCommand _SearchItemCommand;
        DelegateCommand<CountryEntity> _GetCountryCommand;
        DelegateCommand _CloseMenuCommand;
        #endregion
        public CountryListPopUpViewModel(INavigationService navigationService,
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
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, 
                   conversationManager, announcementManager, pinStorage, settings, 
                   notificationRegistrationService, pageTimeoutService, picture)
        {
        }


        #region -------------- Properties --------------
        public SmartObservableCollection<CountryEntity> Countries
        {
            get { return _Countries; }
            set { SetProperty(ref _Countries, value, nameof(Countries)); }
        }
        /// <summary>
        /// The unfiltered source list, set only in OnNavigatingTo, that every search starts from.
        /// </summary>
        List<CountryEntity> _ContainerCountryList;
        public List<CountryEntity> ContainerCountryList
        {
            get { return _ContainerCountryList; }
            set { SetProperty(ref _ContainerCountryList, value, nameof(ContainerCountryList)); }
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
            List<CountryEntity> listData;
            // Relies on OnNavigatingTo having set ContainerCountryList first. Blank or
            // whitespace-only text brings back the whole list, now sorted by CountryName, unlike
            // the unsorted first display.
            if (string.IsNullOrWhiteSpace(SearchItem))
            {
                listData = ContainerCountryList.OrderBy(x => x.CountryName).ToList();
                Countries = new SmartObservableCollection<CountryEntity>(listData);
            }
            else
            {
                // Sorts by name, then keeps entries whose lower-cased name contains the
                // lower-cased search text anywhere; for example "IND" keeps "India" and
                // "Indonesia" but drops "Japan".
                listData = ContainerCountryList.OrderBy(x => x.CountryName).Where(x => x.CountryName.ToLower().Contains(SearchItem.ToLower())).ToList();
                Countries = new SmartObservableCollection<CountryEntity>(listData);
            }
        }

        public DelegateCommand<CountryEntity> GetCountryCommand =>
            _GetCountryCommand ?? (_GetCountryCommand = new DelegateCommand<CountryEntity>(ExecuteGetCountryCommand));

        /// <summary>
        /// The result key follows CommandType: "CountryList" returns the country as
        /// "SelectedCountry", "ClosestAirportCountryList" as "SelectedClosestAirportCountry" and
        /// "AlternateAirportCountryList" as "SelectedAlternateAirportCountry". With any other
        /// value, the popup closes with empty parameters.
        /// </summary>
        async void ExecuteGetCountryCommand(CountryEntity obj)
        {
            var navigationParams = new NavigationParameters();
            if (CommandType == "CountryList")
            {
                navigationParams.Add("SelectedCountry", obj);
            }
            if (CommandType == "ClosestAirportCountryList")
            {
                navigationParams.Add("SelectedClosestAirportCountry", obj);
            }
            if (CommandType == "AlternateAirportCountryList")
            {
                navigationParams.Add("SelectedAlternateAirportCountry", obj);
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
            // Starts as an empty list so the popup still opens, showing nothing, when none of the
            // three keys is present.
            var countryList = new List<CountryEntity>();
            if (parameters.ContainsKey("CountryList"))
            {
                countryList = (List<CountryEntity>)parameters["CountryList"];
                this.CommandType = "CountryList";
            }
            // The keys are checked in order with no else, so if several are sent, the last one
            // matched sets both the list and CommandType; for example, sending "CountryList" and
            // "AlternateAirportCountryList" together shows the alternate list.
            if (parameters.ContainsKey("ClosestAirportCountryList"))
            {
                this.CommandType = "ClosestAirportCountryList";
                countryList = (List<CountryEntity>)parameters["ClosestAirportCountryList"];
            }
            if (parameters.ContainsKey("AlternateAirportCountryList"))
            {
                this.CommandType = "AlternateAirportCountryList";
                countryList = (List<CountryEntity>)parameters["AlternateAirportCountryList"];
            }


            // Countries shows the list in the order it was received; sorting by name happens only
            // once a search runs.
            var data = new SmartObservableCollection<CountryEntity>(countryList);
            this.Countries = new SmartObservableCollection<CountryEntity>(data);
            this.ContainerCountryList = countryList;
        }
        #endregion
    }
}
