namespace MelviRix.Helpers
{
    public interface IOrientationService
    {
        /// <summary>
        /// Turns the screen to "Portrait" or "Landscape".
        /// </summary>
        void SetOrientation(string orientation);
    }
}
