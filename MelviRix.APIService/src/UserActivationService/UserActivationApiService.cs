/*
 * Posts the activation arguments to the activateuser endpoint through the base class request
 * helper and deserializes the JSON response body into an activation result, which is returned to
 * the caller.
 */
using Newtonsoft.Json;
using MelviRix.APIService.Base;
using MelviRix.Entities;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace MelviRix.APIService.UserActivationService
{
    public class UserActivationApiService : ApiServiceBase, IUserActivationApiService
    {
        public UserActivationApiService() : base()
        {
        }

        public async Task<UserActivationResultEntity> ActivateUser(string userName, int? CountryId, string userMobile, string userEmail, string Position)
        {
            var activateUserResult = new UserActivationResultEntity();
            var activateUserAPIMethodUrl = string.Format("api/activateuser");

            // The property names of this anonymous object, casing included, are what
            // PostRequestAsync receives as field names.
            var parameters = new
            {
                userName = userName,
                CountryId = CountryId,
                userMobile = userMobile,
                userEmail = userEmail,
                Position = Position
            };

            var apiResult = await PostRequestAsync(activateUserAPIMethodUrl, parameters);
            // When no response content comes back, the freshly constructed result is returned with
            // its default values.
            if (apiResult != null)
            {
                try
                {
                    var stringContenetRes = await apiResult.ReadAsStringAsync();
                    activateUserResult = JsonConvert.DeserializeObject<UserActivationResultEntity>(stringContenetRes);
                }
                catch
                {
                    // Read or parse failures are reported as status code -2 rather than thrown.
                    activateUserResult.StatusCode = -2;
                    return activateUserResult;
                }
            }
            return activateUserResult;
        }
    }
}
