/*
 * Result type for deleting on-shore experience; it adds no members to BaseContract.
 */
namespace MelviRix.APIService.Contracts.Applicant.ApplicantExperience.ApplicantOnShoreExperience
{
    public class ApplicantDeleteOnShoreExperienceResultContract : BaseContract
    {

    }
}
