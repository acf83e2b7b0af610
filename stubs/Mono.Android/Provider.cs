// Stand-in for Mono.Android's Android.Provider, Android.Database and Android.Net: the device
// calendar as an in-memory content provider (one local calendar, its events, reminders and
// instances), cursors over its rows, and content URIs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string _text;

        Uri(string text) { _text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);

        string PathPart
        {
            get
            {
                var text = _text;
                var q = text.IndexOfAny(new[] { '?', '#' });
                if (q >= 0)
                    text = text.Substring(0, q);
                var s = text.IndexOf("://", StringComparison.Ordinal);
                if (s < 0)
                    return text;
                var slash = text.IndexOf('/', s + 3);
                return slash < 0 ? string.Empty : text.Substring(slash);
            }
        }

        public string Authority
        {
            get
            {
                var s = _text.IndexOf("://", StringComparison.Ordinal);
                if (s < 0)
                    return null;
                var rest = _text.Substring(s + 3);
                var end = rest.IndexOfAny(new[] { '/', '?', '#' });
                return end < 0 ? rest : rest.Substring(0, end);
            }
        }

        /// <summary>
        /// Segments keep their percent-encoding here, unlike Android's Uri, whose path segments
        /// come back decoded.
        /// </summary>
        public IList<string> PathSegments => PathPart.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

        public string LastPathSegment => PathSegments.LastOrDefault();

        public Builder BuildUpon() => new Builder(_text);

        public override string ToString() => _text;

        public override bool Equals(object obj) => obj is Uri other && other._text == _text;

        public override int GetHashCode() => _text.GetHashCode();

        public class Builder : Java.Lang.Object
        {
            string _text;

            internal Builder(string text) { _text = text; }

            public Builder AppendPath(string segment)
            {
                // The segment goes after the whole text, so a query or fragment already in the URI
                // ends up ahead of it; Android's builder keeps the path apart and appends to that.
                _text = _text.TrimEnd('/') + "/" + System.Uri.EscapeDataString(segment);
                return this;
            }

            public Uri Build() => new Uri(_text);
        }
    }
}

namespace Android.Database
{
    public interface ICursor
    {
        int Count { get; }
        bool MoveToNext();
        bool MoveToPosition(int position);
        int GetColumnIndex(string columnName);
        int GetInt(int columnIndex);
        long GetLong(int columnIndex);
    }

    /// <summary>
    /// A cursor over rows held in memory.
    /// </summary>
    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] _columns;
        readonly List<object[]> _rows = new List<object[]>();

        public MatrixCursor(string[] columnNames) { _columns = columnNames; }

        public void AddRow(object[] columnValues) => _rows.Add(columnValues);

        public int Count => _rows.Count;
        public int Position { get; private set; } = -1;
        public bool MoveToNext() => MoveToPosition(Position + 1);

        public bool MoveToPosition(int position)
        {
            Position = Math.Max(-1, Math.Min(position, _rows.Count));
            return Position >= 0 && Position < _rows.Count;
        }

        public int GetColumnIndex(string columnName) => Array.IndexOf(_columns, columnName);

        object Value(int columnIndex)
        {
            // Reading off a row throws IndexOutOfRangeException here, where Android's cursor
            // throws CursorIndexOutOfBoundsException.
            if (Position < 0 || Position >= _rows.Count)
                throw new IndexOutOfRangeException("Cursor is not on a row");
            return _rows[Position][columnIndex];
        }

        public int GetInt(int columnIndex) => Convert.ToInt32(Value(columnIndex) ?? 0);
        public long GetLong(int columnIndex) => Convert.ToInt64(Value(columnIndex) ?? 0L);
    }
}

namespace Android.Content
{
    using Android.Database;
    using Android.Provider;

