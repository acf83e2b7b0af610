/*
 * Gives NonSOLTAZOSeaServiceDetailContract and NonSOLTAZOSeaServicesContract their shared
 * OtherServiceId key.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.SeafarerSeaService
{
    public class NonSOLTAZOSeaServiceBaseContract: BaseContract
    {
        [JsonProperty("OtherServiceId")]
        public int OtherServiceId { get; set; }
    }
}
