/*
 * Code-behind for a Xamarin.Forms page that sends the back button through App.GoBack and, each
 * time the page appears, routes the web view's action data to the view model's ExecutePlayback.
 */
using Prism.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Inbox
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageDetail : ContentPage
    {
        public MessageDetail()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            App.GoBack();
            // Returning true marks the press as handled, so the default back navigation does not
            // also run.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var vm = this.BindingContext as MelviRix.ViewModels.MessageDetailViewModel;
            this.hybridWebView.RegisterAction(data => vm.ExecutePlayback(data));
        }
    }
}
