// Stand-in for Realm's Realms.RealmConfiguration: names the database a Realm opens.
using System;
using System.IO;

namespace Realms
{
    public class RealmConfiguration
    {
        /// <summary>
        /// A relative path (or none: "default.realm") is taken in the app's data folder
        /// (MELVIRIX_DATA), as a device keeps an app's databases in the app's own files.
        /// </summary>
        public RealmConfiguration(string optionalPath = null)
        {
            var folder = Environment.GetEnvironmentVariable("MELVIRIX_DATA");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Path.GetTempPath(), "MelviRix");
            DatabasePath = Path.Combine(folder, string.IsNullOrEmpty(optionalPath) ? "default.realm" : optionalPath);
        }

        /// <summary>
        /// Instances opened with the same path share the same objects.
        /// </summary>
        internal string DatabasePath { get; }
    }
}
