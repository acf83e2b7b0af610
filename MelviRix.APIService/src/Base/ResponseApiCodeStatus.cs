namespace MelviRix.APIService.Base
{
    /// <summary>
    /// Status written on profile results: Ok for a parsed reply, Error for an unreadable one.
    /// </summary>
    public enum ResponseApiCodeStatus
    {
        Error = -1,
        Ok = 0
    }
}
