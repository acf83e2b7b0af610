// Stand-in for Plugin.FilePicker (CrossFilePicker, IFilePicker): no file browser here; a pick returns the next file a test queued, or null (cancelled) when none is queued.
namespace Plugin.FilePicker
{
    using System.Collections.Concurrent;
    using System.Threading.Tasks;
    using Plugin.FilePicker.Abstractions;

    public static class CrossFilePicker
    {
        private static readonly ConcurrentQueue<FileData> Queued = new ConcurrentQueue<FileData>();

        public static IFilePicker Current { get; } = new QueuedFilePicker();

        /// <summary>
        /// Queues the file the next pick returns, as if the user chose it.
        /// </summary>
        public static void Enqueue(FileData file)
        {
            Queued.Enqueue(file);
        }

        private class QueuedFilePicker : IFilePicker
        {
            public Task<FileData> PickFile(string[] allowedTypes = null)
            {
                FileData file;
                return Task.FromResult(Queued.TryDequeue(out file) ? file : null);
            }
        }
    }
}
