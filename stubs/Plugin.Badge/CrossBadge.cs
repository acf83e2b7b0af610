// Stand-in for Plugin.Badge.CrossBadge (Xamarin.Badge.Plugin): keeps the app icon's badge count.
namespace Plugin.Badge
{
    public static class CrossBadge
    {
        private static readonly BadgeImplementation Implementation = new BadgeImplementation();

        public static BadgeImplementation Current
        {
            get { return Implementation; }
        }
    }

    public class BadgeImplementation
    {
        public int Count { get; private set; }

        /// <summary>
        /// Only stores the number, unlike the plugin, which puts a badge on the app icon.
        /// </summary>
        public void SetBadge(int badgeNumber)
        {
            Count = badgeNumber;
        }

        public void ClearBadge()
        {
            Count = 0;
        }
    }
}
