/*
 * A VideoView that raises OnPause and OnPlay right after the base Pause and Start calls, so
 * subscribers learn of playback changes whenever those methods are called on it.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace MelviRix.Droid.CustomRenderers
{
    public class VideoPlayerView : VideoView
    {
        public event EventHandler<EventArgs> OnPause;
        public event EventHandler<EventArgs> OnPlay;

        public VideoPlayerView(Context context) : base(context) { }

        /// <summary>
        /// This constructor takes an existing Java handle and is used by the runtime when it wraps
        /// a native instance.
        /// </summary>
        public VideoPlayerView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public VideoPlayerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public override void Pause()
        {
            base.Pause();
            OnPause?.Invoke(this, EventArgs.Empty);
        }

        public override void Start()
        {
            base.Start();
            OnPlay?.Invoke(this, EventArgs.Empty);
        }

        public override void SeekTo(int msec)
        {
            base.SeekTo(msec);
        }
    }
}
