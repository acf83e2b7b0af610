using MelviRix.PushNotification.Services;

namespace MelviRix.Droid.Services
{
    /// <summary>
    /// The platform's push handling; token refreshes reach the app through FirebaseIIDService.
    /// </summary>
    public class PushNotificationService : IPushNotificationService
    {
    }
}
