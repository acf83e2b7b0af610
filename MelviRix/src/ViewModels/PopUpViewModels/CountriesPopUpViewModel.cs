/*
 * Shows a pop-up list of countries that the opening page passes in under the "ContainerCountries"
 * navigation parameter, grouped under the upper-cased first letter of each name. The search
 * command narrows that list by matching text against the names and rebuilds the groups. Picking a
 * country closes the pop-up and hands the chosen entity back under "SelectedCountry". The close
 * command leaves with no parameters. OnNavigatingTo must fill CountriesContainer before either
 * grouping path can run.
 */
using System.Linq;
using MelviRix.Common.CommonServices.Grouping;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Entities.CommonEntities;
using MelviRix.Entities.SeafarerProfile;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels.PopUpViewModels
{
    public class CountriesPopUpViewModel : BaseViewModel
    {
        public CountriesPopUpViewModel (INavigationService navigationService,
                IPageDialogService pageDialogService,
                MelviRix.Helpers.IMessageHelper messageHelperService,
                MelviRix.Managers.Notification.INotificationManager notificationManager,
                MelviRix.Managers.Conversation.IConversationManager conversationManager,
                MelviRix.Managers.IAnnouncementManager announcementManager,
                MelviRix.Common.LocalStorage.IPinStorage pinStorage,
                MelviRix.Common.Settings.ISettings settings,
                MelviRix.PushNotification.Services.INotificationRegistrationService notificationRegistrationService,                
                MelviRix.Common.PageTimeoutService.IPageTimeoutService pageTimeoutService,
                MelviRix.Common.FileServices.IPicture picture)            
                : base (navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            
        }

        string _SearchItem;

        /// <summary>
        /// Holds the search text only; setting it raises a change notification but does not filter,
        /// which happens when SearchItemCommand executes.
        /// </summary>
        public string SearchItem
        {
            get { return _SearchItem; }
            set { SetProperty(ref _SearchItem, value); }
        }

        /// <summary>
        /// Source list for every grouping pass; OnNavigatingTo replaces it each time the pop-up
        /// opens.
        /// </summary>
        CountriesEntity _CountriesContainer;

        public CountriesEntity CountriesContainer
        {
            get { return _CountriesContainer; }
            set { SetProperty(ref _CountriesContainer, value); }
        }

        /// <summary>
        /// Replaced with a new collection on every rebuild rather than edited in place, so the
        /// bound list refreshes through the property's change notification.
        /// </summary>
        SmartObservableCollection<GroupingService<string, CountryEntity>> _GroupedCountries;

        public SmartObservableCollection<GroupingService<string, CountryEntity>> GroupedCountries
        {
            get { return _GroupedCountries; }
            set { SetProperty(ref _GroupedCountries, value); }
        }

        DelegateCommand _SearchItemCommand;

        /// <summary>
        /// Created on first access and cached, so bindings always get the same command instance.
        /// </summary>
        public DelegateCommand SearchItemCommand => _SearchItemCommand ?? (_SearchItemCommand = new DelegateCommand (ExecuteSearchItemCommand));

        void ExecuteSearchItemCommand()
        {
            // An empty or whitespace-only search restores the full list, grouped the same way as
            // on opening.
            if (string.IsNullOrWhiteSpace(SearchItem))
            {
                // Sorting before grouping keeps groups and their members alphabetical: "Albania",
                // "Bahamas", "Algeria" become group "A" [Albania, Algeria] then group "B"
                // [Bahamas].
                var result = CountriesContainer.Countries.OrderBy(x => x.CountryName)
                                .GroupBy(x => x.CountryName[0].ToString().ToUpperInvariant())
                                .Select(x => new GroupingService<string, CountryEntity>(x.Key, x)).ToList();
                

                GroupedCountries = new SmartObservableCollection<GroupingService<string, CountryEntity>>(result);
            }
            else
            {
                // Lower-casing both sides makes the match case-insensitive, so "LAND" finds
                // "Finland" and "Ireland". Filtering before grouping means a letter with no
                // matches gets no group.
                var result = CountriesContainer.Countries
                                .Where(x => x.CountryName.ToLower().Contains(SearchItem.ToLower()))
                                .OrderBy(x => x.CountryName)
                                .GroupBy(x => x.CountryName[0].ToString().ToUpperInvariant())
                                .Select(x => new GroupingService<string, CountryEntity>(x.Key, x))
                                .ToList();

                GroupedCountries = new SmartObservableCollection<GroupingService<string, CountryEntity>>(result);
            }

        }

        DelegateCommand<CountryEntity> _GetCountryCommand;

        public DelegateCommand<CountryEntity> GetCountryCommand => _GetCountryCommand ?? (_GetCountryCommand = new DelegateCommand<CountryEntity> (ExecuteGetCountryCommand));

        /// <summary>
        /// The caller reads the chosen entity from the "SelectedCountry" key of the parameters it
        /// receives on return.
        /// </summary>
        void ExecuteGetCountryCommand(CountryEntity item)
        {
            var parameter = new NavigationParameters();
            parameter.Add("SelectedCountry",item);
            NavigationService.PopupGoBackAsync(parameter);
        }


        DelegateCommand _CloseMenuCommand;

        public DelegateCommand CloseMenuCommand => _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand (ExecuteCloseMenuCommand));

        /// <summary>
        /// Goes back with no parameters, so the caller finds no "SelectedCountry" entry.
        /// </summary>
        async void ExecuteCloseMenuCommand()
        {
            await NavigationService.PopupGoBackAsync();
        }

        public override void OnNavigatedFrom (NavigationParameters parameters)
        {
            base.OnNavigatedFrom (parameters);

        }

        public override void OnNavigatedTo (NavigationParameters parameters)
        {
            base.OnNavigatedTo (parameters);
        }

        public override void OnNavigatingTo (NavigationParameters parameters)
        {
            base.OnNavigatingTo (parameters);
            // Reset first so a missing parameter leaves an empty container rather than one from an
            // earlier opening; GroupedCountries is not rebuilt in that case.
            CountriesContainer = new CountriesEntity();
            if (parameters.ContainsKey("ContainerCountries"))
            {
                // The cast throws if the value under this key is not a CountriesEntity.
                CountriesContainer = (CountriesEntity)parameters["ContainerCountries"];

                var result = CountriesContainer.Countries.OrderBy(x => x.CountryName)
                                .GroupBy(x => x.CountryName[0].ToString().ToUpperInvariant())
                                .Select(x => new GroupingService<string, CountryEntity>(x.Key, x)).ToList();

                GroupedCountries = new SmartObservableCollection<GroupingService<string, CountryEntity>>(result);
            }
        }
    }
}
