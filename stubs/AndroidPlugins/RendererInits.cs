// Stand-in for the Android renderers' Init calls of FFImageLoading, ImageCircle, RoundedBoxView and
// Plugin.MediaManager: on a device Init keeps the renderer in the build; the headless platform draws
// these views with its plain renderer, so there is nothing more to set up.
namespace FFImageLoading.Forms.Droid
{
    public static class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}

namespace ImageCircle.Forms.Plugin.Droid
{
    public static class ImageCircleRenderer
    {
        public static void Init()
        {
        }
    }
}

namespace RoundedBoxView.Forms.Plugin.Droid
{
    public static class RoundedBoxViewRenderer
    {
        public static void Init()
        {
        }
    }
}

namespace Plugin.MediaManager.Forms.Android
{
    public static class VideoViewRenderer
    {
        public static void Init()
        {
        }
    }
}
