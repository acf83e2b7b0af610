/*
 * A Xamarin.Forms page that keeps its content inside the iOS safe area and hands the back button
 * to its view model's back command.
 */
using MelviRix.ViewModels.DocumentViewModels;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
namespace MelviRix.Views.Document
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentList: ContentPage
    {


        public DocumentList()
        {
            this.InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as DocumentListViewModel)?.ExecuteBackCommand();
            // Returning true marks the press as handled, so default back navigation never runs,
            // even if the binding context is no DocumentListViewModel.
            return true;
        }


    }
}
