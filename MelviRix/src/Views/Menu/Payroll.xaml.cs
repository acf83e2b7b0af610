using MelviRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Payroll : ContentPage
    {
        public Payroll()
        {
            InitializeComponent();
            this.On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // The view model hands the seafarer's identity values back to the page it came from.
            (this.BindingContext as PayrollViewModel)?.BackCommand.Execute();
            return true;
        }

        void PayrollList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Navigation runs from ItemTapped; clearing the selection lets the same row be tapped again.
            payrollList.SelectedItem = null;
        }
    }
}
