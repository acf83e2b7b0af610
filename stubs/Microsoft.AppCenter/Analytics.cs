// Stand-in for Microsoft.AppCenter.Analytics: events are not recorded.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Analytics
{
    /// <summary>
    /// Drops the event; App Center would queue it.
    /// </summary>
    public class Analytics
    {
        public static Task SetEnabledAsync(bool enabled)
        {
            return Task.FromResult(0);
        }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
        }
    }
}
