/*
 * Code-behind for the bank account edit page: it turns on the iOS safe area and sends hardware
 * back through the view model instead of popping at once.
 */
using MelviRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Payroll.BankAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankAccountEditView : ContentPage
    {
        public BankAccountEditView()
        {
            InitializeComponent();
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // The view model asks before discarding the edit.
            (this.BindingContext as BankAccountEditViewViewModel)?.BackCommand.Execute();
            // The press is consumed even when no matching view model is bound, in which case
            // nothing happens.
            return true;
        }
    }
}
