/*
 * Wraps sea service rows with a total count that is set separately from the list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.SeafarerSeaService
{
    public class SeaServicesRootContract: BaseContract
    {
        [JsonProperty("TotalServices")]
        public int TotalServices { get; set; }

        [JsonProperty("Services")]
        public List<SeaServicesContract> Services { get; set; }
    }

    
}
