/*
 * Shows a searchable list of calendar transactions in a popup and returns the chosen one to the
 * opener. OnNavigatingTo puts the incoming "CalendarTransaction" collection into both Transactions
 * and TempTransaction. Searches always filter TempTransaction and replace Transactions, so the
 * full list survives every search. Picking an entry pops the popup with a "SelectedTransaction"
 * parameter, and closing pops it with none.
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
    public class CalendarTransactionPopUpViewModel : BaseViewModel
    {
        public CalendarTransactionPopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IConversationManager conversationManager, IAnnouncementManager announcementManager, IPinStorage pinStorage, ISettings settings, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
        }

        /// <summary>
        /// The list the popup shows. It starts as the caller's own collection and is replaced by a
        /// new filtered collection on each search.
        /// </summary>
        private ObservableCollection<CalendarTransactionEntity> _transactions;
        public ObservableCollection<CalendarTransactionEntity> Transactions
        {
            get { return _transactions; }
            set { SetProperty(ref _transactions, value); }
        }

        /// <summary>
        /// The full set that searches run against. It keeps the caller's collection reference,
        /// because searches only reassign Transactions and never this.
        /// </summary>
        private ObservableCollection<CalendarTransactionEntity> _tempTransaction;
        public ObservableCollection<CalendarTransactionEntity> TempTransaction
        {
            get { return _tempTransaction; }
            set { SetProperty(ref _tempTransaction, value); }
        }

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
        /// Case-insensitive substring match on Name, with results sorted by Name. For example,
        /// "pay" finds "Payment" and "Repay" in that order. Blank text restores the whole list,
        /// sorted.
        /// </summary>
        void ExecuteSearchItemCommand()
        {
            if (string.IsNullOrWhiteSpace(SearchItem))
            {
                var sorted = TempTransaction.OrderBy(x => x.Name).ToList();
                Transactions = new ObservableCollection<CalendarTransactionEntity>(sorted);
            }
            else
            {
                var sorted = TempTransaction.OrderBy(x => x.Name).Where(x => x.Name.ToLower().Contains(SearchItem.ToLower())).ToList();
                Transactions = new ObservableCollection<CalendarTransactionEntity>(sorted);
            }
        }
        private DelegateCommand<CalendarTransactionEntity> _getCountry;
        public DelegateCommand<CalendarTransactionEntity> GetCountry =>
            _getCountry ?? (_getCountry = new DelegateCommand<CalendarTransactionEntity>(ExecuteGetCountryCommand));

        /// <summary>
        /// Returns the caller's own entity object, since this popup never copies entries.
        /// </summary>
        async void ExecuteGetCountryCommand(CalendarTransactionEntity obj)
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("SelectedTransaction", obj);
            await NavigationService.PopupGoBackAsync(parameters);
        }

        private DelegateCommand _CloseMenuCommand;
        public DelegateCommand CloseMenuCommand =>
            _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand));

        /// <summary>
        /// Closes without parameters, so no "SelectedTransaction" is sent back.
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
            if (parameters.ContainsKey("CalendarTransaction"))
            {
                // A value of another type makes both properties null. When the key is absent,
                // neither property is set.
                Transactions = parameters["CalendarTransaction"] as ObservableCollection<CalendarTransactionEntity>;
                // This assigns the same reference, not a copy. Until the first search, the popup
                // displays the caller's collection itself, in its original order.
                TempTransaction = Transactions;
            }
        }
    }
}
