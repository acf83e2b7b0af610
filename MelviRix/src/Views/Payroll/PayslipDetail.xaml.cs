using MelviRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Payroll
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayslipDetail : ContentPage
    {
        public PayslipDetail()
        {
            InitializeComponent();
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // The view model returns the payslip's year to the payslip list it came from.
            (this.BindingContext as PayslipDetailViewModel)?.BackCommand.Execute();
            return true;
        }
    }
}
