/*
 * Code-behind for the bank account detail page: it uses the iOS safe area and routes hardware back
 * to the view model's BackCommand.
 */
using MelviRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Payroll
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankAccountDetail : ContentPage
    {
        public BankAccountDetail()
        {
            InitializeComponent();
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as BankAccountDetailViewModel)?.BackCommand.Execute();
            // Always handled here; if the binding context is not that view model, nothing runs.
            return true;
        }
    }
}
