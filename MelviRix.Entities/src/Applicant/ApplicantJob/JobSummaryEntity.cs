/*
 * Adds the fields a job list row shows to the shared job base.
 */
using System;

namespace MelviRix.Entities.Applicant.ApplicantJob
{
    /// <summary>
    /// Short job entry for list views.
    /// </summary>
    public class JobSummaryEntity : JobBaseEntity
    {
        #region Properties
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// NoRequired, RankId and RecruitmentProcessId stay null when they are not given, which is
        /// different from 0.
        /// </summary>
        public int? NoRequired { get; set; }
        public int? RankId { get; set; }
        public string VesselType { get; set; }
        public int? RecruitmentProcessId { get; set; }
        /// <summary>
        /// CanApply has three states: true, false, or null when it is unset.
        /// </summary>
        public bool? CanApply { get; set; }
        #endregion
    }
}
