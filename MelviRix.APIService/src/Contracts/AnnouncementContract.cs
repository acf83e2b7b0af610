/*
 * Data holder for one announcement: identifier, sender, subject, short and full body, a from-URL
 * flag and send time.
 */
using System;

namespace MelviRix.APIService.Contracts
{
    public class AnnouncementContract : BaseContract
    {
        public int AnnouncementId { get; set; }
        public string SenderName { get; set; }
        public string Subject { get; set; }
        public string ShortBody { get; set; }
        public string Body { get; set; }
        public bool IsFromUrl { get; set; }
        public DateTime DateSent { get; set; }
    }
}
