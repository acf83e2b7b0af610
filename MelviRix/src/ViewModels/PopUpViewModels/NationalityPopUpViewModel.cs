/*
 * Shows a country list as an alphabetical picker grouped by first letter, and sends the chosen
 * country back to the page that opened the popup. OnNavigatedTo takes the list from the navigation
 * parameters and closes with an alert if it is missing or empty; otherwise it builds
 * GroupedNationalities. The search command later rebuilds the same grouping from the stored
 * Countries, filtered or not. Both GetNationalityCommand and CloseMenuCommand pop the popup with
 * IsFromNationalityPopUp set to true, but only a selection also passes the picked country.
 * Countries is the shared state, so a search relies on it having been set during navigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using MelviRix.Common.CommonServices.Grouping;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Entities.CommonEntities;
using MelviRix.Entities.SeafarerProfile;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels.PopUpViewModels
{
    public class NationalityPopUpViewModel : BaseViewModel
    {
        #region Variables

        /// <summary>
        /// Nullable and null until one of the two close paths sets it to true just before popping,
        /// so the caller reads true under the "IsFromNationalityPopUp" key whichever path closed
        /// the popup.
        /// </summary>
        bool? _IsFromNationalityPopUp;
        string _SearchItem;
        /// <summary>
        /// Full, unfiltered list received on navigation. Every search filters this object again
        /// rather than the groups on screen, so clearing the search brings back all countries.
        /// </summary>
        CountriesEntity _Countries;
        /// <summary>
        /// Replaced with a new collection on each rebuild instead of being edited in place, so
        /// SetProperty raises one change notification per search or navigation.
        /// </summary>
        private SmartObservableCollection<GroupingService<string, CountryEntity>> _GroupedNationalities;
        private DelegateCommand _SearchItemCommand;
        private DelegateCommand<CountryEntity> _GetNationalityCommand;
        private DelegateCommand _CloseMenuCommand;

        #endregion

        #region Constructor

        public NationalityPopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService) : base(navigationService, pageDialogService)
        {

        }

        #endregion

        #region Getters And Setters

        public bool? IsFromNationalityPopUp
        {
            get { return _IsFromNationalityPopUp; }
            set { SetProperty(ref _IsFromNationalityPopUp, value); }
        }

        /// <summary>
        /// Gets or sets the search item.
        /// </summary>
        /// <value>The search item.</value>
        public string SearchItem
        {
            get
            {
                return _SearchItem;
            }
            set
            {
                SetProperty<string>(ref _SearchItem, value);
            }
        }

        /// <summary>
        /// Gets or sets the countries.
        /// </summary>
        /// <value>The countries.</value>
        public CountriesEntity Countries
        {
            get
            {
                return _Countries;
            }
            set
            {
                SetProperty<CountriesEntity>(ref _Countries, value);
            }
        }

        /// <summary>
        /// Gets or sets the grouped nationalities.
        /// </summary>
        /// <value>The grouped nationalities.</value>
        public SmartObservableCollection<GroupingService<string, CountryEntity>> GroupedNationalities
        {
            get
            {
                return _GroupedNationalities;
            }
            set
            {
                SetProperty<SmartObservableCollection<GroupingService<string, CountryEntity>>>(ref _GroupedNationalities, value);
            }
        }

        /// <summary>
        /// Gets the search item command.
        /// </summary>
        /// <value>The search item command.</value>
        public DelegateCommand SearchItemCommand
        {
            get { return _SearchItemCommand ?? (_SearchItemCommand = new DelegateCommand(ExecuteSearchItemCommand)); }
        }

        /// <summary>
        /// Executes the search item command.
        /// </summary>
        private void ExecuteSearchItemCommand()
        {
            // Null, empty or whitespace-only text resets the view to the full list. The grouping
            // key is the upper-cased first character of CountryName, so each name must be
            // non-empty; for example "india" and "Iceland" both land in group "I". Groups come out
            // in the order their first member appears in the name-sorted list, and each group
            // keeps that sorted order.
            if (string.IsNullOrWhiteSpace(SearchItem))
            {
                var groupedNationalities = new List<GroupingService<string, CountryEntity>>((from data
                                                                                             in Countries.Countries.OrderBy(x => x.CountryName)
                                                                                             group data by
                                                                                             data.CountryName[0].ToString().ToUpperInvariant()
                                                                                                 into mediaGrouping
                                                                                                 select new GroupingService<string, CountryEntity>(mediaGrouping.Key, mediaGrouping)));
                GroupedNationalities = new SmartObservableCollection<GroupingService<string, CountryEntity>>(groupedNationalities);
                return;
            }

            // The filter is a case-insensitive substring match on CountryName, applied before
            // sorting and grouping. For example, SearchItem "AN" keeps "France" and "Japan" and
            // gives groups "F" and "J". The search text is not trimmed, so leading or trailing
            // spaces take part in the match.
            var groupedNationalities1 = new List<GroupingService<string, CountryEntity>>((from data in (from x in Countries.Countries where x.CountryName.ToLower().Contains(SearchItem.ToLower()) select x).OrderBy(x => x.CountryName)
                                                                                          group data by
                                                                                          data.CountryName[0].ToString().ToUpperInvariant()
                                                                                              into mediaGrouping
                                                                                              select new GroupingService<string, CountryEntity>(mediaGrouping.Key, mediaGrouping)));
            GroupedNationalities = new SmartObservableCollection<GroupingService<string, CountryEntity>>(groupedNationalities1);


        }

        /// <summary>
        /// Gets the get nationality command.
        /// </summary>
        /// <value>The get nationality command.</value>
        public DelegateCommand<CountryEntity> GetNationalityCommand
        {
            get { return _GetNationalityCommand ?? (_GetNationalityCommand = new DelegateCommand<CountryEntity>(ExecuteGetNationalityCommand)); }
        }

        /// <summary>
        /// Executes the get nationality command.
        /// </summary>
        private async void ExecuteGetNationalityCommand(CountryEntity obj)
        {
            // The command parameter is passed back unchanged under "CountryItem", together with
            // the flag, so the opening page receives the picked entity itself.
            IsFromNationalityPopUp = true;
            var param = new NavigationParameters();
            param.Add("CountryItem", obj);
            param.Add("IsFromNationalityPopUp", IsFromNationalityPopUp);
            await NavigationService.PopupGoBackAsync(param, false);
        }

        /// <summary>
        /// Gets the close menu command.
        /// </summary>
        /// <value>The close menu command.</value>
        public DelegateCommand CloseMenuCommand
        {
            get { return _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand)); }
        }

        /// <summary>
        /// Executes the close menu command.
        /// </summary>
        private async void ExecuteCloseMenuCommand()
        {
            // Closing without a pick sends only the flag, so the caller can tell a dismissal from
            // a selection by the absence of "CountryItem".
            IsFromNationalityPopUp = true;
            var param = new NavigationParameters();
            param.Add("IsFromNationalityPopUp", IsFromNationalityPopUp);
            await NavigationService.PopupGoBackAsync(param, false);
        }

        #endregion

        #region INavigatedAware

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // A missing key keeps whatever Countries is already held, and that value then goes
            // through the same emptiness check below.
            if (parameters.ContainsKey("CountriesListToNationalityPopUp"))
            {
                Countries = (CountriesEntity)(object)parameters["CountriesListToNationalityPopUp"];
            }

            // Null or empty input shows a retry alert and closes through the same path as the
            // close button. Grouping is skipped, so GroupedNationalities stays as it was. The
            // alert call is not awaited, so closing starts right after the alert is requested.
            if (Countries == null || Countries.Countries.Count.Equals(0))
            {
                PageDialogService.DisplayAlertAsync(string.Empty, "Please try again later", "OK");
                ExecuteCloseMenuCommand();
                return;
            }

            // Same grouping as the empty-search branch of ExecuteSearchItemCommand, so the first
            // display matches what clearing the search shows.
            var groupedNationalities = new List<GroupingService<string, CountryEntity>>((from data
                                                                    in Countries.Countries.OrderBy(x => x.CountryName)
                                                                    group data by
                                                                         data.CountryName[0].ToString().ToUpperInvariant()
                                                                         into mediaGrouping
                                                                         select new GroupingService<string, CountryEntity>(mediaGrouping.Key, mediaGrouping)));
            GroupedNationalities = new SmartObservableCollection<GroupingService<string, CountryEntity>>(groupedNationalities);
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }

        #endregion

    }
}
