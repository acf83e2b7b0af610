/*
 * Response for one on-shore experience. The "service" key maps to the detail content, and
 * "response" holds a nested BaseContract next to the members this class inherits.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantExperience.ApplicantOnShoreExperience
{
    public class ApplicantOnShoreDetailContract : BaseContract
    {
        #region Properties

        [JsonProperty("service")]
        public ApplicantOnShoreDetailContentContract ApplicantOnShoreExperience { get; set; }

        [JsonProperty("response")]
        public BaseContract response { get; set; }

        #endregion
    }
}
