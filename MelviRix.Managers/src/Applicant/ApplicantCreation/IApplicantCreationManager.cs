/*
 * Contract implemented by ApplicantCreationManager: two validation calls and a save. All three
 * take the same ApplicantCreationEntity and return an ApplicantCreationResultEntity whose
 * StatusCode carries the outcome.
 */
using MelviRix.APIService.ApplicantService.ApplicantCreationService;
using MelviRix.APIService.Contracts.Applicant.ApplicantCreation;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities.Applicant.ApplicantCreation;
using System.Threading.Tasks;

namespace MelviRix.Managers.Applicant.ApplicantCreation
{
    public interface IApplicantCreationManager
    {
        Task<ApplicantCreationResultEntity> ValidateApplicantBasicInformation(ApplicantCreationEntity applicantCreationEntity);

        Task<ApplicantCreationResultEntity> ValidateApplicantUsernameInformation(ApplicantCreationEntity applicantCreationEntity);

        Task<ApplicantCreationResultEntity> SaveApplicant(ApplicantCreationEntity applicantCreationEntity);
    }
}
