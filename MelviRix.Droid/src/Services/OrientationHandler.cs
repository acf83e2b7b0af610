/*
 * Sets the current activity's requested orientation: ForcePortrait fixes it at portrait, and
 * ForceBothOrientaion sets it to unspecified so the system picks it again.
 */
using Android.Content.PM;
using MelviRix.Droid.Services;
using MelviRix.Helpers.DeviceOrientaion;
using Xamarin.Forms;

[assembly: Dependency(typeof(OrientationHandler))]
namespace MelviRix.Droid.Services
{
    /// <summary>
    /// Locks the activity to portrait, and hands rotation back to the sensor.
    /// </summary>
    public class OrientationHandler : IOrientationHandler
    {
        public void ForcePortrait()
        {
            // With no activity, the request is dropped rather than kept for later.
            if (MainActivity.Activity != null)
                MainActivity.Activity.RequestedOrientation = ScreenOrientation.Portrait;
        }

        public void ForceBothOrientaion()
        {
            if (MainActivity.Activity != null)
                MainActivity.Activity.RequestedOrientation = ScreenOrientation.Unspecified;
        }
    }
}
