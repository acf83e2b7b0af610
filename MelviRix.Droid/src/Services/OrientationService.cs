using MelviRix.Helpers;
using Orientation = Android.Content.Res.Orientation;

namespace MelviRix.Droid.Services
{
    /// <summary>
    /// "Portrait" or "Landscape" locks the activity's rotation through MainActivity.LockRotation;
    /// any other value leaves it unchanged.
    /// </summary>
    public class OrientationService : IOrientationService
    {
        public void SetOrientation(string orientation)
        {
            switch (orientation)
            {
                case "Portrait":
                    MainActivity.Activity?.LockRotation(Orientation.Portrait);
                    break;
                case "Landscape":
                    MainActivity.Activity?.LockRotation(Orientation.Landscape);
                    break;
            }
        }
    }
}
