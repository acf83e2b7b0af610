/*
 * Sets a numeric badge count or clears it.
 */
namespace MelviRix.Common.Settings
{
    public interface IBadgeService
    {
        void SetBadge(int badgeNumber);

        void ClearBadge();
    }
}
