using System;
using System.IO;

namespace MelviRix.Services.DiagnosticsService
{
    /// <summary>
    /// Keeps a log of caught errors: each call adds one time-stamped line to a log file in the
    /// app's data folder.
    /// </summary>
    public static class LogManagerHelper
    {
        private static readonly object Gate = new object();

        public static void CreateLogFile(string text)
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var path = Path.Combine(folder, "MelviRix.log");
            lock (Gate)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + Environment.NewLine);
            }
        }
    }
}
