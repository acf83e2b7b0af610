// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init: sets up a headless platform whose main
// thread is the main looper's, with its timers and ticker, named sizes and system styles.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>
        /// The activity Init was given.
        /// </summary>
        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
                return;
            // Fixes the app's data folder (and MELVIRIX_DATA) before anything reads it.
            GC.KeepAlive(global::Android.Content.Context.DataDirectory);
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new HeadlessDeviceInfo(activity);
            var metrics = activity.Resources.DisplayMetrics;
            var shortSide = Math.Min(metrics.WidthPixels, metrics.HeightPixels) / metrics.Density;
            Device.SetIdiom(shortSide >= 600 ? TargetIdiom.Tablet : TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.Register<IDeserializer, Deserializer>();
            Platform.Android.Platform.RegisterRenderers();
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    class HeadlessDeviceInfo : DeviceInfo
    {
        readonly Context _context;

        public HeadlessDeviceInfo(Context context) { _context = context; }

        global::Android.Util.DisplayMetrics Metrics => _context.Resources.DisplayMetrics;

        public override Size PixelScreenSize => new Size(Metrics.WidthPixels, Metrics.HeightPixels);

        public override Size ScaledScreenSize => new Size(Metrics.WidthPixels / Metrics.Density, Metrics.HeightPixels / Metrics.Density);

        public override double ScalingFactor => Metrics.Density;
    }

    class HeadlessPlatformServices : IPlatformServices
    {
        static Handler MainHandler => new Handler(Looper.MainLooper);

        public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => MainHandler.Post(action);

        public Ticker CreateTicker() => new HeadlessTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();

        public string GetHash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        string IPlatformServices.GetMD5Hash(string input) => GetHash(input);

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Android's text sizes in scaled pixels.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Default:
                    return 14;
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        /// <summary>
        /// Without fonts, text is measured as 0.55 em per character and 1.2 em per line.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var renderer = Platform.GetRenderer(view);
            if (renderer != null)
                return renderer.GetDesiredSize(widthConstraint, heightConstraint);
            return Measure.Estimate(view, widthConstraint, heightConstraint);
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                var response = await client.GetAsync(uri, cancellationToken).ConfigureAwait(false);
                return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync().ConfigureAwait(false) : null;
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new DataFolderStorage();

        public void OpenUriAction(Uri uri) => Console.WriteLine("Open URI: " + uri);

        public void QuitApplication() => Console.WriteLine("Quit application");

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            // A timer dies with the application that started it: a later one is a new app, as a
            // new process would be.
            var application = Application.Current;
            var handler = MainHandler;
            Action tick = null;
            tick = () =>
            {
                if (Application.Current == application && callback())
                    handler.PostDelayed(tick, (long)interval.TotalMilliseconds);
            };
            handler.PostDelayed(tick, (long)interval.TotalMilliseconds);
        }
    }

    static class Measure
    {
        public static SizeRequest Estimate(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = null;
            double fontSize = 14;
            switch (view)
            {
                case Label l: text = l.Text ?? l.FormattedText?.ToString(); fontSize = l.FontSize; break;
                case Button b: text = b.Text; fontSize = b.FontSize; break;
                case Entry e: text = string.IsNullOrEmpty(e.Text) ? e.Placeholder : e.Text; fontSize = e.FontSize; break;
                case Editor ed: text = ed.Text; fontSize = ed.FontSize; break;
                case Picker p: text = p.SelectedItem?.ToString() ?? p.Title; fontSize = p.FontSize; break;
                case DatePicker d: text = d.Date.ToString(d.Format); fontSize = d.FontSize; break;
            }
            if (text == null)
                return new SizeRequest(new Size(Math.Min(40, widthConstraint), Math.Min(40, heightConstraint)));
            var width = text.Length * fontSize * 0.55 + ((view is Entry || view is Button || view is Picker) ? 24 : 0);
            var lines = 1;
            if (!double.IsInfinity(widthConstraint) && widthConstraint > 0 && width > widthConstraint)
            {
                lines = (int)Math.Ceiling(width / widthConstraint);
                width = widthConstraint;
            }
            var height = lines * fontSize * 1.2 + ((view is Entry || view is Button || view is Picker) ? 24 : 0);
            return new SizeRequest(new Size(width, height), new Size(Math.Min(width, fontSize), fontSize * 1.2));
        }
    }

    /// <summary>
    /// Fires about 60 times a second on the main thread; a tick waits while the one before it has
    /// not run.
    /// </summary>
    class HeadlessTicker : Ticker
    {
        Timer _timer;
        int _pending;

        protected override void EnableTimer()
        {
            var handler = new Handler(Looper.MainLooper);
            _timer = new Timer(_ =>
            {
                if (Interlocked.Exchange(ref _pending, 1) == 0)
                    handler.Post(() => { _pending = 0; SendSignals(); });
            }, null, 16, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dictionary = new ResourceDictionary();
            dictionary[Device.Styles.TitleStyleKey] = TextStyle(24);
            dictionary[Device.Styles.SubtitleStyleKey] = TextStyle(16);
            dictionary[Device.Styles.BodyStyleKey] = TextStyle(14);
            dictionary[Device.Styles.CaptionStyleKey] = TextStyle(12);
            dictionary[Device.Styles.ListItemTextStyleKey] = TextStyle(16);
            dictionary[Device.Styles.ListItemDetailTextStyleKey] = TextStyle(14);
            return dictionary;
        }

        static Style TextStyle(double size)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = size });
            return style;
        }
    }

    /// <summary>
    /// The application's isolated store is the app's data folder.
    /// </summary>
    class DataFolderStorage : IIsolatedStorageFile
    {
        static string Root => Context.DataDirectory;

        static string Full(string path) => Path.Combine(Root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.FromResult(true);
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, System.IO.FileMode mode, System.IO.FileAccess access)
            => Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, System.IO.FileMode mode, System.IO.FileAccess access, System.IO.FileShare share)
            => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}
