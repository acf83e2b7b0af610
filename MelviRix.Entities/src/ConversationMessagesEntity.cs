/*
 * A conversation's subject, participants and messages. Neither list has an initializer, so both
 * start null.
 */
using System.Collections.Generic;

namespace MelviRix.Entities
{
    public class ConversationMessagesEntity : BaseEntity
    {
        public string Subject { get; set; }
        public List<string> Participants { get; set; }
        public List<ConversationMessageEntity> Messages { get; set; }
    }
}
