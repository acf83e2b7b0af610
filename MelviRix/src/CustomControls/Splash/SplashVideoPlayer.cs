/*
 * A view that only raises start and finish events; OnPlayStarted and OnPlayFinished fire them, and
 * do nothing when no handler is attached.
 */
using System;
using Xamarin.Forms;

namespace MelviRix.CustomControls.Splash
{
    public class SplashVideoPlayer : View
    {
        public event EventHandler PlayFinished;

        public event EventHandler PlayStarted;

        public void OnPlayFinished()
        {
            PlayFinished?.Invoke(this, EventArgs.Empty);
        }

        public void OnPlayStarted()
        {
            PlayStarted?.Invoke(this, EventArgs.Empty);
        }
    }
}
