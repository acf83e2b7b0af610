/*
 * Declares login-related operations: authentication with device details, user retrieval, activity
 * checks, PIN registration, token renewal, password change and device logging.
 */
using MelviRix.Entities;
using MelviRix.Entities.Authentication;
using System.Threading.Tasks;

namespace MelviRix.Managers.UserAuthentication
{
    public interface IUserAuthenticationManager
    {
        Task<LoginResultEntity> AuthenticateUserLogin(string UserName, string Password, string deviceOS, string deviceBrand);
        Task<UserInformationEntity> RetrieveUserLogin(string UserName, bool IsApplicant = false);
        /// <summary>
        /// Both flags default to false, so callers passing only a name and token leave them off;
        /// RetrieveUserLogin defaults IsApplicant the same way.
        /// </summary>
        Task<ActivationCheckResultEntity> CheckIfUserIsActive(string UserName, string AccessToken, bool isUserName = false, bool IsApplicant = false);
        Task<UserInformationRegistrationEntity> UserInformationRegistration(string UserName, string UserPin, string DeviceInformation);
        Task<TokenRenewEntity> RenewToken(string AccessToken);
        Task<ChangePasswordEntity> UserChangePassword(string userPassword);
        Task<MobileUserDevicesEntity> LogUserDevice(string UserName, string AccessToken, string deviceBrand, string deviceOS);
    }
}
