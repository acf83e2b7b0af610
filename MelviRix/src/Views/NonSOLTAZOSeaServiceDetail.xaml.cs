/*
 * Code-behind for the sea service detail page: it uses the iOS safe area and routes hardware back
 * to the view model's BackCommand.
 */
using MelviRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NonSOLTAZOSeaServiceDetail : ContentPage
    {
        public NonSOLTAZOSeaServiceDetail()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as NonSOLTAZOSeaServiceDetailViewModel).BackCommand.Execute();
            // True stops the default pop; BackCommand handles leaving.
            return true;
        }
    }
}
