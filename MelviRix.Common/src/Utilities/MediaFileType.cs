/*
 * Classifies media files; None is set to -1, so Video is 0 and Photo is 1, which makes the default
 * value Video rather than None.
 */
namespace MelviRix.Common.Utilities
{
    public enum MediaFileType
    {
        None = -1,
        Video,
        Photo
    }
}
