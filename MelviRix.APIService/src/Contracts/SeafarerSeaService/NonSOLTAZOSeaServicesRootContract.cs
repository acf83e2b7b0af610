/*
 * Wraps NonSOLTAZO service summaries with a separate total count.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.SeafarerSeaService
{
    public class NonSOLTAZOSeaServicesRootContract: BaseContract
    {
        /// <summary>
        /// Services starts empty, so a result with no services is never null after construction.
        /// </summary>
        public NonSOLTAZOSeaServicesRootContract()
        {
            Services = new List<NonSOLTAZOSeaServicesContract>();
        }

        /// <summary>
        /// Set separately, not derived from Services.Count.
        /// </summary>
        [JsonProperty("TotalServices")]
        public int TotalServices { get; set; }

        [JsonProperty("Services")]
        public List<NonSOLTAZOSeaServicesContract> Services { get; set; }
    }
}
