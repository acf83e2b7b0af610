/*
 * Holds a conversation list, initialized empty, with BaseContract status fields.
 */
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts
{
    public class ConversationsContract : BaseContract
    {
        public List<ConversationContract> ConversationList { get; set; } = new List<ConversationContract>();
    }
}
