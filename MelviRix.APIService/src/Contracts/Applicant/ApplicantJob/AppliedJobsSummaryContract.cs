/*
 * One entry on the applied-jobs board, and it inherits ID from JobBaseContract. It keeps both the
 * Status text and StatusId, plus AppliedDate. Its value fields are nullable, so missing keys stay
 * null.
 */
using System;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantJob
{
    public class AppliedJobsSummaryContract : JobBaseContract
    {
        #region Properties

        public int? ManPowerRequirementId { get; set; }
        public int? RecruitmentProcessId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public DateTime? AppliedDate { get; set; }

        public string Status { get; set; }

        public int? StatusId { get; set; }

        #endregion

    }
}
