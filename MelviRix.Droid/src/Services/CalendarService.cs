/*
 * Adds, finds and deletes events in the device calendar through the Android calendar content
 * provider, and reports whether calendar write permission is granted. AddEvent puts the event into
 * the first calendar that GetCalendarId returns and attaches a one-day reminder. EventExists and
 * RemoveEvent look up event instances by exact title within a time range. Each path that creates
 * or finds an event writes its ID to the "CalendarAndroid" setting, which EventExists falls back
 * on when its query throws. Every DateTime is turned into UTC milliseconds by GetDateTimeMS before
 * it reaches the provider.
 */
using System;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.App;
using Android.Provider;
using DryIoc;
using Java.Util;
using Xamarin.Forms;
using MelviRix.Common.Settings;
using MelviRix.Droid.Helpers.AndroidUtilities;
using MelviRix.Helpers;

namespace MelviRix.Droid.Services
{
    public class CalendarService : ICalendarService
    {
        ISettings _settings;
        public CalendarService()
        {
            // Resolved from the DryIoc container, so MainActivity.PlatformInitializer must have
            // built the container before this service is constructed.
            _settings = MainActivity.PlatformInitializer.Container.Resolve<ISettings>() as ISettings;
        }

        /// <summary>
        /// Column position of the event ID in INSTANCE_PROJECTION; GetCalendarId also uses it,
        /// because its own projection puts the Id column first.
        /// </summary>
        const int PROJECTION_ID_INDEX = 0;
        static string[] INSTANCE_PROJECTION = new string[] 
        {
            CalendarContract.Instances.EventId,      // 0
            CalendarContract.Instances.Begin,        // 1
            CalendarContract.Events.InterfaceConsts.Title         // 2
        };

        /// <summary>
        /// Reads startTime.Value and endTime.Value before any try block, so both must have values.
        /// The callback gets false when no calendar is found, when the returned URI has no numeric
        /// last segment, or when an insert throws; otherwise it gets true.
        /// </summary>
        public void AddEvent(DateTime? startTime, DateTime? endTime, string title, string location, string message, Action<bool> callback)
        {
            var calID = GetCalendarId();
            if (calID == -1)
            {
                callback(false);
                return;
            }
            var values = new ContentValues();
            values.Put(CalendarContract.Events.InterfaceConsts.CalendarId, calID);
            values.Put(CalendarContract.Events.InterfaceConsts.Title, title);
            values.Put(CalendarContract.Events.InterfaceConsts.EventLocation, location);
            values.Put(CalendarContract.Events.InterfaceConsts.AllDay, false);
            // The description repeats the location, then a blank line, then the message.
            values.Put(CalendarContract.Events.InterfaceConsts.Description, location + "\n\n" + message);
            // Both times are stored as UTC milliseconds, matching the UTC zones set just below.
            values.Put(CalendarContract.Events.InterfaceConsts.Dtstart, GetDateTimeMS(startTime.Value));
            values.Put(CalendarContract.Events.InterfaceConsts.Dtend, GetDateTimeMS(endTime.Value));
            values.Put(CalendarContract.Events.InterfaceConsts.EventTimezone, "UTC");
            values.Put(CalendarContract.Events.InterfaceConsts.EventEndTimezone, "UTC");
            try
            {
                var uri = AndroidUtil.Context.ContentResolver.Insert(CalendarContract.Events.ContentUri, values);
                System.Console.WriteLine("Uri for new event: {0}", uri);
                long eventID = 0;
                // The provider returns the new row's URI, whose last segment is the event ID
                // needed to attach the reminder.
                if (!long.TryParse(uri.LastPathSegment, out eventID))
                {
                    callback(false);
                    return;
                }
                // Remembered so EventExists can still answer when its query throws.
                _settings.SetValue("CalendarAndroid", eventID.ToString());
                var valuesReminder = new ContentValues();
                // 1440 minutes is one day, so the alert fires 24 hours before the start.
                valuesReminder.Put(CalendarContract.Reminders.InterfaceConsts.Minutes, 1440);
                valuesReminder.Put(CalendarContract.Reminders.InterfaceConsts.EventId, eventID);
                valuesReminder.Put(CalendarContract.Reminders.InterfaceConsts.Method, (int)RemindersMethod.Alert);
                uri = AndroidUtil.Context.ContentResolver.Insert(CalendarContract.Reminders.ContentUri, valuesReminder);
            }
            catch (Exception)
            {
                callback(false);
                return;
            }
            callback(true);
        }

