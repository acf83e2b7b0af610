/*
 * Exposes one parameterless asynchronous call that returns an applicant's profile strength
 * contract.
 */
using MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantProfileStrength;
using System.Threading.Tasks;

namespace MelviRix.APIService.ApplicantService.ApplicantProfileStrengthService
{
    public interface IApplicantProfileStrengthApiService
    {
        Task<ApplicantProfileStrengthContract> GetProfileStrength();
    }
}
