using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Inbox
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InboxVideoPlaybackWv : ContentPage
    {
        /// <summary>
        /// Plays the video at the view model's Url inside a web view.
        /// </summary>
        public InboxVideoPlaybackWv()
        {
            InitializeComponent();
        }
    }
}
