/*
 * Shows a message as a native Android toast on the application context, so no current activity is
 * needed; LongAlert and ShortAlert differ only in how long the toast stays up.
 */
using Android.App;
using Android.Widget;
using MelviRix.Common.Toast;

namespace MelviRix.Droid.Services
{
    public class ToastService : IToastService
    {
        public void LongAlert(string message)
        {
            Toast.MakeText(Application.Context, message, ToastLength.Long).Show();
        }

        public void ShortAlert(string message)
        {
            Toast.MakeText(Application.Context, message, ToastLength.Short).Show();
        }
    }
}
