using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnnouncementList : ContentPage
    {
        public AnnouncementList()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // As on the conversation list, App.GoBack is the only navigation on a back press.
            App.GoBack();
            return true;
        }
    }
}
