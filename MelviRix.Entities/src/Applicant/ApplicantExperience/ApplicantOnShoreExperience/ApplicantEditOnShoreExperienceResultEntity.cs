/*
 * Empty result type adding no members to those inherited from BaseEntity.
 */
namespace MelviRix.Entities.Applicant.ApplicantExperience.ApplicantOnShoreExperience
{
    public class ApplicantEditOnShoreExperienceResultEntity : BaseEntity
    {
    }
}
