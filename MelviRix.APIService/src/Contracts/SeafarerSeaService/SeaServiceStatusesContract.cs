/*
 * Holds per-status service counts, each pairing a status code with a count.
 */
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.SeafarerSeaService
{
    public class SeaServiceStatusesContract: BaseContract
    {
        public List<SeaServiceStatusContract> Statuses { get; set; }
    }

    public class SeaServiceStatusContract
    {
        public string ServiceStatusCode { get; set; }
        /// <summary>
        /// Defaults to 0 when the JSON omits it.
        /// </summary>
        public int Count { get; set; } 
    }

}
