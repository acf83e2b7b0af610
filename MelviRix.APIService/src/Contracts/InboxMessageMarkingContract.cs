/*
 * Pairs a user ID with the inbox message IDs to mark.
 */
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts
{
    public class InboxMessageMarkingContract
    {
        public string UserID { get; set; }
        public List<int> InboxMessageIds { get; set; }

        /// <summary>
        /// Starts the list empty so IDs can be added without a null check.
        /// </summary>
        public InboxMessageMarkingContract()
        {
            InboxMessageIds = new List<int>();
        }
    }
}
