/*
 * A conversation's subject, participants and messages with BaseContract status; Messages starts as
 * an empty list, not null.
 */
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts
{
    public class ConversationMessagesContract : BaseContract
    {
        public string Subject { get; set; }
        public List<string> Participants { get; set; }
        public List<ConversationMessageContract> Messages { get; set; } = new List<ConversationMessageContract>();
    }
}
