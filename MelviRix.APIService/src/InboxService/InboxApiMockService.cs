/*
 * Answers both inbox calls with fixed results after a short delay and sends no request; neither
 * method reads its arguments.
 */
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts;
using System;
using System.Threading.Tasks;

namespace MelviRix.APIService.InboxService
{
    public class InboxApiMockService : ApiServiceBase, IInboxApiService
    {
        public async Task<InboxMessagesContract> GetLatestMessages(string email, DateTime? lastUpdate)
        {
            #region Test Data
            // The contract is returned with no properties set, whatever email or last update time
            // is passed.
            var result = new InboxMessagesContract(){};
            #endregion
            await Task.Delay(500);            
            return result;
        }



        public async Task<InboxMessageMarkingResultContract> MarkMessageAsRead(InboxMessageMarkingContract marking)
        {
            await Task.Delay(100);
            // Every marking gets status code 0 with message OK.
            return new InboxMessageMarkingResultContract
            {
                Message = "OK",
                StatusCode = 0
            };
        }
    }
}
