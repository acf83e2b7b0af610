namespace MelviRix.PushNotification.Base
{
    /// <summary>
    /// Token holder of the push notification side; set together with ApiServiceBase.AccessToken.
    /// </summary>
    public class BaseService
    {
        public static string AccessToken { get; set; }
    }
}
