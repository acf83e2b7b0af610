namespace MelviRix.Common
{
    /// <summary>
    /// Message names the job pages subscribe to, and the status codes the feedback manager writes.
    /// </summary>
    public static class Constant
    {
        public const string MESSAGING_CENTER_APPLY_JOBS = "ApplyJobs";
        public const string MESSAGING_CENTER_WITHDRAW_JOBS = "WithdrawJobs";

        public static class ObjectX
        {
            /// <summary>
            /// 100 no connection, 101 the call or its mapping failed.
            /// </summary>
            public enum StatusCode
            {
                NoInternet = 100,
                ApiError = 101
            }
        }
    }
}
