using System;
using System.Net.Http;
using System.Threading.Tasks;
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Globalization;

namespace MelviRix.APIService.InboxService
{
    /// <summary>
    /// Inbox api service class to get and mark messages
    /// </summary>
    public class InboxApiService : ApiServiceBase, IInboxApiService
    {
        public InboxApiService()
        {
        }

        /// <summary>
        /// Get Latest Messages
        /// </summary>
        /// <param name="email">email id</param>
        /// <param name="lastUpdate">last update datetime</param>
        /// <returns>Returns contracts</returns>
        public async Task<InboxMessagesContract> GetLatestMessages(string email, DateTime? lastUpdate)
        {
            var inofResponse = new InboxMessagesContract();

            // Each call replaces the shared httpClient with a new one on the same API address,
            // so the base request helpers send to this address.
            httpClient = new HttpClient()
            {
                BaseAddress = httpClient.BaseAddress
            };

            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            string url = "";

            // lastSync uses a 12-hour clock with AM/PM and no seconds or time zone, so the server
            // must parse that exact pattern and messages within the same minute may come back
            // again.
            if (lastUpdate.HasValue)
                url = $"api/GetLatestMessage?userID={email}&lastSync={lastUpdate.Value.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.InvariantCulture)}";
            else
                url = $"api/GetLatestMessage?userID={email}";
            
            var response = await GetRequestAsync(url);
            // When no response comes back, the fresh contract is returned with its default
            // StatusCode.
            if (response != null)
            {
                try
                {
                    var resultString = await response.ReadAsStringAsync();
                    // If the body deserializes to null, null is returned rather than the empty
                    // contract.
                    inofResponse = JsonConvert.DeserializeObject<InboxMessagesContract>(resultString);
                }
                catch
                {
                    // A StatusCode of -1 marks an unreadable or malformed reply; callers get the
                    // otherwise empty contract instead of an exception.
                    inofResponse.StatusCode = -1;
                }
            }
            return inofResponse;
        }

        /// <summary>
        /// Update the message status to read
        /// </summary>
        /// <param name="marking">marking message details</param>
        public async Task<InboxMessageMarkingResultContract> MarkMessageAsRead(InboxMessageMarkingContract marking)
        {
            var inofResponse = new InboxMessageMarkingResultContract();

            httpClient = new HttpClient()
            {
                BaseAddress = httpClient.BaseAddress
            };

            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            var jsonMarkingData = JsonConvert.SerializeObject(marking);

            string url = $"api/MarkMessageAsRead";

            // The marking object itself is posted; the serialized string above is not what gets
            // sent.
            var response = await PostRequestAsync(url, marking);
            if (response != null)
            {
                try
                {
                    var resultString = await response.ReadAsStringAsync();
                    inofResponse = JsonConvert.DeserializeObject<InboxMessageMarkingResultContract>(resultString);
                }
                catch
                {
                    inofResponse.StatusCode = -1;
                }
            }
            return inofResponse;
        }
    }
}