        /// <summary>
        /// Returns true on the first instance in the range with exactly this title, storing its
        /// event ID. If anything throws, the answer comes from the stored "CalendarAndroid" value
        /// instead: a missing value reads as an empty string, fails to parse and gives false, and a
        /// stored -1 also gives false.
        /// </summary>
        public bool EventExists(DateTime? startTime, DateTime? endTime, string title)
        {
            try
            {
                long startMillis = 0;
                long endMillis = 0;
                startMillis = GetDateTimeMS(startTime.Value);
                endMillis = GetDateTimeMS(endTime.Value);
                ContentResolver cr = AndroidUtil.Context.ContentResolver;
                String selection = "title = ?";
                String[] selectArgs = new String[] { title };
                Android.Net.Uri.Builder builder = Android.Provider.CalendarContract.Instances.ContentUri.BuildUpon();
                // The Instances URI takes the range begin and end, in that order, as appended path
                // segments.
                ContentUris.AppendId(builder, startMillis);
                ContentUris.AppendId(builder, endMillis);
                Android.Database.ICursor eventCursor = cr.Query(builder.Build(), INSTANCE_PROJECTION, selection, selectArgs, null);
                // Returns on the first row, so the loop acts as a single check.
                while (eventCursor.MoveToNext())
                {
                    long eventID = eventCursor.GetLong(PROJECTION_ID_INDEX);
                    _settings.SetValue("CalendarAndroid", eventID.ToString());
                    return true;
                }
                return false;
            } catch (Exception)
            {
            }
            long storedEventID;
            return long.TryParse(_settings.GetValue("CalendarAndroid"), out storedEventID) && storedEventID != -1;
        }

        /// <summary>
        /// Deletes every event that has an instance in the range with exactly this title. Each
        /// match overwrites the stored "CalendarAndroid" ID, so the last deleted ID remains; any
        /// exception is swallowed and leaves later matches in place.
        /// </summary>
        public void RemoveEvent(DateTime? startTime, DateTime? endTime, string title)
        {
            try
            {
                long startMillis = 0;
                long endMillis = 0;
                startMillis = GetDateTimeMS(startTime.Value);
                endMillis = GetDateTimeMS(endTime.Value);
                ContentResolver cr = AndroidUtil.Context.ContentResolver;
                String selection = "title = ?";
                String[] selectArgs = new String[] { title };
                Android.Net.Uri.Builder builder = Android.Provider.CalendarContract.Instances.ContentUri.BuildUpon();
                ContentUris.AppendId(builder, startMillis);
                ContentUris.AppendId(builder, endMillis);
                Android.Database.ICursor eventCursor = cr.Query(builder.Build(), INSTANCE_PROJECTION, selection, selectArgs, null);
                while (eventCursor.MoveToNext())
                {
                    long eventID = eventCursor.GetLong(PROJECTION_ID_INDEX);
                    _settings.SetValue("CalendarAndroid", eventID.ToString());
                    // Instances rows are read-only, so deletion goes through the Events URI with
                    // the event's ID, removing the whole event with all its instances.
                    Android.Net.Uri uriDelete = ContentUris.WithAppendedId(CalendarContract.Events.ContentUri, eventID);
                    cr.Delete(uriDelete, null, null);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns -1 when there is no context or no calendar, which AddEvent treats as failure;
        /// otherwise the ID in the first row the provider returns, with no ordering or account
        /// filter.
        /// </summary>
        private int GetCalendarId()
        {
            var calendars = CalendarContract.Calendars.ContentUri;
            string[] calendarsProjection = { CalendarContract.Events.InterfaceConsts.Id, CalendarContract.Calendars.InterfaceConsts.CalendarDisplayName, CalendarContract.Calendars.InterfaceConsts.AccountName };
            if (AndroidUtil.Context == null)
                return -1;
            var calCursor = AndroidUtil.Context.ContentResolver.Query(calendars, calendarsProjection, null, null, null);
            if (calCursor.Count == 0)
                return -1;
            calCursor.MoveToPosition(0);
            return calCursor.GetInt(calCursor.GetColumnIndex(calendarsProjection[PROJECTION_ID_INDEX]));
        }

        /// <summary>
        /// Copies the day, hour, minute, month and year fields as they stand into a UTC calendar
        /// without reading DateTime.Kind, so a local time is treated as if it were UTC.
        /// </summary>
        private long GetDateTimeMS(DateTime date)
        {
            Calendar c = Calendar.GetInstance(Java.Util.TimeZone.GetTimeZone("UTC"));
            c.Set((Int32)CalendarField.DayOfMonth, date.Day);
            c.Set((Int32)CalendarField.HourOfDay, date.Hour);
            c.Set((Int32)CalendarField.Minute, date.Minute);
            // Java months count from zero: a DateTime month of 3 is set as 2.
            c.Set((Int32)CalendarField.Month, date.Month-1);
            c.Set((Int32)CalendarField.Year, date.Year);
            // The instance starts at the current time; seconds and milliseconds are cleared, so
            // the same date always gives the same instant and EventExists finds the added event.
            c.Set((Int32)CalendarField.Second, 0);
            c.Set((Int32)CalendarField.Millisecond, 0);
               
            return c.TimeInMillis;
        }

        /// <summary>
        /// Only checks WriteCalendar and never requests it; the callback runs synchronously with
        /// the result.
        /// </summary>
        public void CheckForPermission(Action<bool> resultCheckPermission)
        {
            if (Android.Support.V4.Content.ContextCompat.CheckSelfPermission(AndroidUtil.Context, Android.Manifest.Permission.WriteCalendar) == Android.Content.PM.Permission.Granted)
            {
                resultCheckPermission(true);
                return;
            }
            resultCheckPermission(false);
            return;
        }
    }
}
