// Stand-in for Plugin.MediaManager's entry point, CrossMediaManager. The shared code imports the namespace and calls none of its members; the Android renderer's Init belongs to the Android stand-in.
namespace Plugin.MediaManager
{
    public static class CrossMediaManager
    {
    }
}
