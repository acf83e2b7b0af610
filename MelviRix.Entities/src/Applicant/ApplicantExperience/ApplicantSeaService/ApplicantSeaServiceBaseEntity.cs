/*
 * Base for sea-service types, adding a nullable service ID to BaseEntity.
 */
namespace MelviRix.Entities.Applicant.ApplicantExperience.ApplicantSeaService
{
    public class ApplicantSeaServiceBaseEntity:BaseEntity
    {
        #region Properties
        public int? ServiceId { get; set; }
        #endregion
    }
}
