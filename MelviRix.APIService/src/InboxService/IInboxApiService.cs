using MelviRix.APIService.Contracts;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MelviRix.APIService.InboxService
{
    /// <summary>
    /// Inbox messages for a user, and read marking.
    /// </summary>
    public interface IInboxApiService
    {
        /// <summary>
        /// Get Inbox Messages from API.
        /// </summary>
        /// <param name="email"></param>
        /// <param name="lastUpdate"></param>
        /// <returns></returns>
        Task<InboxMessagesContract> GetLatestMessages(string email, DateTime? lastUpdate);

        /// <summary>
        /// Mark Message as Read.
        /// </summary>
        /// <param name="marking"></param>
        /// <returns></returns>
        Task<InboxMessageMarkingResultContract> MarkMessageAsRead(InboxMessageMarkingContract marking);
    }
}
