/*
 * Detail payload for one on-shore experience, nested under "service" in
 * ApplicantOnShoreDetailContract. Unlike the list entry, it has no base class and carries a
 * category id instead of a service id.
 */
using System;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantExperience.ApplicantOnShoreExperience
{
    public class ApplicantOnShoreDetailContentContract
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
