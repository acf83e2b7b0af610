/*
 * Holds a seafarer's document list of a given type, together with the planned and current service
 * vessels and their IDs.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts
{
    public class SeafarerDocumentContract : BaseContract
    {
        public string ListType { get; set; }

        public string PlannedServiceVessel { get; set; }

        public int? PlannedServiceId { get; set; }

        public string CurrentServiceVessel { get; set; }

        public int? CurrentServiceId { get; set; }

        /// <summary>
        /// Serialized as SeafarerDocumentStatusModels, and it starts as an empty list rather than
        /// null.
        /// </summary>
        [JsonProperty("SeafarerDocumentStatusModels")]
        public List<SeafarerDocumentStatusContract> SeafarerDocumentStatuses { get; set; } = new List<SeafarerDocumentStatusContract>();
    }
}
