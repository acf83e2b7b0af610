/*
 * Result type for a contact update, adding nothing to BaseEntity.
 */
namespace MelviRix.Entities.Applicant.ApplicantProfile.ApplicantContactInformation
{
    public class UpdateApplicantContactResultEntity : BaseEntity
    {
    }
}
