/*
 * Declares one asynchronous user activation; the country id is nullable, the other details are
 * strings.
 */
using MelviRix.Entities;
using System.Threading.Tasks;

namespace MelviRix.Managers.UserActivation
{
    public interface IUserActivationManager
    {
        Task<UserActivationResultEntity> ActivateUser(string UserName, int? UserCountryId, string UserMobile, string UserEmail, string position);
    }
}
