/*
 * Wraps a list of airports, each with an optional ID and a name.
 */
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.SeafarerProfile
{
    public class AirportContractResult : BaseContract
    {
        public List<AirportContract> Airports { get; set; }
    }

    public class AirportContract
    {
        /// <summary>
        /// Nullable, so an entry can carry a name with no ID.
        /// </summary>
        public int? AirportId { get; set; }
        public string AirportName { get; set; }
    }
}
