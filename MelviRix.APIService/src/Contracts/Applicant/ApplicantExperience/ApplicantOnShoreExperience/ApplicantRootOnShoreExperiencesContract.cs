/*
 * List response for an applicant's on-shore experiences. It uses the same "Services" and
 * "TotalServices" keys as the sea-service list. TotalServices is a separate value and is never
 * computed from the list's count.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantExperience.ApplicantOnShoreExperience
{
    public class ApplicantRootOnShoreExperiencesContract : BaseContract
    {
        #region Properties

        [JsonProperty("TotalServices")]
        public int? TotalServices { get; set; }

        [JsonProperty("Services")]
        public List<ApplicantOnShoreContract> OnShoreExperiences { get; set; }

        [JsonProperty("response")]
        public BaseContract response { get; set; }

        #endregion

        /// <summary>
        /// With Newtonsoft's default object creation handling, deserialized "Services" items are
        /// added to this list. An explicit null in the JSON still sets the property to null.
        /// </summary>
        public ApplicantRootOnShoreExperiencesContract()
        {
            //Initializing the list here so OnShoreExperiences is never left uninitialized.
            OnShoreExperiences = new List<ApplicantOnShoreContract>();
        }

    }


}
