/*
 * Shows a searchable list of calendar persons in a popup and returns the chosen one to the page
 * that opened it. OnNavigatingTo copies the incoming "CalendarPerson" collection into TempPersons,
 * building each FullName, and then freezes that set into _allPersons. The search command rebuilds
 * TempPersons from _allPersons. Picking a person or closing pops the popup. A search run before
 * OnNavigatingTo finds nothing, because _allPersons is still empty.
 */
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.CommonEntities.CalendarAppointment;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace MelviRix.ViewModels.CalendarViewModels
{
    public class CalendarPersonPopUpViewModel : BaseViewModel
    {
        public CalendarPersonPopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IConversationManager conversationManager, IAnnouncementManager announcementManager, IPinStorage pinStorage, ISettings settings, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
        }

        /// <summary>
        /// Holds the collection exactly as the caller passed it. After OnNavigatingTo copies from
        /// it, no code in this class reads or changes it again.
        /// </summary>
        private ObservableCollection<CalendarPersonEntity> _persons;
        public ObservableCollection<CalendarPersonEntity> Persons
        {
            get { return _persons; }
            set { SetProperty(ref _persons, value); }
        }

        /// <summary>
        /// The list the popup shows. Each search replaces it with a new collection rather than
        /// editing it in place.
        /// </summary>
        private ObservableCollection<CalendarPersonEntity> _tempPersons;
        public ObservableCollection<CalendarPersonEntity> TempPersons
        {
            get { return _tempPersons; }
            set { SetProperty(ref _tempPersons, value); }
        }

        /// <summary>
        /// Unfiltered snapshot of the copies, set once per navigation. It starts as an empty array,
        /// so a search before navigation gives an empty list instead of failing.
        /// </summary>
        private CalendarPersonEntity[] _allPersons = new CalendarPersonEntity[0];

        private string _SearchItem;
        public string SearchItem
        {
            get { return _SearchItem; }
            set { SetProperty(ref _SearchItem, value); }
        }

        private DelegateCommand _SearchItemCommand;
        public DelegateCommand SearchItemCommand =>
            _SearchItemCommand ?? (_SearchItemCommand = new DelegateCommand(ExecuteSearchItemCommand));

        /// <summary>
        /// Matching is a case-insensitive substring test on FullName, and results are sorted by
        /// name. For example, "an" finds "Ann Lee" and "Jane Doe", listed in that order.
        /// </summary>
        void ExecuteSearchItemCommand()
        {
            // Blank or whitespace-only text shows every entry sorted by FullName. Clearing the box
            // therefore also sorts a list that at first kept the caller's order.
            if (string.IsNullOrWhiteSpace(SearchItem))
            {
                var sorted = _allPersons.OrderBy(x => x.FullName).ToList();
                TempPersons = new ObservableCollection<CalendarPersonEntity>(sorted);
            }
            else
            {
                // The filter reads the full set of copies, so each search starts from every entry
                // and clearing the text brings all of them back.
                var sorted = _allPersons.OrderBy(x => x.FullName).Where(x => x.FullName.ToLower().Contains(SearchItem.ToLower())).ToList();
                TempPersons = new ObservableCollection<CalendarPersonEntity>(sorted);
            }
        }
        private DelegateCommand<CalendarPersonEntity> _getPerson;
        public DelegateCommand<CalendarPersonEntity> GetPerson =>
            _getPerson ?? (_getPerson = new DelegateCommand<CalendarPersonEntity>(ExecuteGetPersonCommand));

        /// <summary>
        /// Sends back the clicked entry under "SelectedPerson". This is the copy made in
        /// OnNavigatingTo, not the caller's original object, so the receiver gets a new instance
        /// with the same names and AppointmentContactID.
        /// </summary>
        async void ExecuteGetPersonCommand(CalendarPersonEntity obj)
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("SelectedPerson", obj);
            await NavigationService.PopupGoBackAsync(parameters);
        }

        private DelegateCommand _CloseMenuCommand;
        public DelegateCommand CloseMenuCommand =>
            _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand));

        /// <summary>
        /// Closes with no parameters, so the opening page finds no "SelectedPerson" key.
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
            // Reset on each navigation so entries from an earlier opening never carry over.
            TempPersons = new ObservableCollection<CalendarPersonEntity>();
            if (parameters.ContainsKey("CalendarPerson"))
            {
                // A value of another type makes Persons null, so no entries are added. When the
                // key is absent, Persons keeps whatever it held before.
                Persons = parameters["CalendarPerson"] as ObservableCollection<CalendarPersonEntity>;
                if (Persons != null)
                {
                    foreach (var item in Persons)
                    {
                        // Copies only four fields and rebuilds FullName from the first and last
                        // names. "Jane" and "Doe" give "Jane Doe", and a null first name formats
                        // as empty, giving " Doe".
                        TempPersons.Add(new CalendarPersonEntity
                        {
                            FirstName = item.FirstName,
                            LastName = item.LastName,
                            FullName = string.Format("{0} {1}", item.FirstName, item.LastName),
                            AppointmentContactID = item.AppointmentContactID
                        });
                    }
                }
            }
            // Taken after the loop, so the snapshot holds exactly the copies shown. When no list
            // arrives, it is an empty array.
            _allPersons = TempPersons.ToArray();
        }
    }
}
