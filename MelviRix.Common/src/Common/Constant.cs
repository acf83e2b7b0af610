namespace MelviRix.Common
{
    /// <summary>
    /// The status codes the feedback manager writes.
    /// </summary>
    public static class Constant
    {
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
