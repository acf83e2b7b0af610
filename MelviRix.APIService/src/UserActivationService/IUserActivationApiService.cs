/*
 * Activates a user from a user name, nullable country id, mobile number, email and position.
 */
using MelviRix.Entities;
using System;
using System.Threading.Tasks;

namespace MelviRix.APIService.UserActivationService
{
    public interface IUserActivationApiService
    {
        Task<UserActivationResultEntity> ActivateUser(string userName, int? CountryId, string userMobile, string userEmail, String Position);
    }
}
