/*
 * Holds a seafarer's general profile alongside lists of countries, marital statuses and sex
 * options, so the stored values and their choices travel in one payload.
 */
using Newtonsoft.Json;
using MelviRix.APIService.Contracts.CommonContracts;
using System;
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.SeafarerProfile
{
    public class GeneralInfoContract: BaseContract
    {
        /// <summary>
        /// Each JsonProperty repeats the property name, so the keys equal the names; only SSID
        /// differs.
        /// </summary>
        [JsonProperty("FirstName")]
        public string FirstName { get; set; }

        [JsonProperty("MiddleName")]
        public string MiddleName { get; set; }

        [JsonProperty("LastName")]
        public string LastName { get; set; }

        [JsonProperty("Nationality")]
        public string Nationality { get; set; }

        [JsonProperty("MaritalStatus")]
        public string MaritalStatus { get; set; }

        [JsonProperty("BirthDate")]
        public DateTime? BirthDate { get; set; }

        [JsonProperty("BirthPlace")]
        public string BirthPlace { get; set; }

        [JsonProperty("Sex")]
        public string Sex { get; set; }

        /// <summary>
        /// CountryId and MaritalStatusId sit beside the text Nationality and MaritalStatus; nothing
        /// here keeps each ID in step with its text.
        /// </summary>
        [JsonProperty("CountryId")]
        public int? CountryId { get; set; }

        [JsonProperty("MaritalStatusId")]
        public int? MaritalStatusId { get; set; }

        [JsonProperty("Countries")]
        public List<CountryContract> Countries { get; set; }

        [JsonProperty("MaritalStatuses")]
        public List<MaritalStatusContract> MaritalStatuses { get; set; }

        [JsonProperty("SexOptions")]
        public List<SexContract> SexOptions { get; set; }

		/// <summary>
		/// Serialized under the key SocialSecurity, so renaming the property leaves the JSON key
		/// unchanged.
		/// </summary>
		[JsonProperty("SocialSecurity")]
		public string SSID { get; set; }
    }
}
