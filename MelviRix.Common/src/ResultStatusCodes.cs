namespace MelviRix
{
    // The status values the pages compare their results' StatusCode with. They follow the codes
    // the managers write and the server sends: 0 success, 1 unsuccessful, 2 offline (a manager's
    // own check), 4 no record, 100 network timeout, 101 unknown error, 401 session expired.

    /// <summary>
    /// Job and applicant profile results. 28 is the applicant documents' "no documents".
    /// </summary>
    public enum StatusCodeEnum
    {
        ClientError = -1,
        OK = 0,
        Success = 0,
        BadRequest = 2,
        NotFound = 4,
        NoRecordFound = 28,
        Error = 100,
        DBConcurrency = 101,
        Unauthorized = 401
    }

    /// <summary>
    /// Applicant sea service save and its lookup lists; -1 is a reply that could not be read.
    /// </summary>
    public static class ResultCodes
    {
        public const int Failed = -1;
        public const int Success = 0;
        public const int NoResult = 4;
        public const int Busy = 100;
        public const int AuthenticationError = 401;
    }

    /// <summary>
    /// Sign-in again with the remembered user: the active check (1 an unknown user, 2 offline), the
    /// user information (409 asks for a new token) and the token renewal (-1 no token given).
    /// </summary>
    public enum ResultCode
    {
        Exception = -2,
        UnknownError = -1,
        Failed = -1,
        Success = 0,
        UnknownAuthorization = 1,
        NetworkError = 2,
        NetworkRequestTimeout = 100,
        Unauthorized = 401,
        Conflict = 409
    }

    /// <summary>
    /// Applicant document results.
    /// </summary>
    public static class EntityStatus
    {
        public const int OK = 0;
        public const int BAD_REQUEST = 2;
        public const int UNAUTHORIZED = 401;
    }

    /// <summary>
    /// Other sea service detail and applicant contact results; 3 is a call that threw.
    /// </summary>
    public enum HttpStatusCodeEnum
    {
        OK = 0,
        InternalServerError = 3,
        NoContent = 4,
        Unauthorized = 401
    }

    /// <summary>
    /// Sea service list pages.
    /// </summary>
    public static class StatusCodes
    {
        public const int ErrorOccured = 2;
        public const int NoRecordFound = 4;
        public const int NetworkTimeout = 100;
        public const int NotAuthorized = 401;
    }

    /// <summary>
    /// Applicant save and PIN update, read the way the other account pages read them: 100
    /// a timeout, 2 offline.
    /// </summary>
    public enum APIStatusCode
    {
        Successful = 0,
        NumberExist = 2,
        Exist = 100,
        IllegalAccess = 401
    }

    /// <summary>
    /// Registered mobile number check.
    /// </summary>
    public static class ReturnStatus
    {
        public const int SUCCESS = 0;
        public const int MOBILENOTMATCH = 1;
        public const int USERNAMEMATCHMOBILENOTMATCH = 3;
        public const int NETWORKEXCEPTION = 100;
    }

    /// <summary>
    /// Provident fund: the server could not be reached.
    /// </summary>
    public static class StatusCodeEnums
    {
        public const int ContactUnsuccessful = -1;
    }

    /// <summary>
    /// Applicant basic information check; 17 is the server's "already registered", the one code the manager passes on (ApplicantBasicInformationStatusCodes).
    /// </summary>
    public enum ApplicantCreationStatusCodeEnum
    {
        ErrorApplicantWithSamePasswordExist = 17,
        ErrorApplicantPasswordInvalidFormat = 19,
        ErrorNationalityEmpty = 21
    }

    /// <summary>
    /// Basic information update.
    /// </summary>
    public static class StatusCodeType
    {
        public const int Success = 0;
        public const int UnexpectedError = 101;
        public const int NotAuthorized = 401;
    }

    /// <summary>
    /// Support users for feedback: 4 none available.
    /// </summary>
    public enum ResponseStatus
    {
        ResponseStatus_OK = 0,
        NoResult = 4
    }

    /// <summary>
    /// Pages opened by their name.
    /// </summary>
    public enum PageName
    {
        ConversationReceiptSearch
    }

    /// <summary>
    /// Message keys the pages look up in the app's strings.
    /// </summary>
    public static class MessageResourceKeys
    {
        public const string MESSAGE_ERROR_010 = "MESSAGE_ERROR_010";
        public const string MESSAGE_ERROR_011 = "MESSAGE_ERROR_011";
        public const string MESSAGE_INFO_001 = "MESSAGE_INFO_001";
        public const string MESSAGE_INFO_002 = "MESSAGE_INFO_002";
        public const string PERSONAL_INFO_LABEL_002 = "PERSONAL_INFO_LABEL_002";
        public const string VALUE_HELPER_LABEL_001 = "VALUE_HELPER_LABEL_001";
        public const string VALUE_HELPER_LABEL_002 = "VALUE_HELPER_LABEL_002";
    }

    /// <summary>
    /// Screen label keys the pages look up in the app's strings.
    /// </summary>
    public static class ScreenLabelKeys
    {
        public const string VALUE_HELPER_LABEL_001 = "VALUE_HELPER_LABEL_001";
        public const string VALUE_HELPER_LABEL_002 = "VALUE_HELPER_LABEL_002";
    }
}
