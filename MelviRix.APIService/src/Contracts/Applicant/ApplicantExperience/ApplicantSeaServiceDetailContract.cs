/*
 * Response for one sea service. "applicantService" holds the detail content, and "response" holds
 * a nested BaseContract alongside the inherited members.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantExperience
{
    public class ApplicantSeaServiceDetailContract : BaseContract
    {
        #region Properties

        [JsonProperty("applicantService")]
        public ApplicantSeaServiceDetailContentContract ApplicantService { get; set; }

        [JsonProperty("response")]
        public BaseContract response { get; set; }

        #endregion

    }
}
