/*
 * Same shape as JobListBoardContract, with "Jobs" of JobSummaryContract and a nested "response",
 * but kept as its own type for recommended jobs.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantJob
{
    public class RecommendedJobListBoardContract : BaseContract
    {
        #region Properties

        [JsonProperty("Jobs")]
        public List<JobSummaryContract> ListJobSummary { get; set; }

        [JsonProperty("response")]
        public BaseContract response { get; set; }

        #endregion

    }
}
