/*
 * Base for on-shore experience types, adding a nullable service ID to BaseEntity.
 */
namespace MelviRix.Entities.Applicant.ApplicantExperience.ApplicantOnShoreExperience
{
    public class ApplicantOnShoreBaseEntity:BaseEntity
    {
    #region Properties
        public int? OnShoreServiceId { get; set; }
    #endregion
    }
}
