/*
 * Offers two routes into the same "Login" navigation target and records an analytics event when
 * the view model is constructed. The applicant route passes an IsApplicant flag of true, while the
 * seafarer route passes no parameters and raises IsBusy around a short delay and the navigation.
 * The navigation lifecycle overrides only forward to the base class.
 */
using System;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.LocalStorage;
using MelviRix.Helpers;
using MelviRix.Resources;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace MelviRix.ViewModels.AuthorizationViewModels.Login
{
    public class LoginUserTypeOptionsViewModel : BaseViewModel
    {
        IPinStorage _pinStorage;

	    public LoginUserTypeOptionsViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, IPinStorage pinStorage) : base(navigationService, pageDialogService, messageHelperService)
        {
            _pinStorage = pinStorage; 
            // Recorded once for each view model instance, at construction.
            Analytics.TrackEvent("LoginUserTypeOptions Page has been accessed.");
        }

        DelegateCommand _ApplicantCommand;
        /// <summary>
        /// The command is created on first read and the same instance is returned afterwards.
        /// </summary>
        public DelegateCommand ApplicantCommand => _ApplicantCommand ?? (_ApplicantCommand = new DelegateCommand(ExecuteApplicantCommand));

        async void ExecuteApplicantCommand()
        {
            var result = new NavigationParameters();
            // Only this route adds the IsApplicant key, so the seafarer route reaches "Login"
            // without it.
            result.Add("IsApplicant", true);
            await NavigationService.NavigateAsync("Login", result);
        }

        DelegateCommand _SeafarerCommand;
        public DelegateCommand SeafarerCommand => _SeafarerCommand ?? (_SeafarerCommand = new DelegateCommand(ExecuteSeafarerCommand));


	    async void ExecuteSeafarerCommand()
	    {
		    // IsBusy is cleared only after the navigation task completes.
		    IsBusy = true;
		    await System.Threading.Tasks.Task.Delay(50);
		    await NavigationService.NavigateAsync("Login");
		    IsBusy = false;
	    }

		/// <summary>
		/// These overrides add no behaviour beyond the base implementation.
		/// </summary>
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
        }

      
    }
}
