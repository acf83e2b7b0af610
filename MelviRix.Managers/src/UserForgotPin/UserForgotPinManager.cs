/*
 * Wraps the forgot-PIN API service so that each call first checks network connectivity and its
 * required inputs. When either check fails, the method returns a newly constructed empty result
 * entity instead of calling the service. Callers must therefore tell an empty entity apart from a
 * real answer. The methods share only the two injected dependencies and need no particular call
 * order.
 */
using System;
using System.Threading.Tasks;
using MelviRix.Repository;
using System.Linq.Expressions;
using MelviRix.APIService.UserForgotPinService;
using MelviRix.Entities;
using MelviRix.Common.Network;

namespace MelviRix.Managers.UserForgotPin
{
    public class UserForgotPinManager : IUserForgotPinManager
    {
        IUserForgotPinApiService _userForgotPinApiService;
        INetworkConnectivity _networkConnectivity = null;
        public UserForgotPinManager(IUserForgotPinApiService userForgotPinApiService, INetworkConnectivity networkConnectivity)
        {
            _userForgotPinApiService = userForgotPinApiService;
            _networkConnectivity = networkConnectivity;
        }

        public async Task<UserOTPResultEntity> IsValidOTP(string UserName, string OTP, string Position = "Seafarer")
        {
            UserOTPResultEntity response = new UserOTPResultEntity();
            // Only an empty or null OTP stops the call; UserName is passed to the service
            // unchecked.
            if (!_networkConnectivity.CheckConnection() || string.IsNullOrEmpty(OTP))
                return response;

            response = await _userForgotPinApiService.IsValidOTP(UserName, OTP, Position);
            return response;
        }
        public async Task<UserInformationEntity> IsValidSeafarerId(string SeafarerNo, string UserName, string AccessToken)
        {
            UserInformationEntity response = new UserInformationEntity();
            if (!_networkConnectivity.CheckConnection())
                return response;
            // Both branches make the same service call, so the outcome depends on the two checks
            // together: SeafarerNo "  " with UserName "a" passes the first branch and calls the
            // service, while "  " with UserName "" fails both branches and returns the empty
            // entity.
            if (!string.IsNullOrEmpty(SeafarerNo) && !string.IsNullOrEmpty(UserName))
            {
                response = await _userForgotPinApiService.IsValidSeafarerId(SeafarerNo, UserName, AccessToken);
                return response;
            }
            else if (!string.IsNullOrWhiteSpace(SeafarerNo))
            {
                response = await _userForgotPinApiService.IsValidSeafarerId(SeafarerNo, UserName, AccessToken);
                return response;
            }
            return response;
        }
        /// <summary>
        /// Overload without a token that sends Position, defaulting to "Seafarer", and calls the
        /// service only for a non-empty SeafarerNo.
        /// </summary>
        public async Task<UserInformationEntity> IsValidSeafarerId(string SeafarerNo, string Position = "Seafarer")
        {
            UserInformationEntity response = new UserInformationEntity();
            if (!_networkConnectivity.CheckConnection() || string.IsNullOrEmpty(SeafarerNo))
                return response;

            response = await _userForgotPinApiService.IsValidSeafarerId(SeafarerNo, Position);
            return response;
        }

        public async Task<UserOTPResultEntity> SendOTP(string UserName, string MobileNumber, string Position = "Seafarer")
        {
            UserOTPResultEntity response = new UserOTPResultEntity();
            // MobileNumber is the only input checked here; UserName may be empty.
            if (!_networkConnectivity.CheckConnection() || string.IsNullOrEmpty(MobileNumber))
                return response;

            response = await _userForgotPinApiService.SendOTP(UserName, MobileNumber, Position);
            return response;
        }

        public async Task<UserPinUpdateEntity> UserPinUpdate(string UserName, string UserPin)
        {
            UserPinUpdateEntity response = new UserPinUpdateEntity();
            // A PIN update goes out only when both the user name and the new PIN are non-empty.
            if (!_networkConnectivity.CheckConnection() || string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(UserPin))
                return response;

            response = await _userForgotPinApiService.UserPinUpdate(UserName, UserPin);
            return response;
        }
    }
}
