/*
 * Page whose iOS content stays within the safe area, whose hardware back press goes through
 * App.GoBack, and whose web view forwards data to the bound view model's playback method.
 */
using MelviRix.Common;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views
{
    using MelviRix.ViewModels;
    using Prism.Navigation;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnnouncementDetail : ContentPage, INavigatingAware, INavigatedAware, INavigationAware
	{
		public AnnouncementDetail()
		{
			InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }
        protected override bool OnBackButtonPressed()
        {
            App.GoBack();
            // Returning true marks the press as handled, so the platform does not also pop the
            // page after App.GoBack.
            return true;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            var vm = BindingContext as AnnouncementDetailViewModel;
            // Runs on each appearance, capturing whichever view model is bound at that moment.
            hybridWebView.RegisterAction((data) => vm.ExecutePlayback(data));
        }
       
        /// <summary>
        /// These Prism hooks do nothing, so navigation parameters sent to this page go unused.
        /// </summary>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }
    }
}
