/*
 * Result type for an address update, adding nothing to BaseEntity.
 */
namespace MelviRix.Entities.Applicant.ApplicantProfile.ApplicantAddressInformation
{
    public class UpdateApplicantAddressInformationResultEntity : BaseEntity
    {
    }
}
