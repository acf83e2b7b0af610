using Newtonsoft.Json;
using System;

namespace MelviRix.APIService.Contracts.SeafarerSeaService
{
    /// <summary>
    /// Summary row for an external service. Its keys match NonSOLTAZOSeaServiceDetailContract so
    /// the two stay consistent.
    /// </summary>
    public class NonSOLTAZOSeaServicesContract: NonSOLTAZOSeaServiceBaseContract
    {  
        [JsonProperty("Vessel")] 
        public string VesselName { get; set; }

        [JsonProperty("RankName")]
        public string RankName { get; set; }

        [JsonProperty("StartDate")]
        public DateTime? ServiceFrom { get; set; }

        [JsonProperty("EndDate")]
        public DateTime? ServiceTo { get; set; }

        [JsonProperty("Company")]
        public string Company { get; set; }
    }
}
