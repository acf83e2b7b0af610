/*
 * Abstraction over profile-strength retrieval, letting callers await an entity without depending
 * on the API service.
 */
using System.Threading.Tasks;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantProfileStrength;

namespace MelviRix.Managers.Applicant.ApplicantProfileStrength
{
    public interface IApplicantProfileStrengthManager
    {
        Task<ApplicantProfileStrengthEntity> GetProfileStrength();
    }
}
