namespace MelviRix.Helpers.DeviceOrientaion
{
    /// <summary>
    /// Locks the screen to portrait and releases the lock again; the platform registers its
    /// implementation with the DependencyService.
    /// </summary>
    public interface IOrientationHandler
    {
        void ForcePortrait();
        void ForceBothOrientaion();
    }
}
