/*
 * Result type for an other-information update, adding nothing to BaseEntity.
 */
namespace MelviRix.Entities.Applicant.ApplicantProfile.ApplicantOtherInformation
{
    public class UpdateApplicantOtherInformationResultEntity : BaseEntity
    {
    }
}
