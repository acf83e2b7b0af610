/*
 * Code-behind for a compiled XAML page that keeps its content in the iOS safe area, sends the back
 * button to NextOfKinEditingViewModel.BackCommand, and focuses the hidden picker named by a tapped
 * row.
 */
using System;
using MelviRix.ViewModels.ProfileViewModels.NextOfKinViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Profile.NextOfKinView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NextOfKinEditing : ContentPage
    {
        public NextOfKinEditing()
        {
            InitializeComponent();
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as NextOfKinEditingViewModel)?.BackCommand.Execute();
            // True cancels the default back navigation, so only BackCommand can leave the page.
            return true;
        }

        /// <summary>
        /// A tapped row names its hidden picker in its ClassId.
        /// </summary>
        private void Picker_Tapped(object sender, EventArgs e)
        {
            // A ClassId that names no element yields null, so Focus is skipped and the tap is
            // ignored.
            this.FindByName<View>(((View)sender).ClassId)?.Focus();
        }
    }
}
