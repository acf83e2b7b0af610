/*
 * Result type for applying to a job, adding nothing to BaseEntity.
 */
namespace MelviRix.Entities.Applicant.ApplicantJob
{
    public class AppliedJobResultEntity : BaseEntity
    {
    }
}
