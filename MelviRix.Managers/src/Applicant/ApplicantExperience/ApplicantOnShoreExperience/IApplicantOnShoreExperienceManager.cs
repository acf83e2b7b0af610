/*
 * Declares the asynchronous list, detail, add, edit and delete calls for an applicant's on-shore
 * experience records. The list call takes a row id and a record count. Detail and delete take a
 * nullable id. Add and edit share one input type, ApplicantModifyOnShoreExperienceEntity, but each
 * returns its own result type. Delete also takes an ApplicantOnShoreServiceValue from the logging
 * models.
 */
using MelviRix.APIService.Contracts.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Entities.Models.Logging.Applicant;
using System.Threading.Tasks;

namespace MelviRix.Managers.Applicant.ApplicantExperience.ApplicantOnShoreExperience
{
    public interface IApplicantOnShoreExperienceManager
    {
        /// <summary>
        /// Both arguments are plain ints, so the caller must always supply a row id and a record
        /// count.
        /// </summary>
        Task<ApplicantRootOnShoreExperiencesEntity> GetApplicantOnShoreExperiences(int RowId, int RecordCount);

        Task<ApplicantOnShoreDetailEntity> GetApplicantOnShoreExperienceDetail(int? id);

        Task<ApplicantAddOnShoreExperienceResultEntity> AddApplicantOnShoreExperience(ApplicantModifyOnShoreExperienceEntity content);

        Task<ApplicantEditOnShoreExperienceResultEntity> EditApplicantOnShoreExperience(ApplicantModifyOnShoreExperienceEntity content);

        Task<ApplicantDeleteOnShoreExperienceResultEntity> DeleteApplicantOnShoreExperience(int? id, ApplicantOnShoreServiceValue CurrentValue);
    }
}
