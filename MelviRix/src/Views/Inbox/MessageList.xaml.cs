
/*
 * Inbox message page built from compiled XAML, sending hardware back presses through App.GoBack.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Inbox
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageList : ContentPage
    {
        public MessageList()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            App.GoBack();
            // Returning true marks the press handled, so the default back navigation does not also
            // run.
            return true;
        }
    }
}
