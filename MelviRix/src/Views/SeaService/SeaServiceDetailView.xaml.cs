/*
 * Code-behind for a XAML page that keeps its content inside the iOS safe area and routes hardware
 * back presses to the app's own navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.SeaService
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SeaServiceDetailView : ContentPage
	{
		public SeaServiceDetailView ()
		{
			InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

     

        protected override bool OnBackButtonPressed()
        {
            App.GoBack();
            // Returning true marks the press as handled, so the default page pop is skipped and
            // only App.GoBack navigates.
            return true;
        }

       
	}
}
