namespace MelviRix.ViewModels
{
    using Microsoft.AppCenter.Analytics;
    using Prism.Commands;
    using Prism.Navigation;

    /// <summary>
    /// Experience help view model class
    /// </summary>
    public class ExperienceHelpViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
	{
        /// <summary>
        /// For the navigation service
        /// </summary>
        private INavigationService _navigationService;

        /// <summary>
        /// For close command 
        /// </summary>
        private DelegateCommand _closeCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExperienceHelpViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        public ExperienceHelpViewModel(INavigationService navigationService)
        {
            // Only the navigation service is injected. It is used to close this pop-up.
            _navigationService = navigationService;

            // Sent once each time this view model is constructed.
            Analytics.TrackEvent("Experience Help page has been accessed");
        }

        /// <summary>
        /// Defines the Close Command
        /// </summary>
        public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(ExecuteCancelCommand));

        /// <summary>
        /// Executes the close command
        /// </summary>
        private async void ExecuteCancelCommand()
        {
            var parameters = new NavigationParameters();
            // Closes the pop-up without animation and without navigation parameters. Because the
            // handler is async void, the command returns before the pop-up is gone.
            await _navigationService.PopupGoBackAsync(null, false);
        }

        /// <summary>
        /// Called when navigated from.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Called when navigated to.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Called when navigating to.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
        }
	}
}
