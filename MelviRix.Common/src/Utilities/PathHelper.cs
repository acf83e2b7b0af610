/*
 * Sorts a path or URL into video, photo or neither by its file extension, compared without regard
 * to case.
 */
using System;
using System.IO;
using System.Linq;

namespace MelviRix.Common.Utilities
{
    public class PathHelper
    {
        public static MediaFileType GetMediaFileType(string url)
        {
            // Path.GetExtension keeps the dot and takes only the text after the last dot, so
            // "clip.final.MOV" yields ".MOV" and counts as video. A name with no extension matches
            // neither list and gives None.
            if (new string[] { ".3GP", ".AVI", ".MP4", ".DIVX", ".WMV", ".MPG", ".H264", ".ASF", ".MOV", ".AVCHD" }
                .Contains(Path.GetExtension(url), StringComparer.OrdinalIgnoreCase))
            {
                return MediaFileType.Video;
            }

            if (new string[] { ".PNG", ".JPG", ".JPEG", ".BMP", ".GIF" }
                .Contains(Path.GetExtension(url), StringComparer.OrdinalIgnoreCase))
            {
                return MediaFileType.Photo;
            }

            return MediaFileType.None;
        }
    }
}
