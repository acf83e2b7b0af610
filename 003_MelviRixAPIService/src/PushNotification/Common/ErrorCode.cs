namespace MelviRix.PushNotification.Common
{
    public enum ErrorCode
    {
        Authorized = 0,
        Unauthorized = 401
    }
}
