using MelviRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Inbox
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InboxVideoPlayback : ContentPage
    {
        /// <summary>
        /// Plays the video at the view model's Url; tapping the player toggles playback, and the
        /// end of the video runs the view model's BackCommand.
        /// </summary>
        public InboxVideoPlayback()
        {
            InitializeComponent();
            var pauseGestureRecognizer = new TapGestureRecognizer();
            pauseGestureRecognizer.Tapped += (s, e) =>
            {
                videoPlayer.TogglePlay?.Invoke();
            };
            videoPlayer.GestureRecognizers.Add(pauseGestureRecognizer);
            videoPlayer.PlaybackFinished += (s, e) =>
            {
                (this.BindingContext as InboxVideoPlaybackViewModel)?.BackCommand.Execute();
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            videoPlayer.TogglePlay?.Invoke();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            videoPlayer.Stop?.Invoke();
        }
    }
}
