/*
 * Saves picture bytes to disk under a filename, reads a picture back as a string, removes one, and
 * clears an image cache.
 */
namespace MelviRix.Common.FileServices
{
    using System.Threading.Tasks;

    public interface IPicture
    {
        Task SavePictureToDisk(byte[] byteFile, string filename);

        string GetPictureFromDisk(string filename);

        void RemovePictureFromDisk(string filename);

        void RemoveImageCache();
    }
}
