/*
 * Backs a popup that lists ranks, narrows them with a search string and hands the chosen rank back
 * to the page that opened it. OnNavigatingTo clears the three origin flags. It then fills Ranks
 * for display and ContainerRankList as the unfiltered source, from whichever parameter key the
 * caller supplied. The search command rebuilds Ranks from ContainerRankList. The selection command
 * stores the rank under a key chosen by the same origin flags and closes the popup. Searching
 * needs ContainerRankList to have been set during navigation first.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using MvvmHelpers;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.Constants;
using MelviRix.Entities.CommonEntities.Ranks;
using MelviRix.Helpers;
using MelviRix.Views.PopUp;
using Prism.AppModel;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using MelviRix.Common.Settings;
using MelviRix.Common.LocalStorage;
using MelviRix.PushNotification.Services;
using MelviRix.Common.PageTimeoutService;
using System.Collections.Generic;
using MelviRix.Common.FileServices;
using MelviRix.Managers.Notification;
using MelviRix.Managers.Conversation;
using MelviRix.Managers;

namespace MelviRix.ViewModels.PopUpViewModels
{
	public class RankPopUpViewModel : BaseViewModel
	{
       
        public RankPopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService,
            INotificationManager notificationManager, IConversationManager conversationManager, 
            IAnnouncementManager announcementManager, IPinStorage pinStorage, ISettings settings,
            INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService,IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService,picture)
        {
        }
	
        /// <summary>
        /// This will get if its from Documents Rank
        /// </summary>
        public bool IsFromDocuments { get; set; }

        /// <summary>
        /// Backing field of the bound list; it is replaced with a new collection on every search
        /// rather than edited in place.
        /// </summary>
        private SmartObservableCollection<RankEntity> _Ranks;
        /// <summary>
        /// This property will contain ranks
        /// </summary>
        public SmartObservableCollection<RankEntity> Ranks
        {
            get => _Ranks;
            set => SetProperty(ref _Ranks, value);
        }

        /// <summary>
        /// Unfiltered source kept from navigation; searches always filter this list, not Ranks, so
        /// widening a search after narrowing it brings back the removed ranks.
        /// </summary>
        public List<RankEntity> ContainerRankList { get; set; }

        private string _SearchItem;
        /// <summary>
        /// Search Item is a variable to hold the search entry of the user
        /// </summary>
        public string SearchItem { set { SetProperty(ref _SearchItem, value); } get { return _SearchItem; } }

        /// <summary>
        /// Read only when IsFromOtherInformation is true, and not reset in OnNavigatingTo, so it
        /// keeps its earlier value when the parameter is absent.
        /// </summary>
        public bool IsPreferredPosition { get; set; }

        public bool IsLowestPosition { get; set; }

        public bool IsFromOtherInformation { get; set; }
        
        public bool IsFromJob { get; set; }

        private DelegateCommand _SearchItemCommand;
        /// <summary>
        /// This method is use to search the ranks
        /// </summary>
        public DelegateCommand SearchItemCommand =>
            _SearchItemCommand ?? (_SearchItemCommand = new DelegateCommand(ExecuteSearchItemCommand));

        /// <summary>
        /// A blank or whitespace search shows the whole list sorted by name; otherwise it matches a
        /// case-insensitive substring, so "eng" keeps "Chief Engineer". The first list shown after
        /// navigation keeps the order it arrived in, and only lists built here are sorted.
        /// </summary>
        private void ExecuteSearchItemCommand()
        {
            if (String.IsNullOrWhiteSpace(SearchItem))
            {
                var sortedRanks = ContainerRankList.OrderBy(x => x.RankName).ToList();
                Ranks = new SmartObservableCollection<RankEntity>(sortedRanks);
            }
            else
            {
                // Sorting before filtering yields the same order as filtering first, because Where
                // keeps the sorted order.
                var SearchResult = ContainerRankList.OrderBy(x => x.RankName).Where(x => x.RankName.ToLower().Contains(SearchItem.ToLower())).ToList();
                Ranks = new SmartObservableCollection<RankEntity>(SearchResult);
            }
        }


        private DelegateCommand<RankEntity> _GetRankCommand;
        /// <summary>
        /// This method is use to get selected rank
        /// </summary>
        public DelegateCommand<RankEntity> GetRankCommand =>
            _GetRankCommand ?? (_GetRankCommand = new DelegateCommand<RankEntity>(ExecuteGetRankCommand));

        /// <summary>
        /// Picks the return key by checking the origin flags in a fixed order: other information,
        /// then job, then documents, then the sea-service default. If more than one flag is true,
        /// the first in this order wins.
        /// </summary>
        private async void ExecuteGetRankCommand(RankEntity obj)
        {
            var navigationparameter = new NavigationParameters();

            if (IsFromOtherInformation)
            {
                // These flags are added only when true, so the receiving page must treat a missing
                // key as false.
                if (IsPreferredPosition)
                {
                    navigationparameter.Add(ParameterKeys.IsPreferredPosition, IsPreferredPosition);
                }

                if (IsLowestPosition)
                {
                    navigationparameter.Add(ParameterKeys.IsLowestPosition, IsLowestPosition);
                }

                navigationparameter.Add(ParameterKeys.SelectedPosition, obj);
            }
            else if (IsFromJob)
            {
                // Tells the job page that the value coming back is a rank.
                navigationparameter.Add(ParameterKeys.IsFrom, "Rank");
                navigationparameter.Add(ParameterKeys.SelectedRank, obj);
            }
            else if (IsFromDocuments)
            {
                 navigationparameter.Add(ParameterKeys.SelectedRank, obj);
            }
            else
            {
                // Fallback when no origin flag is set, matching the ApplicantSeaServiceRanks
                // source list.
                navigationparameter.Add(ParameterKeys.ApplicantSeaServiceRankSelected, obj);
            }

            // Closes the popup and passes the parameters to the page beneath it.
            await NavigationService.PopupGoBackAsync(navigationparameter);
        }


        private DelegateCommand _CloseMenuCommand;
        /// <summary>
        /// This is a function to handle close the popup
        /// </summary>
        public DelegateCommand CloseMenuCommand =>
            _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand));

        private async void ExecuteCloseMenuCommand()
        {
            // Closes without parameters, so the calling page receives no selection.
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

        /// <summary>
        /// Later blocks overwrite Ranks and ContainerRankList from earlier ones. For example, if
        /// both ApplicantSeaServiceRanks and IsFromJob with RanksContainer are present, the job
        /// list is the one shown.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Starts with an empty list so the bound collection is not null when no ranks key is
            // supplied.
            Ranks = new SmartObservableCollection<RankEntity>();

            // Cleared so that a flag missing from these parameters reads false instead of a value
            // from an earlier navigation.
            IsFromOtherInformation = false;
            IsFromJob = false;
            IsFromDocuments = false;

            if (parameters.ContainsKey(ParameterKeys.ApplicantSeaServiceRanks))
            {
                // The local variable shadows the property, so the property is reached through
                // this.Ranks.
                RanksEntity Ranks = (RanksEntity)parameters[ParameterKeys.ApplicantSeaServiceRanks];

                this.Ranks = new SmartObservableCollection<RankEntity>(Ranks.Ranks);
                ContainerRankList = Ranks.Ranks;

            }

            if (parameters.ContainsKey(ParameterKeys.IsFromOtherInformation))
            {
                IsFromOtherInformation = (bool)parameters[ParameterKeys.IsFromOtherInformation];

            }

            // RanksContainer is shared by the other-information and job callers; it is read only
            // when the matching flag arrived true.
            if (IsFromOtherInformation && parameters.ContainsKey(ParameterKeys.RanksContainer))
            {
                RanksEntity ranks = (RanksEntity)parameters[ParameterKeys.RanksContainer];

                Ranks = new SmartObservableCollection<RankEntity>(ranks.Ranks);
                ContainerRankList = ranks.Ranks;
                //set preferred position bool

                if (parameters.ContainsKey(ParameterKeys.IsPreferredPosition))
                {
                    IsPreferredPosition = (bool)parameters[ParameterKeys.IsPreferredPosition];
                }

                    
                if (parameters.ContainsKey(ParameterKeys.IsLowestPosition))
                {
                     IsLowestPosition = (bool)parameters[ParameterKeys.IsLowestPosition];
                }

            }

            //Job
            if (parameters.ContainsKey(ParameterKeys.IsFromJob))
            {
                IsFromJob = (bool)parameters[ParameterKeys.IsFromJob];
            }
            if (IsFromJob && parameters.ContainsKey(ParameterKeys.RanksContainer))
            {
                RanksEntity ranks = (RanksEntity)parameters[ParameterKeys.RanksContainer];
                Ranks = new SmartObservableCollection<RankEntity>(ranks.Ranks);
                ContainerRankList = ranks.Ranks;
            }

            //Documents
            if (parameters.ContainsKey(ParameterKeys.IsFromDocuments))
            {
                IsFromDocuments = (bool)parameters[ParameterKeys.IsFromDocuments];
            }

            // The documents caller uses the separate ContainerRanks key.
            if (IsFromDocuments && parameters.ContainsKey(ParameterKeys.ContainerRanks))
            {
                RanksEntity ranks = (RanksEntity)parameters[ParameterKeys.ContainerRanks];
                Ranks = new SmartObservableCollection<RankEntity>(ranks.Ranks);
                ContainerRankList = ranks.Ranks;
            }
        }
    }
}
