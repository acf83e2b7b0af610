/*
 * Declares the applicant sign-up calls: one check on name, birth date and country, one on the
 * username, and the save itself. All three return the same result contract.
 */
using MelviRix.APIService.Contracts.Applicant.ApplicantCreation;
using MelviRix.Entities.Applicant.ApplicantCreation;
using System.Threading.Tasks;

namespace MelviRix.APIService.ApplicantService.ApplicantCreationService
{
    public interface IApplicantCreationApiService
    {
        Task<ApplicantCreationResultContract> ValidateApplicantBasicInformation(ApplicantCreationEntity entity);
        Task<ApplicantCreationResultContract> ValidateApplicantUsernameInformation(ApplicantCreationEntity entity);
        Task<ApplicantCreationResultContract> SaveApplicant(ApplicantCreationEntity entity);
    }
}
