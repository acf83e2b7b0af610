/*
 * Hosts a video player page: tapping the player toggles playback, playback starts on its own two
 * seconds after the page appears, and when playback finishes the view model's BackCommand runs.
 */
using MelviRix.ViewModels.WalkthoughViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Walkthrough
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalkthroughVideoPlaybackNative : ContentPage
    {
        public WalkthroughVideoPlaybackNative()
        {
            InitializeComponent();
            videoPlayer.PlaybackStateChanged += VideoPlayerOnPlaybackStateChanged;
            var tapGestureRecognizer = new TapGestureRecognizer();
            // Each tap flips between play and pause through the player's TogglePlay delegate.
            tapGestureRecognizer.Tapped += (s, e) => videoPlayer.TogglePlay.Invoke();
            videoPlayer.GestureRecognizers.Add(tapGestureRecognizer);
            // The BindingContext is cast to the view model when playback ends, and BackCommand
            // runs only if it is set.
            videoPlayer.PlaybackFinished += (s, e) => (BindingContext as WalkthroughVideoPlaybackNativeViewModel).BackCommand?.Execute();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Waits two seconds after appearing before toggling playback on; any exception
                // here is caught and ignored.
                await Task.Delay(2000);
                videoPlayer.TogglePlay?.Invoke();
            }
            catch(Exception e)
            {

            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void VideoPlayerOnPlaybackStateChanged(object sender, bool isPlaying)
        {

        }
    }
}
