/*
 * One job on a job board, and it inherits ID. VesselType is a single string rather than a list.
 * CanApply is nullable, so it stays null when the key is absent from the payload.
 */
using System;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantJob
{
    public class JobSummaryContract : JobBaseContract
    {
        #region Properties

        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? NoRequired { get; set; }
        public int? RankId { get; set; }
        public string VesselType { get; set; }
        public int? RecruitmentProcessId { get; set; }

        public bool? CanApply { get; set; }

        #endregion

    }
}