    /// <summary>
    /// Resolves content URIs of the calendar provider; other authorities hold no data.
    /// </summary>
    public class ContentResolver : Java.Lang.Object
    {
        readonly object _gate = new object();
        readonly Dictionary<string, List<Dictionary<string, object>>> _tables = new Dictionary<string, List<Dictionary<string, object>>>();
        long _nextId = 1;

        public ContentResolver()
        {
            Table("calendars").Add(new Dictionary<string, object>
            {
                [CalendarContract.Calendars.InterfaceConsts.Id] = _nextId++,
                [CalendarContract.Calendars.InterfaceConsts.CalendarDisplayName] = "Calendar",
                [CalendarContract.Calendars.InterfaceConsts.AccountName] = "local"
            });
        }

        List<Dictionary<string, object>> Table(string name)
        {
            if (!_tables.TryGetValue(name, out var rows))
                _tables[name] = rows = new List<Dictionary<string, object>>();
            return rows;
        }

        static bool IsCalendar(Android.Net.Uri uri) => uri.Authority == CalendarContract.Authority;

        public Android.Net.Uri Insert(Android.Net.Uri url, ContentValues values)
        {
            // An authority other than the calendar's gives null here, unlike Android, which throws
            // IllegalArgumentException for an unknown URL.
            if (!IsCalendar(url))
                return null;
            var segments = url.PathSegments;
            lock (_gate)
            {
                // The row is stored as given and no column is checked, whereas the device calendar
                // provider rejects an event that lacks required columns such as its calendar id,
                // start or time zone.
                var row = values.KeySet().ToDictionary(k => k, k => values.Get(k));
                var id = _nextId++;
                row[CalendarContract.Events.InterfaceConsts.Id] = id;
                Table(segments[0]).Add(row);
                return ContentUris.WithAppendedId(url, id);
            }
        }

        public int Delete(Android.Net.Uri url, string where, string[] selectionArgs)
        {
            // An unknown authority gives 0 here, where Android throws IllegalArgumentException for
            // an unknown URL.
            if (!IsCalendar(url))
                return 0;
            var segments = url.PathSegments;
            lock (_gate)
            {
                var rows = Table(segments[0]);
                var match = Matches(where, selectionArgs);
                var removed = rows.Where(r => (segments.Count < 2 || Equals(Convert.ToString(r[CalendarContract.Events.InterfaceConsts.Id]), segments[1])) && match(r)).ToList();
                foreach (var r in removed)
                    rows.Remove(r);
                if (segments[0] == "events")
                {
                    var ids = new HashSet<long>(removed.Select(r => Convert.ToInt64(r[CalendarContract.Events.InterfaceConsts.Id])));
                    Table("reminders").RemoveAll(r => r.TryGetValue(CalendarContract.Reminders.InterfaceConsts.EventId, out var e) && ids.Contains(Convert.ToInt64(e)));
                }
                return removed.Count;
            }
        }

        /// <summary>
        /// sortOrder is ignored and rows come back in insertion order; an unknown authority gives
        /// an empty cursor, where Android's query returns null.
        /// </summary>
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var cursor = new MatrixCursor(projection ?? new string[0]);
            if (!IsCalendar(uri))
                return cursor;
            var segments = uri.PathSegments;
            lock (_gate)
            {
                IEnumerable<Dictionary<string, object>> rows;
                // Recurring events are not expanded: each overlapping event yields one instance
                // beginning at its dtstart, whereas the device provider expands recurrences into
                // many.
                if (segments[0] == "instances")
                {
                    // instances/when/{begin}/{end}: one instance per event that overlaps the range.
                    var begin = long.Parse(segments[2]);
                    var end = long.Parse(segments[3]);
                    rows = Table("events")
                        .Where(e => Convert.ToInt64(Get(e, CalendarContract.Events.InterfaceConsts.Dtstart) ?? 0L) <= end
                                 && Convert.ToInt64(Get(e, CalendarContract.Events.InterfaceConsts.Dtend) ?? Get(e, CalendarContract.Events.InterfaceConsts.Dtstart) ?? 0L) >= begin)
                        .Select(e => new Dictionary<string, object>(e)
                        {
                            [CalendarContract.Instances.EventId] = e[CalendarContract.Events.InterfaceConsts.Id],
                            [CalendarContract.Instances.Begin] = Get(e, CalendarContract.Events.InterfaceConsts.Dtstart)
                        });
                }
                else
                {
                    rows = Table(segments[0]);
                    if (segments.Count > 1)
                        rows = rows.Where(r => Convert.ToString(r[CalendarContract.Events.InterfaceConsts.Id]) == segments[1]);
                }
                var match = Matches(selection, selectionArgs);
                foreach (var row in rows.Where(match).ToList())
                    cursor.AddRow((projection ?? new string[0]).Select(c => Get(row, c)).ToArray());
            }
            return cursor;
        }

