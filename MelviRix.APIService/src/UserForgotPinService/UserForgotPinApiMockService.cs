/*
 * Fakes the forgot-PIN API with fixed in-memory data built in the constructor, waiting half a
 * second per call. Checks compare inputs with the built-in seafarer number, user name and OTP,
 * setting StatusCode to 0 on a match and 1 otherwise on one shared instance, so results already
 * returned change when later calls run.
 */
using System.Threading.Tasks;
using MelviRix.Entities;
namespace MelviRix.APIService.UserForgotPinService
{
    public class UserForgotPinApiMockService : IUserForgotPinApiService
    {
        private SeafarerInfoEntity seafarerInfoEntity;
        private UserInformationEntity userInformationEntity;
        private UserOTPResultEntity UserOTPResultEntity;
        private OTPEntity OTPEntity;
        private UserPinUpdateEntity UserPinUpdateEntity;
        public async Task<UserInformationEntity> IsValidSeafarerId(string SeafarerNo, string UserName, string AccessToken)
        {
            await Task.Delay(500);
            // Both the seafarer number and the user name must match, and a null SeafarerNo or
            // UserName throws because Equals is called on the argument.
            if (SeafarerNo.Equals(seafarerInfoEntity.seafarernumber) && UserName.Equals(seafarerInfoEntity.Username))
            {
                userInformationEntity.StatusCode = 0;
                return userInformationEntity;
            }
            else
            {
                userInformationEntity.StatusCode = 1;
                return userInformationEntity;
            }

        }

        /// <summary>
        /// Passes the built-in user name, so only the seafarer number decides the result and
        /// Position is ignored.
        /// </summary>
        public Task<UserInformationEntity> IsValidSeafarerId(string SeafarerNo, string Position)
        {
            return IsValidSeafarerId(SeafarerNo, seafarerInfoEntity.Username, null);
        }

        public async Task<UserOTPResultEntity> SendOTP(string UserName, string MobileNumber, string Position)
        {
            await Task.Delay(500);
            // Returns the shared OTP result as it stands, so its StatusCode and Guid reflect the
            // last IsValidOTP call.
            return UserOTPResultEntity;
        }

        public async Task<UserOTPResultEntity> IsValidOTP(string UserName, string OTP, string Position)
        {

            await Task.Delay(500);
            // Only the constructor's OTP matches, and a null OTP throws.
            if (OTP.Equals(OTPEntity.OTP))
            {
                UserOTPResultEntity.StatusCode = 0;
                UserOTPResultEntity.Guid = "00000-0000";
                return UserOTPResultEntity;
            }
            else
            {
                // Guid is left as it was, so a failed check after a successful one still carries
                // the earlier Guid.
                UserOTPResultEntity.StatusCode = 1;
                return UserOTPResultEntity;
            }
        }
        public async Task<UserPinUpdateEntity> UserPinUpdate(string Username, string UserPin)
        {
            await Task.Delay(500);
            // No PIN is stored, and every call returns the same result object.
            return UserPinUpdateEntity;
        }

        /// <summary>
        /// Every method reads these fields without null checks, so they must be set here before any
        /// call.
        /// </summary>
        public UserForgotPinApiMockService()
        {

            seafarerInfoEntity = new SeafarerInfoEntity { Username = "test.user@mail.example", seafarernumber = "111111", StatusCode = 0, Message = "OK" };
            userInformationEntity = new UserInformationEntity { FirstName = "Test", LastName = "User", SeafarerNo = "111111", MobileNumber = "631234567890", StatusCode = 0, Message = "OK" };
            UserOTPResultEntity = new UserOTPResultEntity { StatusCode = 0, Message = "OK" };
            OTPEntity = new OTPEntity { UserName = "test.user@mail.example", OTP = "123456", StatusCode = 0, Message = "OK" };
            UserPinUpdateEntity = new UserPinUpdateEntity { StatusCode = 0, Message = "OK" };
        }
    }
}
