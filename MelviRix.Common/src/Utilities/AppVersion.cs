/*
 * Parses a dotted version string into major, minor and patch numbers, ignoring any parts after the
 * third. A null string, fewer than three parts or a non-numeric part sets IsError instead of
 * throwing. VersionStr is assigned first, so it keeps the raw text even when parsing fails.
 */
using System;

namespace MelviRix.Common.Utilities
{
    public class AppVersion
    {
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Patch { get; set; }
        public bool IsError { get; set; }
        public string VersionStr { get; set; }

        public AppVersion(string strVersion)
        {
            try
            {
                VersionStr = strVersion;
                var version = strVersion.Split('.');
                Major = Convert.ToInt32(version[0]);
                Minor = Convert.ToInt32(version[1]);
                Patch = Convert.ToInt32(version[2]);
            }
            catch
            {
                IsError = true;
            }
        }
    }
}
