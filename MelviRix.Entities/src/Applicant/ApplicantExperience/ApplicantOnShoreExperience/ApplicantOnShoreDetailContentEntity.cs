/*
 * Plain field set for one on-shore experience entry, without BaseEntity members or a service ID;
 * nullable dates allow a period with no start or end.
 */
using System;

namespace MelviRix.Entities.Applicant.ApplicantExperience.ApplicantOnShoreExperience
{
    public class ApplicantOnShoreDetailContentEntity
    {
        #region Properties

        public string Position { get; set; }
        public string Company { get; set; }
        public DateTime? ServiceDateFrom { get; set; }
        public DateTime? ServiceDateTo { get; set; }
        public int? OnShoreCategoryId { get; set; }
        #endregion
    }
}
