/*
 * Holds on-shore experience items with an optional total count and its own response property
 * hiding the inherited one.
 */
using System.Collections.Generic;

namespace MelviRix.Entities.Applicant.ApplicantExperience.ApplicantOnShoreExperience
{
    public class ApplicantRootOnShoreExperiencesEntity : BaseEntity
    {
        #region Properties
        public int? TotalServices { get; set; }
        public List<ApplicantOnShoreEntity> OnShoreExperiences { get; set; }
        public new BaseEntity response { get; set; }
        #endregion

        #region Constructor
        public ApplicantRootOnShoreExperiencesEntity()
        {
            // Starting with an empty list lets callers add items without a null check.
            OnShoreExperiences = new List<ApplicantOnShoreEntity>();
        }
        #endregion
    }
}
