// Stand-in for Plugin.Media.Abstractions (IMedia, MediaFile): a chosen photo's path and content.
namespace Plugin.Media.Abstractions
{
    using System;
    using System.IO;
    using System.Threading.Tasks;

    public interface IMedia
    {
        Task<bool> Initialize();

        /// <summary>
        /// Lets the user choose a photo from the gallery; null when they cancel.
        /// </summary>
        Task<MediaFile> PickPhotoAsync();
    }

    public class MediaFile : IDisposable
    {
        private readonly Func<Stream> _getStream;

        public MediaFile(string path, Func<Stream> getStream)
        {
            Path = path;
            _getStream = getStream;
        }

        public string Path { get; }

        /// <summary>
        /// A new stream over the photo's content.
        /// </summary>
        public Stream GetStream()
        {
            return _getStream();
        }

        public void Dispose()
        {
        }
    }
}
