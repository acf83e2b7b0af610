// Stand-in for Plugin.Media (CrossMedia): no gallery here; a pick returns the next photo a test queued, or null (cancelled) when none is queued.
namespace Plugin.Media
{
    using System.Collections.Concurrent;
    using System.Threading.Tasks;
    using Plugin.Media.Abstractions;

    public static class CrossMedia
    {
        private static readonly ConcurrentQueue<MediaFile> Queued = new ConcurrentQueue<MediaFile>();

        public static IMedia Current { get; } = new QueuedMedia();

        /// <summary>
        /// Queues the photo the next pick returns, as if the user chose it.
        /// </summary>
        public static void Enqueue(MediaFile file)
        {
            Queued.Enqueue(file);
        }

        private class QueuedMedia : IMedia
        {
            public Task<bool> Initialize()
            {
                return Task.FromResult(true);
            }

            public Task<MediaFile> PickPhotoAsync()
            {
                MediaFile file;
                return Task.FromResult(Queued.TryDequeue(out file) ? file : null);
            }
        }
    }
}
