namespace MelviRix.PushNotification.Common
{
    /// <summary>
    /// Status of a reply: 0 when the call was authorized and succeeded.
    /// </summary>
    public enum ErrorCode
    {
        Authorized = 0
    }
}
