namespace MelviRix.PushNotification
{
    /// <summary>
    /// Status codes written on sea service results: 0 success, 401 session expired, 101 any other
    /// failure.
    /// </summary>
    public enum HttpStatusCodes
    {
        Success = 0,
        UnknownError = 101,
        Unauthorized = 401
    }
}
