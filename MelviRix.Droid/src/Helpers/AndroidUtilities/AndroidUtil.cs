using Android.Content;

namespace MelviRix.Droid.Helpers.AndroidUtilities
{
    /// <summary>
    /// The activity's context, set by MainActivity.OnCreate, for services created outside it.
    /// </summary>
    public static class AndroidUtil
    {
        public static Context Context { get; set; }
    }
}
