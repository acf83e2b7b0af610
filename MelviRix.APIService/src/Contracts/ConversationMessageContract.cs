/*
 * Holds one message within a conversation, linked to it by ConversationId. It does not derive from
 * BaseContract.
 */
using System;

namespace MelviRix.APIService.Contracts
{
    public class ConversationMessageContract
    {
        public int MessageId { get; set; }

        public string Body { get; set; }

        public DateTime DateSent { get; set; }

        public string Sender { get; set; }

        public string SenderName { get; set; }

        public int ConversationId { get; set; }
    }
}
