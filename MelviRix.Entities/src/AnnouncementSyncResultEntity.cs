/*
 * Unread announcement count and a DateTimeOffset, added to BaseEntity's message and status code.
 */
using System;

namespace MelviRix.Entities
{
    public class AnnouncementSyncResultEntity : BaseEntity
    {
        public int UnreadCount { get; set; }
        public DateTimeOffset LastUnreadAnnouncementDate { get; set; }
    }
}
