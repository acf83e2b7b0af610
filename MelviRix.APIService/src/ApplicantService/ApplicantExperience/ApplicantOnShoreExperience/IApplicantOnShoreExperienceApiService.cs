/*
 * Declares list, detail, add, edit and delete calls for an applicant's on-shore experience
 * records. The list call takes a row id and a record count. Detail and delete take a nullable id.
 * Delete also takes the record's current value, a type from the logging models. Add and edit take
 * the same modify entity, but each returns its own result contract type.
 */
using MelviRix.APIService.Contracts.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Entities.Models.Logging.Applicant;
using System.Threading.Tasks;

namespace MelviRix.APIService.ApplicantService.ApplicantExperience.ApplicantOnShoreExperience
{
    public interface IApplicantOnShoreExperienceApiService
    {
        Task<ApplicantRootOnShoreExperiencesContract> GetApplicantOnShoreExperiences(int RowId, int RecordCount);
        Task<ApplicantOnShoreDetailContract> GetApplicantOnShoreExperienceDetail(int? id);
        Task<ApplicantAddOnShoreExperienceResultContract> AddApplicantOnShoreExperience(ApplicantModifyOnShoreExperienceEntity content);
        Task<ApplicantEditOnShoreExperienceResultContract> EditApplicantOnShoreExperience(ApplicantModifyOnShoreExperienceEntity content);
        Task<ApplicantDeleteOnShoreExperienceResultContract> DeleteApplicantOnShoreExperience(int? id,ApplicantOnShoreServiceValue CurrentValue);
    }
}