        static object Get(Dictionary<string, object> row, string column) => row.TryGetValue(column, out var v) ? v : null;

        /// <summary>
        /// Selections of the form "a = ? AND b = ?" (the form callers here write).
        /// </summary>
        static Func<Dictionary<string, object>, bool> Matches(string selection, string[] args)
        {
            // Only equality terms joined by AND are understood, compared by their string forms;
            // OR, other operators, or quoted text holding '=' or ' AND ' are not, whereas the
            // device provider evaluates the selection as SQL.
            if (string.IsNullOrWhiteSpace(selection))
                return r => true;
            var terms = selection.Split(new[] { " AND ", " and " }, StringSplitOptions.None)
                .Select(t => t.Split('='))
                .Select(p => new { Column = p[0].Trim().Trim('(', ')'), Value = p[1].Trim().Trim('(', ')') })
                .ToList();
            var argIndex = 0;
            var expected = terms.Select(t => t.Value == "?" ? args[argIndex++] : t.Value.Trim('\'')).ToList();
            return r => terms.Select((t, i) => Convert.ToString(Get(r, t.Column)) == expected[i]).All(b => b);
        }
    }
}

namespace Android.Provider
{
    public enum RemindersMethod
    {
        Default = 0,
        Alert = 1,
        Email = 2,
        Sms = 3,
        Alarm = 4
    }

    public static class CalendarContract
    {
        public const string Authority = "com.android.calendar";

        public static class Calendars
        {
            public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.calendar/calendars");

            public static class InterfaceConsts
            {
                public const string Id = "_id";
                public const string CalendarDisplayName = "calendar_displayName";
                public const string AccountName = "account_name";
            }
        }

        public static class Events
        {
            public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.calendar/events");

            public static class InterfaceConsts
            {
                public const string Id = "_id";
                public const string CalendarId = "calendar_id";
                public const string Title = "title";
                public const string Description = "description";
                public const string EventLocation = "eventLocation";
                public const string AllDay = "allDay";
                public const string Dtstart = "dtstart";
                public const string Dtend = "dtend";
                public const string EventTimezone = "eventTimezone";
                public const string EventEndTimezone = "eventEndTimezone";
            }
        }

        public static class Instances
        {
            public const string EventId = "event_id";
            public const string Begin = "begin";

            public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.calendar/instances/when");
        }

        public static class Reminders
        {
            public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.calendar/reminders");

            public static class InterfaceConsts
            {
                public const string EventId = "event_id";
                public const string Minutes = "minutes";
                public const string Method = "method";
            }
        }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteCalendar = "android.permission.WRITE_CALENDAR";
        }
    }

    public static class Resource
    {
        public static class Attribute
        {
            public const int StatePressed = 16842919;
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        /// <summary>
        /// Every permission is granted on the headless device.
        /// </summary>
        public static Android.Content.PM.Permission CheckSelfPermission(Android.Content.Context context, string permission) => Android.Content.PM.Permission.Granted;
    }
}

namespace Android.Support.V4.App
{
    public class FragmentTransaction : Java.Lang.Object
    {
    }
}
