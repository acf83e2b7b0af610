using MelviRix.APIService.ApplicantService.ApplicantProfileStrengthService;
using MelviRix.APIService.Contracts.Applicant.ApplicantProfileStrength;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantProfileStrength;
using System.Threading.Tasks;

namespace MelviRix.Managers.Applicant.ApplicantProfileStrength
{
    public interface IApplicantProfileStrengthManager
    {
        /// <summary>
        /// Takes no user argument, so the applicant must come from state the implementation holds.
        /// </summary>
        Task<ApplicantProfileStrengthEntity> GetProfileStrength();
    }
}
