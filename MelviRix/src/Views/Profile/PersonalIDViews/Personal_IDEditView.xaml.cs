/*
 * Code-behind for a compiled XAML page that keeps its content in the iOS safe area and hands the
 * hardware back button to Personal_IDEditViewModel.BackCommand.
 */
using MelviRix.ViewModels.ProfileViewModels.PersonalIDViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Profile.PersonalIDViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Personal_IDEditView : ContentPage
    {
        public Personal_IDEditView()
        {
            InitializeComponent();
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // The view model asks before discarding the edit.
            (this.BindingContext as Personal_IDEditViewModel)?.BackCommand.Execute();
            // True stops the default pop, so the page stays open unless BackCommand navigates
            // away.
            return true;
        }
    }
}
