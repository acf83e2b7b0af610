using System;
using MelviRix.ViewModels.PayrollViewModels.HomeAllotment;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Payroll.HomeAllotment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeAllotmentEditView : ContentPage
    {
        public HomeAllotmentEditView()
        {
            InitializeComponent();
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // The view model asks before discarding the allottee.
            (this.BindingContext as HomeAllotmentEditViewModel)?.BackCommand.Execute();
            return true;
        }

        /// <summary>
        /// Only a change the user makes runs the toggle command; the view model setting the flag
        /// while it loads moves the switch without reloading the form.
        /// </summary>
        private void SelfAllotment_Toggled(object sender, ToggledEventArgs e)
        {
            if (this.BindingContext is HomeAllotmentEditViewModel viewModel && viewModel.IsSelfAllotmentToggled != e.Value)
            {
                viewModel.IsSelfAllotmentToggled = e.Value;
                viewModel.SelfAllotmentToggleCommand.Execute();
            }
        }

        /// <summary>
        /// A tapped row names its hidden picker in its ClassId; the picker opens when it is enabled.
        /// </summary>
        private void Picker_Tapped(object sender, EventArgs e)
        {
            var picker = this.FindByName<Xamarin.Forms.Picker>(((View)sender).ClassId);
            if (picker != null && picker.IsEnabled)
            {
                picker.Focus();
            }
        }
    }
}
