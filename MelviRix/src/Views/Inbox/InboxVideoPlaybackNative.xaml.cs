/*
 * Plays an inbox video on a full page: a tap toggles playback, and the end of the video runs the
 * view model's BackCommand. OnAppearing starts the player and gives the view model
 * UpdateGridLayout, so the view model can switch between the header-and-video layout and a
 * full-screen video. OnDisappearing stops the player and clears the field, and the next
 * OnAppearing looks it up again, so the two calls must alternate.
 */
using MelviRix.ViewModels;
using Xamarin.Forms;

namespace MelviRix.Views.Inbox
{
    public partial class InboxVideoPlaybackNative : ContentPage
    {
        public InboxVideoPlaybackNative()
        {
            InitializeComponent();          
            videoPlayer.PlaybackStateChanged += VideoPlayerOnPlaybackStateChanged;
            // A tap anywhere on the player toggles between playing and paused through the player's
            // TogglePlay delegate.
            var pauseGestureRecigogniser = new TapGestureRecognizer();
            pauseGestureRecigogniser.Tapped += (s, e) =>
            {
                videoPlayer.TogglePlay.Invoke();
            };
            videoPlayer.GestureRecognizers.Add(pauseGestureRecigogniser);
            // When the video ends, control passes to the view model's BackCommand; a null command
            // is skipped.
            videoPlayer.PlaybackFinished += (s, e) =>
            {
                (this.BindingContext as InboxVideoPlaybackNativeViewModel).BackCommand?.Execute();
            };
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            // Padding changes only on iOS phones, and only when the allocated size differs from
            // the content's current size; both orientations get zero padding.
            if(Device.OS == TargetPlatform.iOS && Device.Idiom == TargetIdiom.Phone)
            {
                if (Content.Width != width || Content.Height != height)
                {
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        if (width > height)
                            Padding = new Thickness(0, 0, 0, 0);
                        else
                            Padding = new Thickness(0, 0, 0, 0);
                    }
                }
            }
            base.OnSizeAllocated(width, height);
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page is not popped by it.
            return true;
        }

        private void UpdateGridLayout(bool isFullScreen)
        {
            // Full screen collapses row 0 and gives row 1 all the star space; otherwise the rows
            // split 0.09 to 0.91, e.g. 90 and 910 units of a 1000-unit grid.
            if (isFullScreen)
            {
                HeaderGrid.IsVisible = false;
                MainGrid.RowDefinitions[0].Height = new GridLength(0);
                MainGrid.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
            }
            else
            {
                HeaderGrid.IsVisible = true;
                MainGrid.RowDefinitions[0].Height = new GridLength(.09, GridUnitType.Star);
                MainGrid.RowDefinitions[1].Height = new GridLength(.91, GridUnitType.Star);
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // OnDisappearing lets go of the player; a page shown again takes it back by its name.
                videoPlayer = videoPlayer ?? this.FindByName<CustomControls.VideoPlayer.VideoPlayer>("videoPlayer");
                // If anything here throws, the exception is swallowed and the later layout wiring
                // is skipped.
                videoPlayer.TogglePlay?.Invoke();
                if (this.BindingContext is InboxVideoPlaybackNativeViewModel viewModel)
                {
                    // From here on, the view model can switch the grid between the header layout
                    // and the full-screen layout.
                    viewModel.UpdateLayoutAction = this.UpdateGridLayout;
                }
            }
            catch { }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            try
            {
                videoPlayer.Stop?.Invoke();
                // OnAppearing takes the player back, so the same page shown again plays again.
                videoPlayer = null;
            }
            catch { }
        }

        private void VideoPlayerOnPlaybackStateChanged(object sender, bool isPlaying)
        {

        }
    }
}
