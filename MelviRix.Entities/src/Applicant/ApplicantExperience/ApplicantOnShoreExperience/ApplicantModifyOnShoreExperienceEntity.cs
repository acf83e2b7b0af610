/*
 * Carries the fields of one on-shore experience entry for an applicant, with the service ID
 * inherited from ApplicantOnShoreBaseEntity and two ApplicantOnShoreServiceValue snapshots.
 */
using MelviRix.Entities.Models.Logging.Applicant;
using System;

namespace MelviRix.Entities.Applicant.ApplicantExperience.ApplicantOnShoreExperience
{
    public class ApplicantModifyOnShoreExperienceEntity : ApplicantOnShoreBaseEntity
    {
        #region Properties
        public string ApplicantId { get; set; }
        public string Position { get; set; }
        public string Company { get; set; }
        /// <summary>
        /// Both service dates are nullable, so either end of the period may be absent.
        /// </summary>
        public DateTime? ServiceDateFrom { get; set; }
        public DateTime? ServiceDateTo { get; set; }
        public int? OnShoreCategoryId { get; set; }
        public ApplicantOnShoreServiceValue PreviousValue { get; set; }
        public ApplicantOnShoreServiceValue CurrentValue { get; set; }
        #endregion
    }
}
