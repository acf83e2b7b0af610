/*
 * Holds one sea service row for a list: vessel, rank, dates, status code, colour and name, length,
 * course and booking status.
 */
using Newtonsoft.Json;
using System;

namespace MelviRix.APIService.Contracts.SeafarerSeaService
{
    public class SeaServicesContract: SeaServiceBaseContract
    {
        /// <summary>
        /// The keys Vessel, DateFrom and DateTo differ from SeaServiceDetailContract's VesselName,
        /// ServiceFrom and ServiceTo.
        /// </summary>
        [JsonProperty("Vessel")]
        public string Vessel { get; set; }

        [JsonProperty("Rank")]
        public string Rank { get; set; }

        [JsonProperty("DateFrom")]
        public DateTime? ServiceFrom { get; set; }

        [JsonProperty("DateTo")]
        public DateTime? ServiceTo { get; set; }

        [JsonProperty("ServiceStatusCode")]
        public string ServiceStatusCode { get; set; }

        [JsonProperty("ServiceStatusColor")]
        public string ServiceStatusColor { get; set; }

        [JsonProperty("LengthOfService")]
        public int LengthOfService { get; set; }

        [JsonProperty("Course")]
        public string Course { get; set; }

        [JsonProperty("BookingStatus")]
        public string BookingStatus { get; set; }

        /// <summary>
        /// Has no JsonProperty, so its key is the property name itself.
        /// </summary>
        public string ServiceStatusName { get; set; }
    }
}
