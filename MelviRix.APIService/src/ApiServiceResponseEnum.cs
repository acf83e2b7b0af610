namespace MelviRix.APIService
{
    /// <summary>
    /// Status written on profile results by the managers: 0 found, 2 no connection, 4 nothing
    /// found, 401 session expired.
    /// </summary>
    public enum ApiServiceResponseEnum
    {
        OK = 0,
        NOINTERNET = 2,
        NOTFOUND = 4,
        UNAUTHORIZED = 401
    }
}
