namespace MelviRix.Common.Enums
{
    /// <summary>
    /// Bank account and feedback results.
    /// </summary>
    public static class ApplicationStatusCode
    {
        public const int Success = 0;
        public const int NoRecordFound = 4;
        public const int NotAuthorized = 401;
    }
}
