/*
 * Summary of one conversation: sender, subject, latest message details, participants and a
 * nullable last-read message id. It does not derive from BaseContract, so it has no status fields.
 */
using System;
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts
{
    public class ConversationContract
    {
        public string Sender { get; set; }
        public int ConversationId { get; set; }
        public string Subject { get; set; }
        public int LatestMessageId { get; set; }
        public string LatestMessage { get; set; }
        public DateTime DateLatestMessageSent { get; set; }
        public int? LastReadMessageId { get; set; }
        public List<string> Participants { get; set; }
    }
}
