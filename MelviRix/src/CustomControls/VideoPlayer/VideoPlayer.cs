using System;
using Xamarin.Forms;

namespace MelviRix.CustomControls.VideoPlayer
{
    /// <summary>
    /// Plays the video at VideoPath. The platform renderer sets TogglePlay (play or pause) and Stop,
    /// and reports through OnPlaybackStateChanged (true while playing) and OnPlaybackFinished.
    /// </summary>
    public class VideoPlayer : View
    {
        public static readonly BindableProperty VideoPathProperty = BindableProperty.Create(
            nameof(VideoPath), typeof(string), typeof(VideoPlayer), default(string));

        public string VideoPath
        {
            get { return (string)GetValue(VideoPathProperty); }
            set { SetValue(VideoPathProperty, value); }
        }

        public Action TogglePlay { get; set; }

        public Action Stop { get; set; }

        public event EventHandler<bool> PlaybackStateChanged;

        public event EventHandler PlaybackFinished;

        public void OnPlaybackStateChanged(bool isPlaying)
        {
            PlaybackStateChanged?.Invoke(this, isPlaying);
        }

        public void OnPlaybackFinished()
        {
            PlaybackFinished?.Invoke(this, EventArgs.Empty);
        }
    }
}
