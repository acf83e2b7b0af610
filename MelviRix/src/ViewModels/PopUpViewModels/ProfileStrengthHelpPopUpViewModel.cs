/*
 * Drives a help popup about profile strength. Building the view model logs an App Center analytics
 * event, and its single command closes the popup. The navigation overrides are empty and do not
 * call the base implementations.
 */
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using MelviRix.Common.PageTimeoutService;
using Prism.Plugin.Popups;

namespace MelviRix.ViewModels.PopUpViewModels
{
    public class ProfileStrengthHelpPopUpViewModel : BaseViewModel
    {
        #region Private Fields

        DelegateCommand _closeCommand;

        #endregion


        public ProfileStrengthHelpPopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService
                                                ) :
                                                base(navigationService, pageDialogService)
        {
            // The event is sent on every construction of this view model, before any navigation
            // callback runs.
            Analytics.TrackEvent("ProfileStrength Help page has been accessed");
        }


        #region Public Fields
        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(ExecuteCancelCommand));

        async void ExecuteCancelCommand()
        {
            // Returns from the popup without navigation parameters.
            await NavigationService.PopupGoBackAsync();
        }

        #endregion

        #region -- Overrides --

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
        }
        #endregion
    }
}
