/*
 * Code-behind for the applicant main menu page. It hides the navigation bar and keeps iOS content
 * within the safe area. It subscribes the view model to events only while the page is visible. On
 * every size allocation it re-applies the tab carousel's selection.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using MelviRix.ViewModels.ApplicantViewModels.MenusViewModels;

namespace MelviRix.Views.Applicant.Menus
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantMainMenu : ContentPage
    {
        double _width;
        double _height;
        public ApplicantMainMenu()
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisappearing pairs the two calls; any other
        /// binding context type is skipped.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as ApplicantMainMenuViewModel)?.EventAggregatorSubscribe();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            (BindingContext as ApplicantMainMenuViewModel)?.EventAggregatorUnsubscribe();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            //Workaround for showing up Header at the top and Record at second time return back to Menu
            if (carouselTab != null)
            {
                var selectedItem = carouselTab.SelectedItem;
                // Both carousels get the tab carousel's current item, and ForceLayout then re-runs
                // the layout of carouselLayout.
                carouselTab.SelectedItem = selectedItem;
                carouselLayout.SelectedItem = selectedItem;
                carouselLayout.ForceLayout();
            }
        }
    }
}
