/*
 * Result type for deleting a sea service; it adds no members to BaseContract.
 */
namespace MelviRix.APIService.Contracts.Applicant.ApplicantExperience
{
    public class ApplicantDeleteSeaServiceResultContract : BaseContract
    {
    }
}
