using System;

namespace MelviRix.Helpers
{
    /// <summary>
    /// The device calendar: appointment events are added, looked up and removed by time and title.
    /// </summary>
    public interface ICalendarService
    {
        void AddEvent(DateTime? startTime, DateTime? endTime, string title, string location, string message, Action<bool> callback);
        bool EventExists(DateTime? startTime, DateTime? endTime, string title);
        void RemoveEvent(DateTime? startTime, DateTime? endTime, string title);
        void CheckForPermission(Action<bool> resultCheckPermission);
    }
}
