/*
 * Backs a popup where the user picks an office from a list that the opening page passes in.
 * OnNavigatingTo reads that list, sorts it by Location into sorted, and shows it through Offices.
 * Each run of the search command rebuilds Offices from sorted, so sorted stays the unfiltered
 * master copy. Picking an office closes the popup and sends that office back as a navigation
 * parameter, while the close command returns without one.
 */
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Settings;
using MelviRix.Entities.CommonEntities.Office;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using MelviRix.Common.PageTimeoutService;
using Prism.Plugin.Popups;
using MelviRix.Common.FileServices;

namespace MelviRix.ViewModels.PopUpViewModels
{
    public class OfficePopUpViewModel : BaseViewModel
    {
        string _SearchItem;
        OfficesEntity _OfficesContainer;

        SmartObservableCollection<OfficeEntity> _Offices;

        DelegateCommand _SearchItemCommand;
        DelegateCommand<OfficeEntity> _GetOfficeCommand;
        DelegateCommand _CloseMenuCommand;
        #region #ctor
        public OfficePopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IConversationManager conversationManager,
             IAnnouncementManager announcementManager, IPinStorage pinStorage,
             ISettings settings, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture) 
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings,
                  notificationRegistrationService, pageTimeoutService, picture)
        {

        }
        #endregion

        #region -- Public Properties --
        public string SearchItem
        {
            get { return _SearchItem; }
            set { SetProperty(ref _SearchItem, value); }
        }

        public OfficesEntity OfficesContainer
        {
            get { return _OfficesContainer; }
            set { SetProperty(ref _OfficesContainer, value); }
        }

        public SmartObservableCollection<OfficeEntity> Offices
        {
            get { return _Offices; }
            set { SetProperty(ref _Offices, value); }
        }

        /// <summary>
        /// Full office list ordered by Location. Search results are always derived from it rather
        /// than from Offices, so clearing the search can restore every entry.
        /// </summary>
        public List<OfficeEntity> sorted { get; set; }



        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public DelegateCommand SearchItemCommand => _SearchItemCommand ?? (_SearchItemCommand = new DelegateCommand(ExecuteSearchItemCommand));

        void ExecuteSearchItemCommand()
        {
            // An empty or whitespace-only search shows the whole sorted list again; sorted must
            // already have been filled by OnNavigatingTo.
            if(string.IsNullOrWhiteSpace(SearchItem))
            {
                Offices = new SmartObservableCollection<OfficeEntity>(sorted);
            }
            else
            { 
            // Matching is a case-insensitive substring test on Location. With SearchItem "lon",
            // the Locations "London" and "Barcelona" both lowercase to strings containing "lon",
            // so both stay and appear in the order Barcelona, London.
            Offices = new SmartObservableCollection<OfficeEntity>(sorted.Where(o => o.Location.ToLower().Contains(SearchItem.ToLower())).OrderBy(o => o.Location).ToList());
           }
        }

        public DelegateCommand<OfficeEntity> GetOfficeCommand => _GetOfficeCommand ?? (_GetOfficeCommand = new DelegateCommand<OfficeEntity>(ExecuteGetOfficeCommand));

        async void ExecuteGetOfficeCommand(OfficeEntity obj)
        {
            var parameters = new NavigationParameters();
            // The chosen office travels back under the key SelectedOffice, and obj is passed on
            // exactly as the command parameter supplied it.
            parameters.Add("SelectedOffice", obj);

            await NavigationService.PopupGoBackAsync(parameters);
        }

        public DelegateCommand CloseMenuCommand => _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand));

        async void ExecuteCloseMenuCommand()
        {
            // Closes without parameters, so no SelectedOffice key reaches the caller.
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
            // Without the ContainerOffices key nothing is loaded, and sorted and Offices stay
            // unset. The value must be an OfficesEntity, or the cast throws.
            if (parameters.ContainsKey("ContainerOffices"))
            {
                OfficesContainer = (OfficesEntity)parameters["ContainerOffices"];
                // Sorting once here gives both the search and its reset an ordered list to reuse.
                sorted = OfficesContainer.result.OrderBy(o => o.Location).ToList();

                Offices = new SmartObservableCollection<OfficeEntity>(sorted);
            }
        }

        #endregion

    }
}
