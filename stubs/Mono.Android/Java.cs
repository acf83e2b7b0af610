// Stand-in for Mono.Android's Java.Lang, Java.Util and Java.IO bindings: plain .NET objects; and
// for Mono.Android.Export's Java.Interop.ExportAttribute.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
    public interface ICharSequence
    {
    }

    public class Object : IDisposable
    {
        public Object() { }

        public Object(IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }

        public IntPtr Handle { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Nothing is released; Xamarin's Java.Lang.Object frees its reference to the Java peer
        /// here.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }
    }
}

namespace Java.Interop
{
    /// <summary>
    /// The name a method is seen by from Java (and from a web page's script).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute(string name) { Name = name; }

        public string Name { get; }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public override string ToString() => Path;
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string language, string country)
        {
            // Case is kept as given; Java lowercases the language and uppercases the country, so
            // Locale("en", "us") and Locale("en", "US") differ here.
            Language = language ?? string.Empty;
            Country = country ?? string.Empty;
        }

        public static Locale Default
        {
            get
            {
                var culture = System.Globalization.CultureInfo.CurrentCulture;
                // A culture name with a script, such as zh-Hans-CN, gives the country Hans, where
                // Java keeps the script apart.
                var parts = culture.Name.Split('-');
                return new Locale(parts[0], parts.Length > 1 ? parts[1] : string.Empty);
            }
        }

        public string Language { get; }

        public string Country { get; }

        public override bool Equals(object obj) => obj is Locale other && other.Language == Language && other.Country == Country;

        public override int GetHashCode() => (Language + "_" + Country).GetHashCode();

        public override string ToString() => Country.Length == 0 ? Language : Language + "_" + Country;
    }

    public class TimeZone : Java.Lang.Object
    {
        internal TimeZoneInfo Info { get; private set; }

        public string ID { get; private set; }

        public static TimeZone GetTimeZone(string id)
        {
            TimeZoneInfo info;
            try
            {
                info = id == "UTC" || id == "GMT" ? TimeZoneInfo.Utc : TimeZoneInfo.FindSystemTimeZoneById(id);
            }
            catch (Exception)
            {
                // Java falls back to GMT for an unknown id.
                info = TimeZoneInfo.Utc;
            }
            // ID keeps the asked id after the UTC fallback; Java's fallback zone reports GMT.
            return new TimeZone { Info = info, ID = id };
        }
    }

    public enum CalendarField
    {
        Year = 1,
        Month = 2,
        DayOfMonth = 5,
        HourOfDay = 11,
        Minute = 12,
        Second = 13,
        Millisecond = 14
    }

    /// <summary>
    /// Gregorian calendar fields in one time zone; out-of-range fields roll over, as Java's lenient
    /// calendar does.
    /// </summary>
    public class Calendar : Java.Lang.Object
    {
        readonly Dictionary<int, int> _fields = new Dictionary<int, int>();
        readonly TimeZone _zone;

        Calendar(TimeZone zone)
        {
            _zone = zone;
            SetFrom(DateTimeOffset.UtcNow);
        }

        public static Calendar GetInstance(TimeZone zone) => new Calendar(zone);

        void SetFrom(DateTimeOffset utc)
        {
            var local = TimeZoneInfo.ConvertTime(utc, _zone.Info).DateTime;
            _fields[(int)CalendarField.Year] = local.Year;
            _fields[(int)CalendarField.Month] = local.Month - 1;
            _fields[(int)CalendarField.DayOfMonth] = local.Day;
            _fields[(int)CalendarField.HourOfDay] = local.Hour;
            _fields[(int)CalendarField.Minute] = local.Minute;
            _fields[(int)CalendarField.Second] = local.Second;
            _fields[(int)CalendarField.Millisecond] = local.Millisecond;
        }

        public void Set(int field, int value)
        {
            _fields[field] = value;
        }

        public long TimeInMillis
        {
            get
            {
                // Fields Set beyond the seven listed are ignored.
                var local = new DateTime(_fields[(int)CalendarField.Year], 1, 1, 0, 0, 0, DateTimeKind.Unspecified)
                    .AddMonths(_fields[(int)CalendarField.Month])
                    .AddDays(_fields[(int)CalendarField.DayOfMonth] - 1)
                    .AddHours(_fields[(int)CalendarField.HourOfDay])
                    .AddMinutes(_fields[(int)CalendarField.Minute])
                    .AddSeconds(_fields[(int)CalendarField.Second])
                    .AddMilliseconds(_fields[(int)CalendarField.Millisecond]);
                var utc = TimeZoneInfo.ConvertTimeToUtc(local, _zone.Info);
                return new DateTimeOffset(utc, TimeSpan.Zero).ToUnixTimeMilliseconds();
            }
        }
    }
}
