/*
 * One message inside a conversation, plus an empty sync result type that carries only BaseEntity's
 * message and status code.
 */
using System;

namespace MelviRix.Entities
{
    public class ConversationMessageEntity
    {
        public int MessageId { get; set; }
        public string Body { get; set; }
        public DateTime DateSent { get; set; }
        public string Sender { get; set; }
        public string SenderName { get; set; }
        public int ConversationId { get; set; }
    }

    public class ConversationMessageSyncResultEntity : BaseEntity
    {
    }
}
