using MelviRix.ViewModels.ChangePinPasswordViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.ChangePinPassword
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReplacePinPasswordSelection : ContentPage
    {
        public ReplacePinPasswordSelection()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        /// <summary>
        /// The hardware back key takes the same way as the bar's back button, which hands the user
        /// details back to the previous page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ReplacePinPasswordSelectionViewModel)?.BackCommand.Execute();
            return true;
        }
    }
}
