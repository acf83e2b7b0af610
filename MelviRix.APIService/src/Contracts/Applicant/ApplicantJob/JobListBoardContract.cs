/*
 * Job board listing. "Jobs" maps to JobSummaryContract entries, and "response" maps to a nested
 * BaseContract.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantJob
{
    public class JobListBoardContract : BaseContract
    {
        #region Properties

        [JsonProperty("Jobs")]
        public List<JobSummaryContract> ListJobSummary { get; set; }

        [JsonProperty("response")]
        public BaseContract response { get; set; }

        #endregion

    }
}
