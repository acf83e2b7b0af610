/*
 * Wraps user account API calls so that each one first checks network connectivity and, in most
 * methods, that the required strings are non-empty. Each method starts with a new result entity
 * and replaces it with the service's response only when the checks pass. When offline, several
 * methods set a StatusCode to report it, and the value differs by method (5, 2 or -1), so callers
 * must interpret it per method. Only the password change maps a service contract to an entity
 * through the injected mapper; the other methods receive entities directly from the service.
 */
using MelviRix.APIService.UserService;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities;
using MelviRix.Entities.Authentication;
using System;
using System.Threading.Tasks;

namespace MelviRix.Managers.UserAuthentication
{
    public class UserAuthenticationManager : IUserAuthenticationManager
    {
        private IUserApiService _userApiService;
        private INetworkConnectivity _networkConnectivity;
        private IServiceEntityMapper _mapper;
        public UserAuthenticationManager(IUserApiService userApiService, INetworkConnectivity networkConnectivity, IServiceEntityMapper mapper)
        {
            _userApiService = userApiService;
            _networkConnectivity = networkConnectivity;
            _mapper = mapper;
        }
        public async Task<LoginResultEntity> AuthenticateUserLogin(string UserName, string Password,string deviceOS,string deviceBrand)
        {
            var loginResult = new LoginResultEntity();
            if (_networkConnectivity.CheckConnection())
            {
                // With a connection but an empty user name or password, the default entity is
                // returned with StatusCode left unset. This differs from the offline case, which
                // sets 5.
                if (!string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Password))
                {
                    loginResult = await _userApiService.AuthenticateUser(UserName, Password, deviceOS, deviceBrand);
                }
            }
            else
            {
                loginResult.StatusCode = 5;
            }
            return loginResult;
        }

        public async Task<ActivationCheckResultEntity> CheckIfUserIsActive(string UserName, string AccessToken,bool isUserName = false,bool IsApplicant = false)
        {
            var activationCheckResult = new ActivationCheckResultEntity();
            if (_networkConnectivity.CheckConnection())
            {
                if (!string.IsNullOrEmpty(UserName))
                {
                    activationCheckResult = await _userApiService.CheckUserIfActive(UserName, AccessToken,isUserName,IsApplicant);
                }
            }
            else
            {
                // Offline here yields StatusCode 2, unlike the 5 used by login.
                activationCheckResult.StatusCode = 2;
            }

            return activationCheckResult;
        }

        public async Task<MobileUserDevicesEntity> LogUserDevice(string UserName, string AccessToken,string deviceBrand,string deviceOS)
        {
            var userDevices = new MobileUserDevicesEntity();
            // Device logging sets no status when offline or when UserName is empty, so both cases
            // return the same empty entity.
            if (_networkConnectivity.CheckConnection() && !string.IsNullOrEmpty(UserName))
            {
                // The service call takes deviceOS before deviceBrand, the reverse of this method's
                // parameter order.
                userDevices = await _userApiService.LogUserDevice(UserName, AccessToken, deviceOS, deviceBrand);
            }
            return userDevices;
        }

        public async Task<TokenRenewEntity> RenewToken(string AccessToken)
        {
            var tokenRenew = new TokenRenewEntity();
            if (_networkConnectivity.CheckConnection())
            {
                // AccessToken is not checked for emptiness, so any value, including null, is
                // forwarded.
                tokenRenew = await _userApiService.RenewToken(AccessToken);
            }
            else
            {
                tokenRenew.StatusCode = 2;
            }
            return tokenRenew;
        }

        public async Task<UserInformationRegistrationEntity> UserInformationRegistration(string UserName, string UserPin, string DeviceInformation)
        {
            var userInformationRegistration = new UserInformationRegistrationEntity();
            if (_networkConnectivity.CheckConnection())
            {
                // All three values must be non-empty. Otherwise, even when online, the blank
                // entity is returned with no StatusCode set.
                if (!string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(UserPin) && !string.IsNullOrEmpty(DeviceInformation))
                {
                    userInformationRegistration = await _userApiService.UserInformationRegistration(UserName, UserPin, DeviceInformation);
                }
            }
            else
            {
                userInformationRegistration.StatusCode = 5;
            }
            return userInformationRegistration;
        }

        public async Task<UserInformationEntity> RetrieveUserLogin(string UserName,bool IsApplicant = false)
        {
            var userInformation = new UserInformationEntity();
            if (_networkConnectivity.CheckConnection())
            {
                if (!string.IsNullOrEmpty(UserName))
                {
                    // IsApplicant is passed through unchanged and defaults to false when the
                    // caller omits it.
                    userInformation = await _userApiService.GetUserInformation(UserName, IsApplicant);
                }
            }
            else 
            {
                userInformation.StatusCode = 5;
            }

            return userInformation;
        }

        public async Task<ChangePasswordEntity> UserChangePassword(string userPassword)
        {
            var changePasswordContract = new APIService.Contracts.Authentication.ChangePasswordContract();
            var changePasswordEntity = new ChangePasswordEntity();
            if (_networkConnectivity.CheckConnection())
            {
                changePasswordContract = await _userApiService.UserChangePassword(userPassword);
                // The online path returns whatever the mapper produces from the service's
                // contract.
                changePasswordEntity = _mapper.Map<ChangePasswordEntity>(changePasswordContract);
            }
            else
            {
                // Offline is reported with -1 here, not the 5 or 2 used by the other methods.
                changePasswordEntity.StatusCode = -1;
            }

            return changePasswordEntity;
        }
    }
}
