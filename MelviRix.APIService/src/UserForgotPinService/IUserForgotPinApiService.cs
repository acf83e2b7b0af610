/*
 * Declares the forgot-PIN calls: validating a seafarer number, sending and checking a one-time
 * password, and updating the user's PIN.
 */
using MelviRix.Entities;
using System.Threading.Tasks;

namespace MelviRix.APIService.UserForgotPinService
{
    public interface IUserForgotPinApiService
    {
        Task<UserInformationEntity> IsValidSeafarerId(string SeafarerNo, string UserName, string AccessToken);

        /// <summary>
        /// Calls with two string arguments resolve to this overload; the other overload needs a
        /// third AccessToken string.
        /// </summary>
        Task<UserInformationEntity> IsValidSeafarerId(string SeafarerNo, string Position);

        Task<UserOTPResultEntity> SendOTP(string UserName, string MobileNumber, string Position);

        Task<UserOTPResultEntity> IsValidOTP(string UserName, string OTP, string Position);

        Task<UserPinUpdateEntity> UserPinUpdate(string Username, string UserPin);
    }
}
