/*
 * Vessel engine lookup. VesselEnginesContract wraps a list of VesselEngineContract entries with a
 * nullable id, a code and a description. ApplicantSeaServiceDetailContentContract stores an engine
 * by VesselEngineCode, not by id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.CommonContracts.VesselEngines
{
    public class VesselEnginesContract : BaseContract
    {
        #region Properties

          public List<VesselEngineContract> VesselEngines { get; set; }

        #endregion

    }

    public class VesselEngineContract: BaseContract
    {
        #region Properties

        public int? VesselEngineId { get; set; }

        public string VesselEngineCode { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
