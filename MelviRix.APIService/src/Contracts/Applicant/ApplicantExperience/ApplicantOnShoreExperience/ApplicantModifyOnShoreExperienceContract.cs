/*
 * This class has no members and no base class, so it carries no data.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantExperience.ApplicantOnShoreExperience
{
    public class ApplicantModifyOnShoreExperienceContract
    {
    }
}
