using System.IO;
using System.Threading.Tasks;
using Android.App;
using MelviRix.Common.FileServices;

namespace MelviRix.Droid.Helpers.FileHelper
{
    /// <summary>
    /// Pictures are kept as files in the app's "Pictures" folder, one per file name; the image
    /// cache is the app's cache folder.
    /// </summary>
    public class Picture : IPicture
    {
        static string Folder
        {
            get
            {
                var folder = Path.Combine(Application.Context.FilesDir.AbsolutePath, "Pictures");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public async Task SavePictureToDisk(byte[] byteFile, string filename)
        {
            using (var stream = File.Create(Path.Combine(Folder, filename)))
                await stream.WriteAsync(byteFile, 0, byteFile.Length);
        }

        /// <summary>
        /// The stored file's path, or an empty string when there is none.
        /// </summary>
        public string GetPictureFromDisk(string filename)
        {
            if (string.IsNullOrEmpty(filename))
                return string.Empty;
            var path = Path.Combine(Folder, filename);
            return File.Exists(path) ? path : string.Empty;
        }

        public void RemovePictureFromDisk(string filename)
        {
            if (string.IsNullOrEmpty(filename))
                return;
            var path = Path.Combine(Folder, filename);
            if (File.Exists(path))
                File.Delete(path);
        }

        public void RemoveImageCache()
        {
            var cache = new DirectoryInfo(Application.Context.CacheDir.AbsolutePath);
            foreach (var file in cache.GetFiles())
                file.Delete();
            foreach (var dir in cache.GetDirectories())
                dir.Delete(true);
        }
    }
}
