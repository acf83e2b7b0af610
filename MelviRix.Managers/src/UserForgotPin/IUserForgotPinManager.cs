/*
 * Declares PIN recovery operations: seafarer ID validation, OTP sending and checking, and PIN
 * update.
 */
using MelviRix.Entities;
using System.Threading.Tasks;


namespace MelviRix.Managers.UserForgotPin
{
    public interface IUserForgotPinManager
    {
        Task<UserPinUpdateEntity> UserPinUpdate(string UserName, string UserPin);
        Task<UserInformationEntity> IsValidSeafarerId(string SeafarerNo, string UserName, string AccessToken);

        Task<UserOTPResultEntity> SendOTP(string UserName, string MobileNumber, string Position);

        Task<UserOTPResultEntity> IsValidOTP(string UserName, string OTP, string Position);

        /// <summary>
        /// Overload of IsValidSeafarerId taking a position instead of a username and access token.
        /// </summary>
        Task<UserInformationEntity> IsValidSeafarerId(string SeafarerNo, string Position);



    }
}
