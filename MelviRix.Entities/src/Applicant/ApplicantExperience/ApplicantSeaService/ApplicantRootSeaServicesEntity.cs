/*
 * Holds sea-service list items with an optional total count and its own response property hiding
 * the inherited one.
 */
using MelviRix.Entities.Models.Logging.Applicant;
using System.Collections.Generic;

namespace MelviRix.Entities.Applicant.ApplicantExperience.ApplicantSeaService
{
    public class ApplicantRootSeaServicesEntity : BaseEntity
    {
        #region Properties
        public int? TotalServices { get; set; }
        public List<ApplicantSeaServiceEntity> SeaServices { get; set; }
        public new BaseEntity response { get; set; }
        #endregion

        #region Constructor
        public ApplicantRootSeaServicesEntity()
        {
            // Starting with an empty list lets callers add items without a null check.
            SeaServices = new List<ApplicantSeaServiceEntity>();
        }
        #endregion
    }
}
