/*
 * Holds the ServiceId key that SeaServiceDetailContract and SeaServicesContract inherit.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.SeafarerSeaService
{
    public class SeaServiceBaseContract: BaseContract
    {  
        [JsonProperty("ServiceId")]
        public int ServiceId { get; set; }
    }
}
