/*
 * Builds a fixed, five-entry menu whose titles and descriptions come from localized message keys,
 * and binds every entry to one shared command. Running that command shows a busy state for half a
 * second, then publishes the entry's page string on CustomNavigateEvent, leaving the navigation
 * itself to that event's subscribers. The constructor also subscribes to MainMenuParametersEvent,
 * whose payload fills the private name and ID fields and rebuilds DisplayedName. The Prism
 * navigation callbacks do no work.
 */
using System;
using System.Collections.Generic;
using MelviRix.Events;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using MelviRix.Helpers;
using MelviRix.Entities;
using MelviRix.Models;
using MelviRix.Views;
using MelviRix.APIService;
using Xamarin.Forms;
using System.Threading.Tasks;
using MelviRix.Common.Settings;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.LocalStorage;

namespace MelviRix.ViewModels
{
    public partial class MenuViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {
		/// <summary>
		/// These start empty and are changed only by UpdateParameters, so until a payload arrives
		/// DisplayedName composes to a single space.
		/// </summary>
		string FirstName = string.Empty;
        string LastName = string.Empty;
        string DisplayedName = string.Empty;
        string SeafarerNo = string.Empty;
        string UserName = string.Empty;
        string ProfileImage = string.Empty;
        string CountryCode = string.Empty;
        string DisplayID = string.Empty;

        bool? IsApplicant = null;
        /// <summary>
        /// Raised through SetProperty so bound views see the change; it is true for the 500 ms
        /// pause of each menu tap.
        /// </summary>
        bool _isBusy = false;
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

		DelegateCommand<string> _menuCommand;
        INavigationService _navigationService;
        IEventAggregator _eventAggregator;
        IMessageHelper _messageHelper;
        IPinStorage _pinStorage;
        ISettings _settings;

        List<MenuItems> _menuList;
        public List<MenuItems> MenuList
        {
            get => _menuList;
            set => SetProperty(ref _menuList, value);
        }

        /// <summary>
        /// Created on first access and cached, so every menu item shares this one command instance;
        /// the constructor's first reference creates it.
        /// </summary>
        public DelegateCommand<string> MenuCommand => _menuCommand ?? (_menuCommand = new DelegateCommand<string>(ExecuteMenuNavigate));
        /// <summary>
        /// The string argument is published unchanged; this method does not navigate itself.
        /// </summary>
        async void ExecuteMenuNavigate(string page)
        {
            IsBusy = true;

			// Keeps IsBusy true for at least 500 ms before publishing; IsBusy is cleared only
			// after Publish returns.
			await Task.Delay(500);
            _eventAggregator.GetEvent<CustomNavigateEvent>().Publish(page);
            IsBusy = false;
        }

        public MenuViewModel(INavigationService navigationService,
                             IEventAggregator eventAggregator,
                             IMessageHelper messageHelper,
                             IPinStorage pinStorage,
                             ISettings settings)
        {
          
            _navigationService = navigationService;
            _eventAggregator = eventAggregator;
            _messageHelper = messageHelper;
            _pinStorage = pinStorage;
            _settings = settings;

            // The order of the Add calls is the order in which the entries are listed. Label keys
            // are not paired in sequence: the fourth entry uses 011 for its title and 010 for its
            // description.
            var menuItems = new List<MenuItems>();

            menuItems.Add(new MenuItems()
            {
                Icon = "\uF364",
                Title = _messageHelper.GetMessage("MAIN_MENU_ITEM_LABEL_001"),
                Description = _messageHelper.GetMessage("MAIN_MENU_ITEM_LABEL_002"),
                Page = "PersonalDetails",
                NavigateCommand = MenuCommand
            });
            menuItems.Add(new MenuItems()
            {
                Icon = "\uF294",
                Title = _messageHelper.GetMessage("MAIN_MENU_ITEM_LABEL_003"),
                Description = _messageHelper.GetMessage("MAIN_MENU_ITEM_LABEL_004"),
                Page = "Payroll",
                NavigateCommand = MenuCommand
            });
            menuItems.Add(new MenuItems()
            {
                Icon = "\uF2F8",
                Title = _messageHelper.GetMessage("MAIN_MENU_ITEM_LABEL_005"),
                Description = _messageHelper.GetMessage("MAIN_MENU_ITEM_LABEL_006"),
                Page = "SeafarerSeaServiceMenuView",
                NavigateCommand = MenuCommand
            });
            menuItems.Add(new MenuItems()
            {
                Icon = "\uF1FE",
                Title = _messageHelper.GetMessage("MAIN_MENU_ITEM_LABEL_011"),
                Description = _messageHelper.GetMessage("MAIN_MENU_ITEM_LABEL_010"),
                Page = "DocumentList",
                NavigateCommand = MenuCommand
            });
            menuItems.Add(new MenuItems()
            {
                Icon = "\uF1C6",
                Title = _messageHelper.GetMessage("MAIN_MENU_ITEM_LABEL_007"),
                Description = _messageHelper.GetMessage("MAIN_MENU_ITEM_LABEL_008"),
                Page = "ConversationList",
                NavigateCommand = MenuCommand
            });
           
            
            // Assigned once through the property so change notification fires for the bound list.
            MenuList = menuItems;
            Analytics.TrackEvent("Menu Page has been accessed");

            // Subscribing here means the fields are filled only by events published after this
            // view model exists.
            _eventAggregator.GetEvent<MainMenuParametersEvent>().Subscribe(UpdateParameters);
        }

        void UpdateParameters(MainMenuEntity obj)
        {
            if(obj != null)
            {
               FirstName = obj.FirstName;
               LastName = obj.LastName;
               UserName = obj.UserName;
               SeafarerNo = obj.SeafarerID;
               ProfileImage = obj.ProfileImage;
               DisplayedName = obj.DisplayedName;
               CountryCode = obj.CountryCode;
               DisplayID = obj.DisplayID;
            }
            // Always overwrites DisplayedName, so the payload's own DisplayedName is replaced. For
            // example, "Ana" and "Cruz" give "Ana Cruz", while a null payload rebuilds the name
            // from the previous values.
            DisplayedName = $"{FirstName} {LastName}";
        }

        /// <summary>
        /// Menu state comes only from the constructor and the event subscription, not from
        /// navigation parameters.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
           
        }
    }
}
