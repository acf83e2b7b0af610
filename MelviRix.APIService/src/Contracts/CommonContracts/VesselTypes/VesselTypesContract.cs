/*
 * Vessel type lookup. VesselTypesContract wraps a list of VesselTypeContract entries, each with a
 * nullable id, a code and a description. JobDetailContract holds a list of these per job.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.CommonContracts.VesselTypes
{
    public class VesselTypesContract : BaseContract
    {
        #region  Properties

        public List<VesselTypeContract> VesselTypes { get; set; }

        #endregion
    }

    public class VesselTypeContract : BaseContract
    {
        #region Properties

        public int? VesselTypeId { get; set; }
        public string VesselTypeCode { get; set; }
        public string VesselTypeDescription { get; set; }

        #endregion
    }
}
