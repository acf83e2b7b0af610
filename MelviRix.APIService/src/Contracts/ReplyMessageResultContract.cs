/*
 * Holds the stored reply with its ID, send time and sender. Its fields match
 * ConversationMessageContract's, plus BaseContract's members.
 */
using System;

namespace MelviRix.APIService.Contracts
{
    public class ReplyMessageResultContract : BaseContract
    {
        public int MessageId { get; set; }

        public string Body { get; set; }

        public DateTime DateSent { get; set; }

        public string Sender { get; set; }

        public string SenderName { get; set; }

        public int ConversationId { get; set; }
    }
}
