/*
 * Backs a popup that lists schools or institutions, filters them by a search string and returns
 * the chosen one to the opening page. OnNavigatingTo takes an InstitutionsEntity from the
 * ContainerSchoolInstitutions parameter and sorts its result by InstitutionName into Sorted, which
 * it also displays. The search command rebuilds SchoolInsititutions from Sorted, and the selection
 * command returns the item under one key whatever the caller. Searching needs Sorted to have been
 * set during navigation first.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using MvvmHelpers;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.Constants;
using MelviRix.Entities.CommonEntities.Institution;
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
	public class SchoolInsititutionPopUpViewModel : BaseViewModel
	{
        public SchoolInsititutionPopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService,
            INotificationManager notificationManager, IConversationManager conversationManager, 
            IAnnouncementManager announcementManager, IPinStorage pinStorage, ISettings settings,
            INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService,IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService,pageTimeoutService,picture)
        {
        }


        private string _SearchItem;
        /// <summary>
        /// Search Item is a variable to hold the search entry of the user
        /// </summary>
        public string SearchItem { set { SetProperty(ref _SearchItem, value); } get { return _SearchItem; } }

        /// <summary>
        /// Kept as it was received; only its result list is read.
        /// </summary>
        private InstitutionsEntity _SchoolInsititutionContainer;
        /// <summary>
        /// This object will contain the container of school / insititution
        /// </summary>
        public InstitutionsEntity SchoolInsititutionContainer
        {
            get => _SchoolInsititutionContainer;
            set => SetProperty(ref _SchoolInsititutionContainer, value);
        }

        private SmartObservableCollection<InstitutionEntity> _SchoolInsititutions;

        /// <summary>
        /// This property will contain the list of school / insititution
        /// </summary>
        public SmartObservableCollection<InstitutionEntity> SchoolInsititutions
        {
            get => _SchoolInsititutions;
            set => SetProperty(ref _SchoolInsititutions, value);
        }


        /// <summary>
        /// Full list sorted once during navigation, and the source for every search and for
        /// resetting an empty search.
        /// </summary>
        public List<InstitutionEntity> Sorted { get; set; }

        private DelegateCommand _SearchItemCommand;
        /// <summary>
        /// This method is use to search the school / insititution
        /// </summary>
        public DelegateCommand SearchItemCommand =>
            _SearchItemCommand ?? (_SearchItemCommand = new DelegateCommand(ExecuteSearchItemCommand));

        /// <summary>
        /// A blank or whitespace search restores the full sorted list; otherwise it keeps names
        /// that contain the text regardless of case, so "uni" keeps "State University".
        /// </summary>
        private void ExecuteSearchItemCommand()
        {
            if (String.IsNullOrWhiteSpace(SearchItem))
            {
                SchoolInsititutions = new SmartObservableCollection<InstitutionEntity>(Sorted);
            }
            else
            {
                // Sorted is already in name order, so the OrderBy after filtering leaves the
                // sequence unchanged.
                SchoolInsititutions = new SmartObservableCollection<InstitutionEntity>(Sorted.Where(o => o.InstitutionName.ToLower().Contains(SearchItem.ToLower())).OrderBy(o => o.InstitutionName).ToList());
            }
        }


        private DelegateCommand<InstitutionEntity> _GetSchoolInstitutionCommand;
        /// <summary>
        /// This method is use to get selected school / insititution
        /// </summary>
        public DelegateCommand<InstitutionEntity> GetSchoolInstitutionCommand =>
            _GetSchoolInstitutionCommand ?? (_GetSchoolInstitutionCommand = new DelegateCommand<InstitutionEntity>(ExecuteGetSchoolInstitutionCommand));

        /// <summary>
        /// Unlike the rank popup, there is no origin flag, so every caller reads the selection
        /// under SelectedSchoolInstitution.
        /// </summary>
        private async void ExecuteGetSchoolInstitutionCommand(InstitutionEntity obj)
        {
            var navigationparameter = new NavigationParameters();

            

            navigationparameter.Add(ParameterKeys.SelectedSchoolInstitution, obj);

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
            // Closes without parameters, so the calling page gets no selection.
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
        /// If the container key is absent, Sorted and the displayed list keep their current values,
        /// which are null on a first navigation.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            if (parameters.ContainsKey(ParameterKeys.ContainerSchoolInstitutions))
            {
                SchoolInsititutionContainer = (InstitutionsEntity)parameters[ParameterKeys.ContainerSchoolInstitutions];
                // Sorting here makes the first view and a later empty-search reset show the same
                // alphabetical order.
                Sorted =  SchoolInsititutionContainer.result.OrderBy(o => o.InstitutionName).ToList();
                SchoolInsititutions = new SmartObservableCollection<InstitutionEntity>(Sorted);
            }
        }
    }
}
