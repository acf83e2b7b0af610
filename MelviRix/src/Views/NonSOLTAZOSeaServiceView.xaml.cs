using MelviRix.Managers;
using MelviRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MelviRix.Views
{
    public partial class NonSOLTAZOSeaServiceView : ContentPage
    {
        public NonSOLTAZOSeaServiceView()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            App.GoBack();
            // Returning true stops the default back navigation, since App.GoBack already handled
            // it.
            return true;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            var model = BindingContext as NonSOLTAZOSeaServiceListViewModel;
            // BindingContext is cast with "as", so a page without a
            // NonSOLTAZOSeaServiceListViewModel fails here. Initialize must run before the first
            // LoadMoreItems call.
            model.Initialize();
            model.LoadMoreItemsCommand.Execute(null);
        }
    }
}
