/*
 * Code-behind for a page shown without a navigation bar and kept inside the iOS safe area; it ties
 * its view model's event subscriptions to page visibility and keeps two carousels on the same item
 * when the page is resized.
 */
using MelviRix.CustomControls.CustomCarousel;
using MelviRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainMenu : ContentPage
	{
		double _width;
		double _height;

        public MainMenu()
		{
			InitializeComponent();
			On<iOS>().SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

		/// <summary>
		/// Subscribes only while visible, paired with the unsubscribe in OnDisappearing; the cast
		/// skips the call for any other binding context.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();

			(BindingContext as MainMenuViewModel)?.EventAggregatorSubscribe();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			(BindingContext as MainMenuViewModel)?.EventAggregatorUnsubscribe();
		}


		protected override void OnSizeAllocated(double width, double height)
		{

			if (Device.Idiom == TargetIdiom.Phone && (width != _width || height != _height))
			{
				_width = width;
				_height = height;
			}

			base.OnSizeAllocated(width, height);
			if (carouselTab != null)
			{
				// Re-applying the tab carousel's current item after the new size, and copying it
				// to the layout carousel, keeps both showing the same item.
				object selectedItem = carouselTab.SelectedItem;
				carouselTab.SelectedItem = selectedItem;
				carouselLayout.SelectedItem = selectedItem;
				carouselLayout.ForceLayout ();
			}
		}

	}
}
