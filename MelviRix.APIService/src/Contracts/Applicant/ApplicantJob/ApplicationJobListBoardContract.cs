/*
 * Board of jobs the applicant has applied to. "Jobs" maps to AppliedJobsSummaryContract entries,
 * and "response" maps to a nested BaseContract.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantJob
{
    public class ApplicationJobListBoardContract : BaseContract
    {
        #region Properties

        [JsonProperty("Jobs")]
        public List<AppliedJobsSummaryContract> ListJobSummary { get; set; }

        [JsonProperty("response")]
        public BaseContract response { get; set; }

        #endregion

    }
}
