/*
 * Posts a configuration key to the RetrieveUsers endpoint through the base class's
 * PostRequestAsync, then parses the JSON reply into a list of feedback users held in a contract
 * whose status code marks the outcome.
 */
namespace MelviRix.APIService.FeedbackService
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using MelviRix.APIService.Base;
    using MelviRix.APIService.Contracts;

    /// <summary>
    /// Defines the <see cref="FeedbackApiService" />
    /// </summary>
    public class FeedbackApiService : ApiServiceBase, IFeedbackApiService
    {
        /// <summary>
        /// Retrieves the feedback users for the given configuration key
        /// </summary>
        public async Task<FeedbackUsersContract> GetFeedbackUsers(string key)
        {
            // This object is returned even when no response comes back; in that case Users and
            // StatusCode keep their default values.
            FeedbackUsersContract users = new FeedbackUsersContract();

            var requestUri = string.Format("api/RetrieveUsers");
            dynamic inputObject = new ExpandoObject();
            inputObject.ConfigurationKey = key;

            var response = await PostRequestAsync(requestUri, inputObject);

            if (response != null)
            {
                try
                {
                    var contentData = await response.ReadAsStringAsync();
                    users.Users = JsonConvert.DeserializeObject<List<FeedbackUserContract>>(contentData);

                    // StatusCode becomes 0 only when the raw text does not contain "StatusCode";
                    // otherwise it keeps its default.
                    if (!contentData.Contains("StatusCode"))
                    {
                        users.StatusCode = 0;
                    }
                }
                catch
                {
                    // Any exception from reading or deserializing the content sets StatusCode to
                    // -1 and ends up here.
                    users.StatusCode = -1;
                }
            }

            return users;
        }
    }
}
