/*
 * A page that builds its layout from compiled XAML, keeps content inside the iOS safe area, and
 * routes the hardware back button through its view model's BackCommand for applicants or
 * App.GoBack otherwise.
 */
using MelviRix.ViewModels;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MelviRix.Views.Inbox
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddConversation : ContentPage
    {
        public AddConversation()
        {
            InitializeComponent();
            this.On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            AddConversationViewModel viewModel = this.BindingContext as AddConversationViewModel;
            if (viewModel.IsApplicant)
            {
                viewModel?.BackCommand.Execute();

            }
            else
            {
                App.GoBack();
            }
            // Returning true marks the press handled, so the platform does not pop the page
            // itself.
            return true;
        }
    }
}
