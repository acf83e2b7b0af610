/*
 * Summary row for a job an applicant applied to, adding requirement and process IDs, an
 * application date and status as both text and ID to JobBaseEntity.
 */
using System;

namespace MelviRix.Entities.Applicant.ApplicantJob
{
    public class AppliedJobsSummaryEntity:JobBaseEntity
    {
        #region Properties
        public int? ManPowerRequirementId { get; set; }
        public int? RecruitmentProcessId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime? AppliedDate { get; set; }
        public string Status{ get; set; }
        public int? StatusId{ get; set; }
        #endregion
    }
}
