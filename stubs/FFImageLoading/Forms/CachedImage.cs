// Stand-in for FFImageLoading.Forms.CachedImage: an Image that keeps the caching settings the app sets and, when its Source changes, fetches it and reports Success or Error; it draws nothing.
namespace FFImageLoading.Forms
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net.Http;
    using System.Threading.Tasks;
    using FFImageLoading.Work;
    using Xamarin.Forms;

    public class CachedImage : Image
    {
        /// <summary>
        /// CacheDuration, DownsampleToViewSize, both placeholders and Transformations are only
        /// stored here and nothing reads them, whereas FFImageLoading uses them to cache,
        /// downsample, show placeholders and transform the image.
        /// </summary>
        public static readonly BindableProperty CacheDurationProperty = BindableProperty.Create(
            nameof(CacheDuration), typeof(TimeSpan), typeof(CachedImage), TimeSpan.Zero);

        public static readonly BindableProperty DownsampleToViewSizeProperty = BindableProperty.Create(
            nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty ErrorPlaceholderProperty = BindableProperty.Create(
            nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage), null);

        public static readonly BindableProperty LoadingPlaceholderProperty = BindableProperty.Create(
            nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage), null);

        public static readonly BindableProperty TransformationsProperty = BindableProperty.Create(
            nameof(Transformations), typeof(List<ITransformation>), typeof(CachedImage), null,
            defaultValueCreator: b => new List<ITransformation>());

        public TimeSpan CacheDuration
        {
            get { return (TimeSpan)GetValue(CacheDurationProperty); }
            set { SetValue(CacheDurationProperty, value); }
        }

        public bool DownsampleToViewSize
        {
            get { return (bool)GetValue(DownsampleToViewSizeProperty); }
            set { SetValue(DownsampleToViewSizeProperty, value); }
        }

        public ImageSource ErrorPlaceholder
        {
            get { return (ImageSource)GetValue(ErrorPlaceholderProperty); }
            set { SetValue(ErrorPlaceholderProperty, value); }
        }

        public ImageSource LoadingPlaceholder
        {
            get { return (ImageSource)GetValue(LoadingPlaceholderProperty); }
            set { SetValue(LoadingPlaceholderProperty, value); }
        }

        /// <summary>
        /// Transformations applied to the loaded image, in order.
        /// </summary>
        public List<ITransformation> Transformations
        {
            get { return (List<ITransformation>)GetValue(TransformationsProperty); }
            set { SetValue(TransformationsProperty, value); }
        }

        private int _loadVersion;

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == SourceProperty.PropertyName)
            {
                Load(Source);
            }
        }

        /// <summary>
        /// Fetches the source: a URI over HTTP, a file from disk, a stream from its source. Only
        /// the last source set reports its outcome.
        /// </summary>
        private async void Load(ImageSource source)
        {
            int version = ++_loadVersion;
            if (source == null)
            {
                ((IImageController)this).SetIsLoading(false);
                return;
            }

            ((IImageController)this).SetIsLoading(true);
            Exception error = null;
            try
            {
                await Fetch(source);
            }
            catch (Exception e)
            {
                error = e;
            }

            if (version != _loadVersion)
            {
                return;
            }

            ((IImageController)this).SetIsLoading(false);
            if (error == null)
            {
                Success?.Invoke(this, new CachedImageEvents.SuccessEventArgs());
            }
            else
            {
                Error?.Invoke(this, new CachedImageEvents.ErrorEventArgs(error));
            }
        }

        /// <summary>
        /// This only checks that the source can be reached: an HTTP response is checked for success
        /// and then dropped, a file for existence and a stream for null, and no bytes are decoded,
        /// cached or shown, unlike FFImageLoading, which decodes and displays the image.
        /// </summary>
        private static async Task Fetch(ImageSource source)
        {
            if (source is UriImageSource uriSource)
            {
                using (var client = new HttpClient())
                using (var response = await client.GetAsync(uriSource.Uri))
                {
                    response.EnsureSuccessStatusCode();
                }
            }
            else if (source is FileImageSource fileSource)
            {
                if (!File.Exists(fileSource.File))
                {
                    throw new FileNotFoundException("Image not found.", fileSource.File);
                }
            }
            else if (source is IStreamImageSource streamSource)
            {
                using (var stream = await streamSource.GetStreamAsync())
                {
                    if (stream == null)
                    {
                        throw new InvalidDataException("The image stream is empty.");
                    }
                }
            }
        }

        /// <summary>
        /// Raised when the image has loaded.
        /// </summary>
        public event EventHandler<CachedImageEvents.SuccessEventArgs> Success;

        /// <summary>
        /// Raised when the image could not be loaded.
        /// </summary>
        public event EventHandler<CachedImageEvents.ErrorEventArgs> Error;
    }

    public static class CachedImageEvents
    {
        /// <summary>
        /// Carries no data in this stub, while FFImageLoading's SuccessEventArgs also reports the
        /// image information and the loading result.
        /// </summary>
        public class SuccessEventArgs : EventArgs
        {
        }

        public class ErrorEventArgs : EventArgs
        {
            public ErrorEventArgs(Exception exception)
            {
                Exception = exception;
            }

            public Exception Exception { get; }
        }
    }
}
