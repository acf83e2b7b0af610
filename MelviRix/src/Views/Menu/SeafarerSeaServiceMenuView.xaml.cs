/*
 * Page that sends the hardware back button through its view model or the app, and clears list
 * selection after each tap.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeafarerSeaServiceMenuView : ContentPage
    {
        public SeafarerSeaServiceMenuView()
        {
            InitializeComponent();
            this.On<iOS>().SetUseSafeArea(true);
        }
        protected override bool OnBackButtonPressed()
        {
            var viewModel = this.BindingContext as ViewModels.MenuViewModels.SeafarerSeaServiceMenuViewModel;
            // Applicants go back through the view model's command; everyone else uses app-level
            // back navigation.
            if (viewModel.IsApplicant)
            {
                viewModel.BackCommand.Execute();
            }
            else
            {
                App.GoBack();
            }

            // Returning true stops the platform's default back handling, so only the branch above
            // navigates.
            return true;
        }

        void SeaServiceList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection lets the same row be tapped again.
            SeaServiceList.SelectedItem = null;
        }
    }
}
