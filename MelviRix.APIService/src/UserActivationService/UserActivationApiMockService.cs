/*
 * Implements user activation without any network call: each request waits half a second, then
 * returns one success result built in the constructor.
 */
using System;
using System.Threading.Tasks;
using MelviRix.Entities;

namespace MelviRix.APIService.UserActivationService
{
    public class UserActivationApiMockService : IUserActivationApiService
    {
        private UserActivationResultEntity userActivation;
        public UserActivationApiMockService()
        {
            userActivation = new UserActivationResultEntity()
            {
                StatusCode = 0,
                Message = "OK"
            };
        }
        public async Task<UserActivationResultEntity> ActivateUser(string userName, int? CountryId, string userMobile, string userEmail, string Position)
        {
            await Task.Delay(500);
            // Every call returns this same instance, so changes a caller makes to it persist.
            return userActivation;
        }
    }
}
