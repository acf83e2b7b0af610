/*
 * One announcement for display. IsSenderNameVisible is derived from SenderName, whose initializer
 * makes it an empty string rather than null.
 */
using System;
 

namespace MelviRix.Entities
{
    public class AnnouncementEntity : BaseEntity
    {
        public int AnnouncementId { get; set; }
        public string Subject { get; set; }
        public string SenderName { get; set; } = "";
        public string Body { get; set; }
        public string ShortBody { get; set; }
        public DateTime DateSent { get; set; }
        public bool IsFromUrl { get; set; }
        public bool IsRead { get; set; }
        public bool IsSenderNameVisible
        {
            get
            {
                // Trim needs SenderName to be non-null. Whitespace-only names count as missing: "
                // " trims to empty, so the property is false.
                return !string.IsNullOrEmpty(SenderName.Trim());
            }
        }
    }
}
