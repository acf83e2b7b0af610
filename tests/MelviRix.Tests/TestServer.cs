using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace MelviRix.Tests
{
    /// <summary>
    /// Starts the server stand-in once, in-process on 127.0.0.1 with a free port, and points the
    /// app's setting MELVIRIX_API_URL at it (the API services read it once). Each call to
    /// NewDataFolder gives the app a fresh data folder.
    /// </summary>
    public static class TestServer
    {
        private static readonly Lazy<string> address = new Lazy<string>(() =>
        {
            var app = ApiServer.Program.Create(new[] { "--urls", "http://127.0.0.1:0" });
            app.StartAsync().GetAwaiter().GetResult();
            var url = app.Urls.First() + "/";
            Environment.SetEnvironmentVariable("MELVIRIX_API_URL", url);
            return url;
        });

        public static string Address => address.Value;

        /// <summary>
        /// The day a date of seed.json stands for now: the server moves the seed's dates forward by
        /// the whole weeks from the day it was written to today.
        /// </summary>
        public static DateTime SeedDay(int year, int month, int day)
        {
            return new DateTime(year, month, day).AddDays(ApiServer.Store.SeedDaysMoved);
        }

        public static string NewDataFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "melvirix-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("MELVIRIX_DATA", folder);
            return folder;
        }
    }
}
