/*
 * Wraps one sea-service detail content; the `new` response property hides the inherited BaseEntity
 * member of that name.
 */
namespace MelviRix.Entities.Applicant.ApplicantExperience.ApplicantSeaService
{
    public class ApplicantSeaServiceDetailEntity:BaseEntity
    {
        #region Properties
        public ApplicantSeaServiceDetailContentEntity applicantService { get; set; }
        public new BaseEntity response { get; set; }
        #endregion
    }
}
