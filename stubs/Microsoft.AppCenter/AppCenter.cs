// Stand-in for Microsoft.AppCenter (AppCenter, LogLevel, AppCenterLog): nothing is sent or recorded.
using System;

namespace Microsoft.AppCenter
{
    public enum LogLevel
    {
        Verbose,
        Debug,
        Info,
        Warn,
        Error,
        Assert,
        None
    }

    public static class AppCenter
    {
        public static LogLevel LogLevel { get; set; } = LogLevel.Assert;

        /// <summary>
        /// Starts nothing; App Center would start the given services here.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }

    public static class AppCenterLog
    {
        public static void Info(string tag, string message, Exception exception = null)
        {
        }

        public static void Verbose(string tag, string message, Exception exception = null)
        {
        }
    }
}
