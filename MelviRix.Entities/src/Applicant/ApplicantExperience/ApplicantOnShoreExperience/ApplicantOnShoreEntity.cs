/*
 * List item for an on-shore experience: the base's service ID plus position, company and nullable
 * service dates, with no category.
 */
using System;

namespace MelviRix.Entities.Applicant.ApplicantExperience.ApplicantOnShoreExperience
{
    public class ApplicantOnShoreEntity: ApplicantOnShoreBaseEntity
    {
        #region Properties
        public string Position { get; set; }
        public string Company { get; set; }
        public DateTime? ServiceDateTo { get; set; }
        public DateTime? ServiceDateFrom { get; set; }
        #endregion
    }
}
