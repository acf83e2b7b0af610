/*
 * Backs a popup that lists office locations, filters them by typed text and hands the chosen one
 * back to the page that opened it. The opening page supplies the list under the key
 * CalendarCountry. The whole list is kept in TempOfficeLocation, while OfficeLocations holds what
 * the view shows. Each search rebuilds OfficeLocations from the whole list, so filters never build
 * on one another. Picking an item closes the popup and passes it back under SelectedCountry, while
 * the close command passes nothing.
 */
using MelviRix.Common;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Entities.CommonEntities.CalendarAppointment;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;


using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using System.Linq;
using MelviRix.APIService;
using MelviRix.Entities.CommonEntities;
using System;
using System.Collections.ObjectModel;
using MvvmHelpers;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace MelviRix.ViewModels.CalendarViewModels
{
    public class CalendarCountryPopUpViewModel : BaseViewModel
    {

        private ObservableCollection<Result> _officeLocations;
        /// <summary>
        /// Full unfiltered list that every search starts from; in this code it is set only when the
        /// popup is navigated to.
        /// </summary>
        private ObservableCollection<Result> _tempOfficeLocation;
        public ObservableCollection<Result> OfficeLocations
        {
            get { return _officeLocations; }
            set
            {
                SetProperty(ref _officeLocations, value);

            }
        }
        public ObservableCollection<Result> TempOfficeLocation
        {
            get { return _tempOfficeLocation; }
            set
            {
                SetProperty(ref _tempOfficeLocation, value);

            }
        }


        public CalendarCountryPopUpViewModel(INavigationService navigationService, 
            IPageDialogService pageDialogService, 
            IMessageHelper messageHelperService, 
            INotificationManager notificationManager, 
            IConversationManager conversationManager, 
            IAnnouncementManager announcementManager, 
            IPinStorage pinStorage, 
            ISettings settings, 
            INotificationRegistrationService notificationRegistrationService, 
            IPageTimeoutService pageTimeoutService, 
            IPicture picture) : base(navigationService, 
                pageDialogService, 
                messageHelperService, 
                notificationManager,
                conversationManager,
                announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {

        }

        private string _SearchItem;
        public string SearchItem
        {
            get { return _SearchItem; }
            set
            {
                SetProperty(ref _SearchItem, value);

            }
        }
        DelegateCommand _SearchItemCommand;
        public DelegateCommand SearchItemCommand =>
                 _SearchItemCommand ?? (_SearchItemCommand = new DelegateCommand(ExecuteSearchItemCommand));

        /// <summary>
        /// TempOfficeLocation must already be loaded by OnNavigatingTo, since it is read without a
        /// check. Blank or whitespace-only text restores the full list. Otherwise matching ignores
        /// case because both sides are lowered, so "par" keeps "Paris" and "Parma" and drops
        /// "Lyon". Both branches sort by Location, which the first list shown is not.
        /// </summary>
        void ExecuteSearchItemCommand()
        {
            if (String.IsNullOrWhiteSpace(SearchItem))
            {
                List<Result> list = TempOfficeLocation.OrderBy(x => x.Location).ToList();
                OfficeLocations = new ObservableCollection<Result>(list);
            }
            else
            {
                List<Result> list = TempOfficeLocation.Where(x => x.Location.ToLower().Contains(SearchItem.ToLower())).OrderBy(x => x.Location).ToList();
                OfficeLocations = new ObservableCollection<Result>(list);
            }

        }

        DelegateCommand<Result> _getCountry;
        public DelegateCommand<Result> GetCountry =>
                 _getCountry ?? (_getCountry = new DelegateCommand<Result>(ExecuteGetCountryCommand));

        /// <summary>
        /// The opening page reads the chosen item from the SelectedCountry parameter once the popup
        /// has closed.
        /// </summary>
        async void ExecuteGetCountryCommand(Result obj)
        {
            NavigationParameters brodcastParameter = new NavigationParameters();
            brodcastParameter.Add("SelectedCountry", obj);
            await NavigationService.PopupGoBackAsync(brodcastParameter);

        }

        DelegateCommand _CloseMenuCommand;
        public DelegateCommand CloseMenuCommand =>
                 _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand));

        /// <summary>
        /// Closes with no parameters, so the opening page receives no selection.
        /// </summary>
        async void ExecuteCloseMenuCommand()
        {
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
            if (parameters.ContainsKey("CalendarCountry"))
            {
                // The value must be a List<Result>; the as-cast yields null for any other type.
                var calendarcountryList = parameters["CalendarCountry"] as List<Result>;
                OfficeLocations = new ObservableCollection<Result>(calendarcountryList);
                // Both properties start out as the same collection. Searches assign a new
                // collection to OfficeLocations rather than editing this one, so
                // TempOfficeLocation stays the full list.
                TempOfficeLocation = OfficeLocations;
            }
        }
    }
}
