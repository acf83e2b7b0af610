using Newtonsoft.Json.Linq;
using MelviRix.APIService.Contracts.Authentication;
using MelviRix.Entities;
using System;
using System.Threading.Tasks;

namespace MelviRix.APIService.UserService
{
    /// <summary>
    /// For handling User Auth and Info Request to API and handling Request and Response.
    /// </summary>
    public interface IUserApiService
    {
        /// <summary>
        /// Authenticate Mobile User
        /// </summary>
        /// <returns></returns>
        Task<LoginResultEntity> AuthenticateUser(string login, string password, string deviceOS, string deviceBrand);

        /// <summary>
        /// IsApplicant defaults to false when omitted.
        /// </summary>
        Task<UserInformationEntity> GetUserInformation(string login, Boolean IsApplicant = false);

        /// <summary>
        /// Both flags default to false. To set only IsApplicant, a caller must name it or also pass
        /// isUserName, because positional arguments fill isUserName first.
        /// </summary>
        Task<ActivationCheckResultEntity> CheckUserIfActive(String userName, string AccessToken, Boolean isUserName = false, bool IsApplicant = false);

        Task<UserInformationRegistrationEntity> UserInformationRegistration(string userName, string userPin, string deviceInformation);


        Task<TokenRenewEntity> RenewToken(string AccessToken);
        /// <summary>
        /// Takes only the new password; no user name or token is in the parameter list.
        /// </summary>
        Task<ChangePasswordContract> UserChangePassword(string userPassword);

        /// <summary>
        /// Takes the same device OS and brand strings as AuthenticateUser, plus a token.
        /// </summary>
        Task<MobileUserDevicesEntity> LogUserDevice(string username, string token, string deviceOS, string deviceBrand);
    }

}
