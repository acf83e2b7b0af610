/*
 * Backs a help popup whose list of help items is chosen by a key the caller passes when navigating
 * to it. OnNavigatingTo asks the help information service for the matching list and stores it in
 * HelpList, and the close command simply pops the popup.
 */
using System;
using System.Collections.Generic;
using Prism.Navigation;
using Prism.Services;
using MelviRix.Helpers;
using Prism.Commands;
using Microsoft.AppCenter.Analytics;
using MelviRix.Helpers.HelpInfoHelper;
using MelviRix.Models.Help;
using Prism.Plugin.Popups;

namespace MelviRix.ViewModels
{
    public partial class HelpPopUpViewModel : BaseViewModel, INavigationAware
    {
        #region Private Variable

        private IHelpInformation _helpInformation;
        private INavigationService _navigationService;

        #endregion

        #region Constructor
        /// <summary>
        /// Keeps its own reference to the navigation service for closing the popup. Analytics
        /// records each construction.
        /// </summary>
        public HelpPopUpViewModel(INavigationService navigationService, IHelpInformation helpInformation)
        {
            _navigationService = navigationService;
            _helpInformation = helpInformation;

            //Analytics Tracking
            Analytics.TrackEvent("Help Pop up page has been accessed");
        }
        #endregion

        #region Public Variables

        List<HelpItems> _helpList;
        public List<HelpItems> HelpList
        {
            get { return _helpList; }
            set { SetProperty(ref _helpList, value); }
        }
        #endregion

        #region Command

        DelegateCommand _closeCommand;
        public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(ExecuteCancelCommand));
        #endregion

        #region Private Command Functions
        /// <summary>
        /// Runs as async void, so the command returns before the popup has closed. No parameters
        /// are sent back to the caller.
        /// </summary>
        private async void ExecuteCancelCommand()
        {
            await _navigationService.PopupGoBackAsync();
        }
        #endregion

        #region Overrides

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {

        }

        /// <summary>
        /// Checks every key in turn instead of stopping at the first match, so if several keys are
        /// present, the last in this order, PersonalDetailsHelp, wins. With none of them, HelpList
        /// keeps its previous value, which is null on first display. Only whether a key is present
        /// matters, and its value is ignored.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("BankAccountDetailsHelp"))
            {
                HelpList = _helpInformation.GetBankAccountHelp();
            }

            if (parameters.ContainsKey("DocumentsHelp"))
            {
                HelpList = _helpInformation.GetDocumentsHelp();
            }

            if (parameters.ContainsKey("ExperienceHelp"))
            {
                HelpList = _helpInformation.GetExpperienceHelp();
            }

            if (parameters.ContainsKey("HomeAllotmentHelp"))
            {
                HelpList = _helpInformation.GetHomeAllotmentHelp();
            }

            if (parameters.ContainsKey("NextOfKinHelp"))
            {
                HelpList = _helpInformation.GetNextOfKinHelp();
            }

            if (parameters.ContainsKey("PersonalDetailsHelp"))
            {
                HelpList = _helpInformation.GetPersonalDetailsHelp();
            }
        }
        #endregion

    }
}
