/*
 * Android service that reacts to a refreshed Firebase instance ID token by registering the device
 * again for push notifications.
 */
using Android.App;
using DryIoc;
using Firebase.Iid;
using MelviRix.PushNotification.Services;
using Xamarin.Forms;
using Android.Util;
using System.Threading.Tasks;

namespace MelviRix.Droid.Services
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class FirebaseIIDService : FirebaseInstanceIdService
    {
        private const string TAG = "MyFirebaseIIDService";
        public override void OnTokenRefresh()
        {
            var refreshedToken = FirebaseInstanceId.Instance.Token;
            Log.Debug(TAG, "Refreshed token received");
            SendRegistrationToServer(refreshedToken);
        }
        // RegisterDeviceAsync is called with no arguments on a thread-pool task that
        // OnTokenRefresh does not wait for, so a failure there does not reach this method.
        void SendRegistrationToServer(string token)
        {
            Task.Run(async () =>
            {
                await (MainActivity.PlatformInitializer.Container.Resolve(typeof(INotificationRegistrationService)) as NotificationRegistrationService).RegisterDeviceAsync();
            });
        }
    }
}
