/*
 * List item for one sea-service entry: the base's service ID, rank as both ID and name, vessel,
 * company, nullable service dates and an update date.
 */
using System;

namespace MelviRix.Entities.Applicant.ApplicantExperience.ApplicantSeaService
{
    public class ApplicantSeaServiceEntity : ApplicantSeaServiceBaseEntity
    {
        #region Properties
        public int? RankId { get; set; }
        public string VesselName { get; set; }
        public string CompanyName { get; set; }
        public DateTime? ServiceDateFrom { get; set; }
        public DateTime? ServiceDateTo { get; set; }
        public string Rank { get; set; }
        public DateTime? UpdatedDate { get; set; }
        #endregion
    }
}
