/*
 * Summary row for one conversation: subject, sender, participant names, the latest message's id,
 * text and time, and the id of the last message read.
 */
using System;
using System.Collections.Generic;

namespace MelviRix.Entities
{
    public class ConversationEntity
    {
        public string Sender { get; set; }
        public int ConversationId { get; set; }
        public string Subject { get; set; }
        public int LatestMessageId { get; set; }
        public string LatestMessage { get; set; }
        public DateTime DateLatestMessageSent { get; set; }
        /// <summary>
        /// Nullable, so check for null before comparing it with LatestMessageId.
        /// </summary>
        public int? LastReadMessageId { get; set; }
        public List<string> Participants { get; set; }
    }
}
