// Stand-in for Mono.Android's Android.Media: a media player with no sound or picture; it
// prepares and plays an item as a headless device can (at once, with nothing to show).
using System;
using Android.Content;
using Android.Views;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        public interface IOnCompletionListener
        {
            void OnCompletion(MediaPlayer mp);
        }

        IOnCompletionListener _completion;

        public Android.Net.Uri DataSource { get; private set; }
        public bool IsPrepared { get; private set; }
        public bool IsPlaying { get; private set; }

        public void SetDataSource(Context context, Android.Net.Uri uri) { DataSource = uri; }

        public void SetSurface(Surface surface) { }

        public void Prepare()
        {
            if (DataSource == null)
                throw new InvalidOperationException("No data source");
            IsPrepared = true;
        }

        public void SetOnCompletionListener(IOnCompletionListener listener) { _completion = listener; }

        /// <summary>
        /// A headless device shows no frames: the item ends right after it starts, and the
        /// completion is reported afterwards, on the main thread.
        /// </summary>
        public void Start()
        {
            if (!IsPrepared)
                throw new InvalidOperationException("Not prepared");
            IsPlaying = true;
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
            {
                if (!IsPlaying)
                    return;
                IsPlaying = false;
                _completion?.OnCompletion(this);
            });
        }

        public void Stop() { IsPlaying = false; IsPrepared = false; }

        public void Release() { IsPlaying = false; }
    }
}
