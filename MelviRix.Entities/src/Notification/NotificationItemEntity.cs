/*
 * Holds a notification's Body text, its Page value and a LatestDate with time-zone offset.
 */
using System;

namespace MelviRix.Entities.Notification
{
    public class NotificationItemEntity
    {
        public DateTimeOffset LatestDate { get; set; }
        public string Body { get; set; }
        public string Page { get; set; }
    }
}
