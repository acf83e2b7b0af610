/*
 * Holds the full record of one NonSOLTAZO sea service: vessel, rank, dates, company, flag, vessel
 * data and a seniority flag.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.SeafarerSeaService
{
    public class NonSOLTAZOSeaServiceDetailContract: NonSOLTAZOSeaServiceBaseContract
    { 
        /// <summary>
        /// Several keys differ from the property names: Vessel, StartDate, EndDate, DWT, GRT and KW
        /// map to VesselName, ServiceFrom, ServiceTo, DeadWeight, GrossRegisteredTonnage and
        /// Kilowatt.
        /// </summary>
        [JsonProperty("Vessel")]
        public string VesselName { get; set; }

        [JsonProperty("RankName")]
        public string RankName { get; set; }

        [JsonProperty("StartDate")]
        public DateTime? ServiceFrom { get; set; }

        [JsonProperty("EndDate")]
        public DateTime? ServiceTo { get; set; }

        [JsonProperty("Company")]
        public string Company { get; set; }

        [JsonProperty("Flag")]
        public string Flag { get; set; }

        [JsonProperty("AgeBuilt")]
        public string AgeBuilt { get; set; }

        /// <summary>
        /// A list, so one service can carry several vessel types.
        /// </summary>
        [JsonProperty("VesselType")]
        public List<string> VesselType { get; set; }

        /// <summary>
        /// Tonnage and power stay as strings; no unit or number format is imposed here.
        /// </summary>
        [JsonProperty("DWT")]
        public string DeadWeight { get; set; }

        [JsonProperty("GRT")]
        public string GrossRegisteredTonnage { get; set; }

        [JsonProperty("KW")]
        public string Kilowatt { get; set; }

        [JsonProperty("Engine")]
        public string Engine { get; set; }

        [JsonProperty("IsSeniority")]
        public bool IsSeniority { get; set; }
    }
}
