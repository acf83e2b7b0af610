using System.IO;
using MelviRix.Helpers.FileHelper;

namespace MelviRix.Droid.Helpers.FileHelper
{
    /// <summary>
    /// A picked file may be uploaded when its name ends in .pdf, .jpg, .jpeg or .png.
    /// </summary>
    public class FileHelper : IFileHelper
    {
        public bool FileExtensionHelper(string fileName, byte[] data)
        {
            if (string.IsNullOrEmpty(fileName))
                return false;
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".pdf":
                case ".jpg":
                case ".jpeg":
                case ".png":
                    return true;
                default:
                    return false;
            }
        }
    }
}
