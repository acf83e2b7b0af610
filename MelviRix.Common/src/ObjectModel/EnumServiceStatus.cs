namespace MelviRix.Common.ObjectModel
{
    /// <summary>
    /// The applicant sea service list's nested response status: 2 offline, 4 nothing found,
    /// 401 session expired.
    /// </summary>
    public enum EnumServiceStatus
    {
        Success = 0,
        ExpectedError = 2,
        PartialSuccess = 4,
        Error = 401
    }

    /// <summary>
    /// The applicant sea service list's own status: 20 no records.
    /// </summary>
    public enum EnumStatusCode
    {
        NoRecordFound = 20
    }
}
