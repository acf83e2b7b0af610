/*
 * List response for an applicant's sea services. "Services" maps to SeaServices and "response" to
 * a nested BaseContract. TotalServices is sent separately and is not derived from the list's
 * count.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantExperience
{
    public class ApplicantRootSeaServicesContract : BaseContract
    {
        #region Properties

        [JsonProperty("TotalServices")]
        public int? TotalServices { get; set; }

        [JsonProperty("Services")]
        public List<ApplicantSeaServiceContract> SeaServices { get; set; }

        [JsonProperty("response")]
        public BaseContract response { get; set; }

        #endregion

        /// <summary>
        /// Newtonsoft's default handling adds deserialized "Services" items to this list. An
        /// explicit JSON null still replaces it with null.
        /// </summary>
        public ApplicantRootSeaServicesContract()
        {
            //Initializing the list here so SeaServices is never left uninitialized.
            SeaServices = new List<ApplicantSeaServiceContract>();
        }
    }
}
