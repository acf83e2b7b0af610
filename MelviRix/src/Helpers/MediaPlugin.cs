/*
 * Opens the gallery through the CrossMedia plugin and turns the chosen photo into an
 * ImageDataModel holding its file name and all of its bytes. GetPhotoByte reuses GetImageData and
 * keeps only the bytes.
 */
using System.IO;
using System.Threading.Tasks;
using MelviRix.Models.CommonModels;
using Plugin.Media;

namespace MelviRix.Helpers
{
    /// <summary>
    /// Gallery photo picking through CrossMedia. Both methods give null when the user leaves the
    /// gallery without choosing a photo.
    /// </summary>
    public class MediaPlugin : IMediaPlugin
    {
        public async Task<ImageDataModel> GetImageData()
        {
            // The plugin is initialised on every call, before any picker request is made.
            await CrossMedia.Current.Initialize();

            // The picked file and its stream are disposed once the bytes are copied, so the model
            // never holds an open stream.
            using (var file = await CrossMedia.Current.PickPhotoAsync())
            {
                if (file == null)
                    return null;

                using (var stream = file.GetStream())
                {
                    return new ImageDataModel
                    {
                        FileName = Path.GetFileName(file.Path),
                        FileBytes = ReadAll(stream)
                    };
                }
            }
        }

        public async Task<byte[]> GetPhotoByte()
        {
            var image = await GetImageData();
            // Passes on null when no photo was picked instead of failing.
            return image?.FileBytes;
        }

        /// <summary>
        /// Copies the stream from its current position to the end into memory and returns a new
        /// array of exactly that length.
        /// </summary>
        private static byte[] ReadAll(Stream stream)
        {
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
