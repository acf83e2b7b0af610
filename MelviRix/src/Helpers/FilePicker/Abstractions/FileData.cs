using System;
using System.IO;

namespace MelviRix.Helpers.FilePicker.Abstractions
{
    /// <summary>
    /// File data containing file name and data.
    /// </summary>
    public class FileData : IDisposable
    {
        /// <summary>
        /// File name
        /// </summary>
        private string _fileName;

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName
        {
            get
            {
                // Every member throws ObjectDisposedException once Dispose has run, even those
                // that only return a stored string.
                if (_isDisposed) throw new ObjectDisposedException(null);
                return _fileName;
            }
            set
            {
                if (_isDisposed) throw new ObjectDisposedException(null);
                _fileName = value;
            }
        }

        /// <summary>
        /// File path
        /// </summary>
        private string _filePath;

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath
        {
            get
            {
                if (_isDisposed) throw new ObjectDisposedException(null);
                return _filePath;
            }
            set
            {
                if (_isDisposed) throw new ObjectDisposedException(null);
                _filePath = value;
            }
        }

        /// <summary>
        /// Read stream into byte array
        /// </summary>
        public static byte[] Read(Stream input)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                // Reads from the stream's current position to its end. The input is left open for
                // the caller to dispose.
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// To array
        /// </summary>
        public byte[] DataArray { get { using (var s = GetStream()) return Read(s); } }

        /// <summary>
        /// Gets the content stream. Remember to dispose of this when done.
        /// </summary>
        /// <returns>Stream.</returns>
        public Stream GetStream()
        {
            // Each call invokes the factory, so DataArray opens a fresh stream and reads the whole
            // content on every access. With the parameterless constructor the factory is null and
            // this throws NullReferenceException.
            if (_isDisposed) throw new ObjectDisposedException(null);
            return _stream();
        }

        private Func<Stream> _stream;
        private Action<bool> _dispose;
        private bool _isDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileData"/> class.
        /// </summary>
        public FileData() { }

        /// <summary>
        /// Parameteterized constructor
        /// </summary>
        public FileData(string filePath, string fileName, Func<Stream> stream, Action<bool> dispose = null)
        {
            _filePath = filePath;
            _fileName = fileName;
            _stream = stream;
            _dispose = dispose;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        private void Dispose(bool disposing)
        {
            // The flag is set before the callback runs, so a repeated Dispose or the finalizer
            // never calls it twice. The callback gets true from Dispose and false from the
            // finalizer, when other managed objects may already be finalized. Streams returned by
            // GetStream are not closed here.
            if (_isDisposed) return;
            _isDisposed = true;
            if (_dispose != null)
                _dispose(disposing);
        }

        /// <summary>
        /// Dispose on garbage collection
        /// </summary>
        ~FileData()
        {
            Dispose(false);
        }
    }
}
