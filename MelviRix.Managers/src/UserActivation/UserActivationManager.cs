/*
 * Checks network connectivity and required fields before forwarding a user activation request to
 * the activation API service. If either check fails, the caller gets a newly constructed result
 * entity with nothing filled in, not a service response.
 */
using MelviRix.APIService.UserActivationService;
using MelviRix.Common.Network;
using MelviRix.Entities;
using System.Threading.Tasks;

namespace MelviRix.Managers.UserActivation
{
    public class UserActivationManager : IUserActivationManager

    {

        private INetworkConnectivity _networkConnectivity;

        private IUserActivationApiService _userActivation;
        public UserActivationManager(IUserActivationApiService userActivation, INetworkConnectivity networkConnectivity)
        {
            _userActivation = userActivation;
            _networkConnectivity = networkConnectivity;

        }

        public async Task<UserActivationResultEntity> ActivateUser(string UserName,int? UserCountryId,string UserMobile,
            string UserEmail, string Position)
        {
            var userActivationResult = new UserActivationResultEntity();

            // UserCountryId and Position are not validated. They pass through as given, so a null
            // country id or an empty position still reaches the service.
            if (_networkConnectivity.CheckConnection() && !string.IsNullOrEmpty(UserName)
                && !string.IsNullOrEmpty(UserMobile)
                && !string.IsNullOrEmpty(UserEmail))
            {

                userActivationResult = await _userActivation.ActivateUser(UserName, UserCountryId, UserMobile, UserEmail, Position);                  
            }

                return userActivationResult;
        }
    }



}
