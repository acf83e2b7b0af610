// Stand-in for Prism.Logging's logger: where navigation reports what failed (the console's error stream).
using System;

namespace Prism.Logging
{
    internal interface ILoggerFacade
    {
        void Log(string message);
    }

    internal static class LoggerExtensions
    {
        /// <summary>A refused navigation by its message; anything else thrown (e.g. by a view model) in full.</summary>
        public static void Log(this ILoggerFacade logger, string what, Exception exception)
        {
            logger.Log(exception is Prism.Navigation.NavigationException ? $"{what} failed: {exception.Message}" : $"{what} failed: {exception}");
        }
    }

    internal class ConsoleLogger : ILoggerFacade
    {
        public void Log(string message)
        {
            Console.Error.WriteLine($"[Prism] {message}");
        }
    }
}
