namespace MelviRix
{
    /// <summary>
    /// Status values the services and managers write on results and the view models compare with
    /// StatusCode: 0 success, 4 no records, 100 no connection or timeout, 401 session expired.
    /// Plain int constants, so results compare with them directly.
    /// </summary>
    public static class StatusCode
    {
        public const int EmptyResponse = -1;
        public const int Success = 0;
        public const int DataFound = 0;
        public const int EmptyResultSet = 1;
        public const int DataNotFound = 4;
        public const int ExceedLimit = 11;
        public const int Error = 100;
        public const int NetworkError = 100;
        public const int GpsServerError = 100;
        public const int Unauthorized = 401;
        public const int SessionExpired = 401;
    }
}
