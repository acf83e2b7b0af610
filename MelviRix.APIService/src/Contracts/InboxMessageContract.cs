/*
 * Holds one inbox message as listed: title, body, caption, sender, send and update times, and
 * read, deleted and attachment flags.
 */
using System;
namespace MelviRix.APIService.Contracts
{
    public class InboxMessageContract
    {
        public int InboxMessageId { get; set; }
        public string MessageTitle { get; set; }
        public string MessageContent { get; set; }
        public string From { get; set; }
        public DateTime DateSent { get; set; }
        public DateTime LastUpdated { get; set; }
        /// <summary>
        /// Kept apart from IsDeleted; nothing here keeps the two in step.
        /// </summary>
        public DateTime? DateDeleted { get; set; }

        public bool IsDeleted { get; set; }
        public bool IsRead { get; set; }
        public bool HasAttachment { get; set; }
        public string MessageContentCaption { get; set; }
    }
}
