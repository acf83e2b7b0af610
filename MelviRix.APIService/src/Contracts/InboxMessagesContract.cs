/*
 * Wraps a list of inbox messages; the field stays null until assigned.
 */
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts
{
    public class InboxMessagesContract : BaseContract
    {
        public List<InboxMessageContract> Conversations;
    }
}
