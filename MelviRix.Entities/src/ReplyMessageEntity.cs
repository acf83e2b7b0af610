/*
 * Reply request (user, conversation id, body) and its result. The result has the same fields as
 * ConversationMessageEntity plus BaseEntity's message and status code.
 */
using System;

namespace MelviRix.Entities
{
    public class ReplyMessageEntity
    {
        public string Username { get; set; }
        public int ConversationId { get; set; }
        public string Body { get; set; }
    }

    public class ReplyMessageResultEntity : BaseEntity
    {
        public int MessageId { get; set; }
        public string Body { get; set; }
        public DateTime DateSent { get; set; }
        public string Sender { get; set; }
        public string SenderName { get; set; }
        public int ConversationId { get; set; }
    }
}
