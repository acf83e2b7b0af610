/*
 * Wraps one on-shore detail content; the `new` response property hides the inherited BaseEntity
 * member of that name.
 */
namespace MelviRix.Entities.Applicant.ApplicantExperience.ApplicantOnShoreExperience
{
    public class ApplicantOnShoreDetailEntity:BaseEntity
    {
        #region Properties
        public ApplicantOnShoreDetailContentEntity ApplicantOnShoreExperience { get; set; }
        public new BaseEntity response { get; set; }
        #endregion
    }
}
