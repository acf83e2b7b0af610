/*
 * Builds a page with no navigation bar, content kept inside the iOS safe area, and a root layout
 * that fades in over one second.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Authorization
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RememberedUser : ContentPage
    {
        public RememberedUser()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            // Starting at zero makes the unawaited one-second fade below run from invisible to
            // opaque while the constructor returns.
            ParentLayout.Opacity = 0;
            ParentLayout.FadeTo(1, 1000);
        }
    }
}
