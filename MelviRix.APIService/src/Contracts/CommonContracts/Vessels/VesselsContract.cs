/*
 * Vessel lookup. VesselsContract wraps a list of VesselContract entries, each a vessel name and a
 * nullable id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.CommonContracts.Vessels
{
    public class VesselsContract : BaseContract
    {
        public List<VesselContract> Vessels { get; set; }
    }

    public class VesselContract : BaseContract
    {
        public string VesselName { get; set; }
        public int? VesselId { get; set; }
    }
}
