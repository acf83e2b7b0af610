/*
 * Extends BaseEntity with a single nullable numeric ID for a job.
 */
namespace MelviRix.Entities.Applicant.ApplicantJob
{
    public class JobBaseEntity : BaseEntity
    {
        public int? ID { get; set; }
    }
}
