namespace MelviRix.PushNotification.Services
{
    /// <summary>
    /// The platform's push notification handling, registered by the platform project; nothing
    /// shared calls it.
    /// </summary>
    public interface IPushNotificationService
    {
    }
}
