/*
 * Code-behind for the tax report page: it uses the iOS safe area and routes hardware back to the
 * view model's BackCommand.
 */
using MelviRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Payroll.TaxReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaxReport : ContentPage
    {
        public TaxReport()
        {
            InitializeComponent();
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as TaxReportViewModel)?.BackCommand.Execute();
            // True stops the default pop whether or not a view model is bound.
            return true;
        }
    }
}
