namespace MelviRix.PushNotification.Services
{
    /// <summary>
    /// The platform's push-notification handling, registered by the platform head.
    /// </summary>
    public interface IPushNotificationService
    {
    }
}
