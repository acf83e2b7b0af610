/*
 * Holds the full record of one sea service: type, vessel, rank, dates, status, department, leave,
 * length, sign-off reason and course.
 */
using Newtonsoft.Json;
using System;

namespace MelviRix.APIService.Contracts.SeafarerSeaService
{
    public class SeaServiceDetailContract: SeaServiceBaseContract
    {  
        [JsonProperty("ServiceType")]
        public string ServiceType { get; set; }

        [JsonProperty("VesselName")]
        public string VesselName { get; set; }

        [JsonProperty("Rank")]
        public string Rank { get; set; }

        /// <summary>
        /// Uses the keys ServiceFrom and ServiceTo, while SeaServicesContract maps the same
        /// properties to DateFrom and DateTo.
        /// </summary>
        [JsonProperty("ServiceFrom")]
        public DateTime? ServiceFrom { get; set; }

        [JsonProperty("ServiceTo")]
        public DateTime? ServiceTo { get; set; }

        [JsonProperty("ServiceStatus")]
        public string ServiceStatus { get; set; }

        [JsonProperty("Department")]
        public string Department { get; set; }

        /// <summary>
        /// LeaveDays is a nullable double, so fractional days fit. LengthOfService is a plain int
        /// that defaults to 0.
        /// </summary>
        [JsonProperty("LeaveDays")]
        public double? LeaveDays { get; set; }

        [JsonProperty("LengthOfService")]
        public int LengthOfService { get; set; }

        [JsonProperty("SignOffReason")]
        public string SignOffReason { get; set; }

        [JsonProperty("Course")]
        public string Course { get; set; }
    }
}
