/*
 * Wraps a list of airports as one BaseEntity result.
 */
using System.Collections.Generic;

namespace MelviRix.Entities.SeafarerProfile
{
    public class AirportEntityResult : BaseEntity
    {
        public List<AirportEntity> Airports { get; set; }
    }
}
