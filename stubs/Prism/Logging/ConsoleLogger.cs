// Stand-in for Prism.Logging's logger: where navigation reports what failed (the console's error stream).
using System;

namespace Prism.Logging
{
    public interface ILoggerFacade
    {
        void Log(string message);
    }

    public class ConsoleLogger : ILoggerFacade
    {
        public void Log(string message)
        {
            Console.Error.WriteLine($"[Prism] {message}");
        }
    }
}
