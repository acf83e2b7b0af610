// Stand-in for Mono.Android's Android.Content: contexts, shared preferences kept as files in the
// app's data folder, content values, intents and the clipboard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
        WorldReadable = 1,
        WorldWriteable = 2,
        Append = 32768
    }

    public class Context : Java.Lang.Object
    {
        public const string ClipboardService = "clipboard";

        static readonly object Gate = new object();
        static readonly Dictionary<string, SharedPreferences> Preferences = new Dictionary<string, SharedPreferences>();
        static readonly ClipboardManager Clipboard = new ClipboardManager();
        static readonly ContentResolver Resolver = new ContentResolver();
        static Resources _resources;

        /// <summary>
        /// The app's data folder: the environment variable MELVIRIX_DATA, else a new temporary
        /// folder, which is then written to MELVIRIX_DATA so every part of the process uses the
        /// same one. Read on every use, so a host may point it elsewhere between runs.
        /// </summary>
        public static string DataDirectory
        {
            get
            {
                lock (Gate)
                {
                    var dir = Environment.GetEnvironmentVariable("MELVIRIX_DATA");
                    if (string.IsNullOrEmpty(dir))
                    {
                        dir = Path.Combine(Path.GetTempPath(), "melvirix-" + Guid.NewGuid().ToString("N"));
                        Environment.SetEnvironmentVariable("MELVIRIX_DATA", dir);
                    }
                    Directory.CreateDirectory(dir);
                    return dir;
                }
            }
        }

        public virtual Java.IO.File FilesDir => Dir("files");

        public virtual Java.IO.File CacheDir => Dir("cache");

        static Java.IO.File Dir(string name)
        {
            var path = Path.Combine(DataDirectory, name);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        /// <summary>
        /// Taken from the app assembly's name in lower case, where Android reads the package name
        /// from the manifest.
        /// </summary>
        public virtual string PackageName => PackageManager.AppAssembly.GetName().Name.ToLowerInvariant();

        public virtual PackageManager PackageManager { get; } = new PackageManager();

        public virtual ContentResolver ContentResolver => Resolver;

        public virtual Resources Resources
        {
            get
            {
                lock (Gate)
                    return _resources ?? (_resources = new Resources());
            }
        }

        public virtual AssetManager Assets => Resources.Assets;

        /// <summary>
        /// The mode is ignored; recent Android versions throw a SecurityException for the
        /// world-readable and world-writeable modes.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            lock (Gate)
            {
                var dir = Path.Combine(DataDirectory, "shared_prefs");
                var path = Path.Combine(dir, name + ".xml");
                if (!Preferences.TryGetValue(path, out var prefs))
                {
                    Directory.CreateDirectory(dir);
                    prefs = new SharedPreferences(path);
                    Preferences[path] = prefs;
                }
                return prefs;
            }
        }

        public virtual object GetSystemService(string name)
        {
            switch (name)
            {
                case ClipboardService:
                    return Clipboard;
                default:
                    // Any other name gives null here, where Android returns the matching system
                    // service for each name it knows.
                    return null;
            }
        }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
    }

    /// <summary>
    /// One preferences file, kept as the XML map Android writes.
    /// </summary>
    class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        readonly string _path;
        readonly object _gate = new object();
        Dictionary<string, string> _values;

        public SharedPreferences(string path)
        {
            _path = path;
        }

        Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    // Only string entries are read, and Write saves only these, so entries of
                    // other types in the file are lost at the next commit; Android keeps them.
                    _values = File.Exists(_path)
                        ? XDocument.Load(_path).Root.Elements("string").ToDictionary(e => (string)e.Attribute("name"), e => e.Value)
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public string GetString(string key, string defValue)
        {
            lock (_gate) return Values.TryGetValue(key, out var v) ? v : defValue;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        bool Write(Dictionary<string, string> changes)
        {
            lock (_gate)
            {
                foreach (var pair in changes)
                {
                    if (pair.Value == null)
                        Values.Remove(pair.Key);
                    else
                        Values[pair.Key] = pair.Value;
                }
                var root = new XElement("map", Values.Select(p => new XElement("string", new XAttribute("name", p.Key), p.Value)));
                try
                {
                    var temp = _path + ".tmp";
                    new XDocument(root).Save(temp);
                    if (File.Exists(_path))
                        File.Delete(_path);
                    File.Move(temp, _path);
                    return true;
                }
                catch (IOException)
                {
                    return false;
                }
            }
        }

        class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences _owner;
            readonly Dictionary<string, string> _changes = new Dictionary<string, string>();

            public Editor(SharedPreferences owner) { _owner = owner; }

            public ISharedPreferencesEditor PutString(string key, string value) { _changes[key] = value; return this; }
            public bool Commit() => _owner.Write(_changes);
        }
    }

    public class ContentValues : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void Put(string key, string value) => _values[key] = value;
        /// <summary>
        /// Stored as a long, where Android keeps an Integer, so Get returns another type than on a
        /// device.
        /// </summary>
        public void Put(string key, int value) => _values[key] = (long)value;
        public void Put(string key, long value) => _values[key] = value;
        /// <summary>
        /// Stored as 1 or 0 in a long, where Android keeps a Boolean.
        /// </summary>
        public void Put(string key, bool value) => _values[key] = value ? 1L : 0L;

        public object Get(string key) => _values.TryGetValue(key, out var v) ? v : null;

        public ICollection<string> KeySet() => _values.Keys;
    }

    public static class ContentUris
    {
        public static Android.Net.Uri.Builder AppendId(Android.Net.Uri.Builder builder, long id) => builder.AppendPath(id.ToString());

        public static Android.Net.Uri WithAppendedId(Android.Net.Uri contentUri, long id) => AppendId(contentUri.BuildUpon(), id).Build();
    }

    public class Intent : Java.Lang.Object
    {
        public Intent() { }

        /// <summary>
        /// Null, as on Android for an intent nothing was put in: the host starts the activity
        /// with a plain intent.
        /// </summary>
        public Android.OS.Bundle Extras { get; }
    }

    public class ClipData : Java.Lang.Object
    {
        readonly List<Item> _items = new List<Item>();

        public static ClipData NewPlainText(string label, string text)
        {
            // The label is dropped; Android keeps it in the clip's description.
            var clip = new ClipData();
            clip._items.Add(new Item(text));
            return clip;
        }

        public Item GetItemAt(int index) => _items[index];

        public class Item : Java.Lang.Object
        {
            public Item(string text) { Text = text; }

            public string Text { get; }
        }
    }

    public class ClipboardManager : Java.Lang.Object
    {
        /// <summary>
        /// Held only in this process; Android's clipboard is shared across apps and tells change
        /// listeners.
        /// </summary>
        public ClipData PrimaryClip { get; set; }
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }

    public enum Permission
    {
        Granted = 0,
        Denied = -1
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    /// <summary>
    /// The package is the app's assembly (the first that holds an activity): its version is the
    /// package's version name, and its build number the version code.
    /// </summary>
    public class PackageManager : Java.Lang.Object
    {
        static Assembly _appAssembly;

        /// <summary>
        /// Set by the first activity made outside the stand-ins.
        /// </summary>
        internal static Assembly AppAssembly
        {
            get => _appAssembly ?? Assembly.GetEntryAssembly() ?? typeof(PackageManager).Assembly;
            set { if (_appAssembly == null) _appAssembly = value; }
        }

        /// <summary>
        /// packageName and flags are ignored, so any name gives the app's own info, where Android
        /// throws NameNotFoundException for a package it doesn't know.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            var version = AppAssembly.GetName().Version ?? new Version(1, 0);
            var informational = AppAssembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
            return new PackageInfo
            {
                VersionName = string.IsNullOrEmpty(informational) ? version.ToString(3) : informational.Split('+')[0],
                VersionCode = Math.Max(version.Build, 1)
            };
        }
    }
}

namespace Android.Content.Res
{
    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2
    }

    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;

        /// <summary>
        /// Portrait by default, where a new Android Configuration starts with orientation
        /// undefined.
        /// </summary>
        public Orientation Orientation { get; set; } = Orientation.Portrait;
    }

    public class ColorStateList : Java.Lang.Object
    {
        ColorStateList(Android.Graphics.Color color) { DefaultColor = color; }

        public Android.Graphics.Color DefaultColor { get; }

        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(color);
    }

    /// <summary>
    /// The app's assets: its packaged Assets folder, found next to the app's assembly.
    /// </summary>
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName) =>
            File.OpenRead(Path.Combine(Path.GetDirectoryName(PackageManager.AppAssembly.Location), "Assets", fileName));
    }

    public class Resources : Java.Lang.Object
    {
        public Configuration Configuration { get; set; } = new Configuration();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public AssetManager Assets { get; } = new AssetManager();
    }
}
