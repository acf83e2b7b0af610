/*
 * Sets or clears the app icon badge through the badge plugin, and a zero or negative count clears
 * it instead of showing a number.
 */
using Plugin.Badge;

namespace MelviRix.Common.Settings
{
    public class BadgeService : IBadgeService
    {
        public void ClearBadge()
        {
            CrossBadge.Current.ClearBadge();
        }

        public void SetBadge(int badgeNumber)
        {
            if (badgeNumber > 0)
            {
                CrossBadge.Current.SetBadge(badgeNumber);
            }
            else
            {
                CrossBadge.Current.ClearBadge();
            }
        }
    }
}
