// Stand-in for PCLAppConfig.ConfigurationManager: the app settings, read from what the host or a test sets in AppSettings.
namespace PCLAppConfig
{
    using System.Collections.Specialized;

    public static class ConfigurationManager
    {
        /// <summary>
        /// The settings by key; a key not set reads as null.
        /// </summary>
        public static NameValueCollection AppSettings { get; } = new NameValueCollection();
    }
}
