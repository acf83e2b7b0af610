// Stand-in for Microsoft.AppCenter.Crashes: no report is made or sent, so the events never fire.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public enum UserConfirmation
    {
        DontSend,
        Send,
        AlwaysSend
    }

    public delegate bool ShouldProcessErrorReportCallback(ErrorReport report);

    public delegate void SendingErrorReportEventHandler(object sender, SendingErrorReportEventArgs e);

    public delegate void SentErrorReportEventHandler(object sender, SentErrorReportEventArgs e);

    public delegate void FailedToSendErrorReportEventHandler(object sender, FailedToSendErrorReportEventArgs e);

    public class Crashes
    {
        /// <summary>
        /// Never raised here; App Center raises these as it sends reports.
        /// </summary>
        public static event SendingErrorReportEventHandler SendingErrorReport;

        public static event SentErrorReportEventHandler SentErrorReport;

        public static event FailedToSendErrorReportEventHandler FailedToSendErrorReport;

        public static ShouldProcessErrorReportCallback ShouldProcessErrorReport { get; set; }

        /// <summary>
        /// Ignored here; App Center would send or discard pending reports.
        /// </summary>
        public static void NotifyUserConfirmation(UserConfirmation confirmation)
        {
        }

        /// <summary>
        /// Drops the error, which App Center would report as handled.
        /// </summary>
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
        }
    }

    public class ErrorReport
    {
        public Exception Exception { get; set; }

        public AndroidErrorDetails AndroidDetails { get; set; }

        public iOSErrorDetails iOSDetails { get; set; }
    }

    public class AndroidErrorDetails
    {
        public string ThreadName { get; set; }
    }

    public class iOSErrorDetails
    {
        public string ExceptionName { get; set; }
    }

    public class ErrorReportEventArgs : EventArgs
    {
        public ErrorReport Report { get; set; }
    }

    public class SendingErrorReportEventArgs : ErrorReportEventArgs
    {
    }

    public class SentErrorReportEventArgs : ErrorReportEventArgs
    {
    }

    public class FailedToSendErrorReportEventArgs : ErrorReportEventArgs
    {
        public object Exception { get; set; }
    }
}
