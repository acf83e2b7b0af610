/*
 * Shows a popup list of appointment users that can be searched by name and returns the chosen
 * entry to the caller. OnNavigatingTo takes the incoming collection, gives each item a display
 * label with its time range, and stores it in both AppointmentListing and TempAppointment. The
 * search command rebuilds AppointmentListing from TempAppointment, so TempAppointment stays the
 * full list across searches. Tapping an entry closes the popup and passes it back under
 * "SelectedAppointmentUser"; the close command pops without a selection. Searching relies on
 * OnNavigatingTo having set TempAppointment first.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.CommonEntities;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using MelviRix.Entities.CommonEntities.CalendarAppointment;
using MelviRix.Managers.Conversation;

namespace MelviRix.ViewModels.CalendarViewModels
{
    public class CalendarAppointmentPopUpViewModel : BaseViewModel
    {
        public CalendarAppointmentPopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
             IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            IPinStorage pinStorage, ISettings settings, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService,IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
        }
        /// <summary>
        /// The list the popup shows; searching swaps in a new collection rather than changing this
        /// one in place.
        /// </summary>
        private ObservableCollection<CalendarAppointmentUserEntity> _appointmentListing;
        public ObservableCollection<CalendarAppointmentUserEntity> AppointmentListing
        {
            set
            {
                SetProperty(ref _appointmentListing, value);
            }
            get
            {
                return _appointmentListing;
            }
        }
        /// <summary>
        /// Keeps the collection received on navigation; searches read from it but never replace it,
        /// so an empty search brings back every entry.
        /// </summary>
        private ObservableCollection<CalendarAppointmentUserEntity> _tempAppointment;
        public ObservableCollection<CalendarAppointmentUserEntity> TempAppointment
        {
            set
            {
                SetProperty(ref _tempAppointment, value);
            }
            get
            {
                return _tempAppointment;
            }
        }
        private string _SearchItem;
        public string SearchItem
        {
            set
            {
                SetProperty(ref _SearchItem, value);
            }
            get
            {
                return _SearchItem;
            }
        }
        private DelegateCommand _SearchItemCommand;
        public DelegateCommand SearchItemCommand =>
                _SearchItemCommand ?? (_SearchItemCommand = new DelegateCommand(ExecuteSearchItemCommand));
        /// <summary>
        /// Blank or whitespace text shows all entries sorted by TransactionName; any other text
        /// keeps the entries whose TransactionName contains it, ignoring case through ToLower, e.g.
        /// "lab" matches "Lab Test".
        /// </summary>
        void ExecuteSearchItemCommand()
        {
            if (String.IsNullOrWhiteSpace(SearchItem))
            {
                var result = TempAppointment.OrderBy(x => x.TransactionName).ToList();
                AppointmentListing = new ObservableCollection<CalendarAppointmentUserEntity>(result);
                return;
            }
            var tempList = TempAppointment.OrderBy(x => x.TransactionName).Where(x => x.TransactionName.ToLower().Contains(SearchItem.ToLower())).ToList();
            AppointmentListing = new ObservableCollection<CalendarAppointmentUserEntity>(tempList);
        }

        private DelegateCommand<CalendarAppointmentUserEntity> _getAppointment;
        public DelegateCommand<CalendarAppointmentUserEntity> GetAppointment =>
                _getAppointment ?? (_getAppointment = new DelegateCommand<CalendarAppointmentUserEntity>(ExecuteGetAppointmentCommand));
        /// <summary>
        /// Hands the tapped entry back to the page that opened the popup.
        /// </summary>
        async void ExecuteGetAppointmentCommand(CalendarAppointmentUserEntity obj)
        {
            var navigationParams = new NavigationParameters();
            navigationParams.Add("SelectedAppointmentUser", obj);
            await NavigationService.PopupGoBackAsync(navigationParams);
        }

        private DelegateCommand _CloseMenuCommand;
        public DelegateCommand CloseMenuCommand =>
                _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand));
        async void ExecuteCloseMenuCommand()
        {
            // Closes the popup without handing back a selection.
            await NavigationService.PopupGoBackAsync(null);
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
            // The listings are set only when this key is present; otherwise they keep whatever
            // values they had before.
            if (parameters.ContainsKey("AppointmentUser"))
            {
                AppointmentListing = parameters["AppointmentUser"] as ObservableCollection<CalendarAppointmentUserEntity>;
                foreach (CalendarAppointmentUserEntity item in AppointmentListing)
                {
                    // The label shows the start one minute earlier than stored, e.g.
                    // TransactionName "Checkup", StartTime 09:01 and EndTime 09:30 give "Checkup
                    // (09:00 AM - 09:30 AM)".
                    item.TransactionNameDisplay = $"{item.TransactionName} ({FormatTime(item.StartTime.Subtract(new TimeSpan(0, 1, 0)))} - {FormatTime(item.EndTime)})";
                }
                // This is the same collection object, so both properties share the labelled items.
                TempAppointment = AppointmentListing;
            }
        }

        /// <summary>
        /// Adds the span to today's midnight and prints it on a 12-hour clock with the current
        /// culture's AM/PM designator, e.g. 13:05 becomes "01:05 PM"; a span of a day or more moves
        /// into the next day, of which only the time is shown.
        /// </summary>
        string FormatTime(TimeSpan tempTime)
        {
            DateTime dateTime = DateTime.Today.Add(tempTime);
            return dateTime.ToString("hh:mm tt");
        }
    }
}
