/*
 * Three list wrappers for job boards: two hold JobSummaryEntity items, the third holds
 * AppliedJobsSummaryEntity, and each hides BaseEntity's response with its own.
 */
using System.Collections.Generic;

namespace MelviRix.Entities.Applicant.ApplicantJob
{
    public class JobListBoardEntity:BaseEntity
    {
        #region Properties
        /// <summary>
        /// With no constructor here, each of these lists stays null until assigned.
        /// </summary>
        public List<JobSummaryEntity> ListJobSummary { get; set; }
        public new BaseEntity response { get; set; } 
        #endregion
    }

    public class RecommendedJobListBoardEntity : BaseEntity
    {
        #region Properties
        public List<JobSummaryEntity> ListJobSummary { get; set; }
        public new BaseEntity response { get; set; }
        #endregion
    }

    public class ApplicationJobListBoardEntity : BaseEntity
    {
        #region Properties
        public List<AppliedJobsSummaryEntity> ListJobSummary { get; set; }
        public new BaseEntity response { get; set; }
        #endregion
    }
}
