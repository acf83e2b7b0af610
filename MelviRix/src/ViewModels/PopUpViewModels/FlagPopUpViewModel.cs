/*
 * A popup view model that receives a flag list through navigation and shows it grouped by the
 * upper-cased first letter of each FlagState, in sorted order. It filters the list by a
 * case-insensitive substring search and returns the chosen flag to the page beneath.
 * OnNavigatingTo stores FlagListContainer and builds the first GroupedFlags. SearchItemCommand
 * rebuilds GroupedFlags from that same container, so it needs the container to be set first.
 * GetFlagCommand and CloseMenuCommand both pop the popup, the first with the chosen flag and the
 * second with null parameters.
 */
using System;
using System.Linq;
using MelviRix.Common.CommonServices.Grouping;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.CommonEntities.Flag;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels.PopUpViewModels
{
    public class FlagPopUpViewModel : BaseViewModel
    {
        string _SearchItem;
        /// <summary>
        /// Holds the full, unfiltered flag list, so every search starts again from all flags rather
        /// than from the last result.
        /// </summary>
        FlagsEntity _FlagListContainer;
        SmartObservableCollection<GroupingService<string, FlagEntity>> _GroupedFlags;

        public FlagPopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService,
            INotificationManager notificationManager, IConversationManager conversationManager, IAnnouncementManager announcementManager, IPinStorage pinStorage, 
            ISettings settings, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager,
                announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
        }

        public string SearchItem
        {
            get { return _SearchItem; }
            set { SetProperty(ref _SearchItem, value); }
        }

        public FlagsEntity FlagListContainer
        {
            get { return _FlagListContainer; }
            set { SetProperty(ref _FlagListContainer, value); }
        }

        public SmartObservableCollection<GroupingService<string, FlagEntity>> GroupedFlags
        {
            get => _GroupedFlags;
            set => SetProperty(ref _GroupedFlags, value);
        }

        DelegateCommand _SearchItemCommand;
        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public DelegateCommand SearchItemCommand => _SearchItemCommand ?? (_SearchItemCommand = new DelegateCommand(ExecuteSearchItemCommand));

        private void ExecuteSearchItemCommand()
        {
            // A null, empty or whitespace search shows every flag; any other text keeps only flags
            // whose FlagState contains it, ignoring case.
            if (string.IsNullOrWhiteSpace(SearchItem))
            {
                // Sorting comes before grouping so that GroupBy, which keeps first-seen order,
                // yields groups in alphabetical order with sorted members. For example, "bahamas",
                // "Belize" and "Malta" give group "B" holding bahamas and Belize, then group "M"
                // holding Malta. Each FlagState must be non-null and non-empty, because its first
                // character is read for the key.
                GroupedFlags =
                    new SmartObservableCollection<GroupingService<string, FlagEntity>>(
                        FlagListContainer.Flags
                            .OrderBy(x => x.FlagState)
                            .GroupBy(x => x.FlagState[0].ToString().ToUpperInvariant())
                            .Select(x => new GroupingService<string, FlagEntity>(x.Key, x))
                            .ToList());
            }
            else
            {
                // The filter runs before sorting and grouping, so empty letter groups never
                // appear. For example, searching "an" for Panama and Malta leaves a single group
                // "P" holding Panama.
                GroupedFlags =
                    new SmartObservableCollection<GroupingService<string, FlagEntity>>(
                        FlagListContainer.Flags
                            .Where(x => x.FlagState.ToLower().Contains(SearchItem.ToLower()))
                            .OrderBy(x => x.FlagState)
                            .GroupBy(x => x.FlagState[0].ToString().ToUpperInvariant())
                            .Select(x => new GroupingService<string, FlagEntity>(x.Key, x))
                            .ToList());
            }
        }

        DelegateCommand<FlagEntity> _GetFlagCommand;
        public DelegateCommand<FlagEntity> GetFlagCommand =>
            _GetFlagCommand ?? (_GetFlagCommand = new DelegateCommand<FlagEntity>(ExecuteGetFlagCommand));

        async void ExecuteGetFlagCommand(FlagEntity obj)
        {
            var navigationParameter = new NavigationParameters
            {
                { "ApplicantSeaServiceFlagSelected", obj }
            };

            // The selected flag is passed back under "ApplicantSeaServiceFlagSelected" for the
            // calling page to read.
            await NavigationService.PopupGoBackAsync(navigationParameter, false);
        }

        DelegateCommand _CloseMenuCommand;
        public DelegateCommand CloseMenuCommand =>
            _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand));

        async  void ExecuteCloseMenuCommand()
        {
            // Null parameters mean the page beneath receives no selection.
            await NavigationService.PopupGoBackAsync(null, false);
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

            // When the key is absent, nothing is loaded, and FlagListContainer and GroupedFlags
            // keep their earlier values.
            if (parameters.ContainsKey("ApplicantSeaServiceFlags"))
            {
                FlagListContainer = (FlagsEntity)parameters["ApplicantSeaServiceFlags"];

                // The whole collection is replaced rather than edited, and SetProperty raises the
                // change notification for the bound list.
                GroupedFlags =
                    new SmartObservableCollection<GroupingService<string, FlagEntity>>(
                        FlagListContainer.Flags
                            .OrderBy(x => x.FlagState)
                            .GroupBy(x => x.FlagState[0].ToString().ToUpperInvariant())
                            .Select(x => new GroupingService<string, FlagEntity>(x.Key, x))
                            .ToList());
            }
        }
    }
}
