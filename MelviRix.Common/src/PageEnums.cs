namespace MelviRix.Enums
{
    /// <summary>
    /// Other sea service list: 4 nothing (more) to show, 3 the call threw, 2 offline.
    /// </summary>
    public enum CultureStatus
    {
        Error_NotFound = 2,
        Error_Exception = 3,
        Successful_NoRecord = 4,
        Error_UnAuthorized = 401
    }
}
