/*
 * Shared static state: a splash counter and four mutable flags. Instances hold nothing, so every
 * reader and writer in the process sees the same values.
 */
namespace MelviRix.Common.Common
{
    public class AppSettings
    {
        public AppSettings()
        {
        }

        public static int LoadSplashCount = 0;

        public static bool LoadSplashAnimation = true;

        public static bool NavigateToViewer = false;

        public static bool NavigateToWalkthroughViewer = false;

        public static bool ForceLandscape = false;
    }
}
