// Stand-in for Mono.Android's Android.OS: bundles and the build version of a headless device.
using System.Collections.Generic;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Kitkat = 19,
        KitkatWatch = 20,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.P;
        }

        public static string Manufacturer { get; set; } = "Headless";
        public static string Model { get; set; } = "Headless Android";
    }

    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public ICollection<string> KeySet() => _values.Keys;

        public bool ContainsKey(string key) => _values.ContainsKey(key);

        public void PutString(string key, string value) => _values[key] = value;

        public string GetString(string key) => _values.TryGetValue(key, out var v) ? v?.ToString() : null;

        public string GetString(string key, string defaultValue) => _values.TryGetValue(key, out var v) ? v?.ToString() : defaultValue;

        public void PutInt(string key, int value) => _values[key] = value;

        public int GetInt(string key) => _values.TryGetValue(key, out var v) && v is int i ? i : 0;

        public void PutBoolean(string key, bool value) => _values[key] = value;

        public bool GetBoolean(string key) => _values.TryGetValue(key, out var v) && v is bool b && b;

        public bool IsEmpty => _values.Count == 0;

        public int Size() => _values.Count;
    }
}
