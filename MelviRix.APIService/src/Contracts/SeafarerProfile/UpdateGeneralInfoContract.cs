/*
 * Carries the edits to a seafarer's general profile, keyed by Username, using the same JSON keys
 * as GeneralInfoContract's matching fields.
 */
using Newtonsoft.Json;
using System;

namespace MelviRix.APIService.Contracts.SeafarerProfile
{
    public class UpdateGeneralInfoContract : BaseContract
    {
        [JsonProperty("Username")]
        public string Username { get; set; }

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

        /// <summary>
        /// Not nullable, unlike GeneralInfoContract.BirthDate. An omitted value stays
        /// DateTime.MinValue, and Newtonsoft cannot convert a JSON null into it.
        /// </summary>
        [JsonProperty("BirthDate")]
        public DateTime BirthDate { get; set; }

        [JsonProperty("BirthPlace")]
        public string BirthPlace { get; set; }

        [JsonProperty("Sex")]
        public string Sex { get; set; }

        /// <summary>
        /// The update carries no country, marital status or sex lists, only the chosen IDs and
        /// text.
        /// </summary>
        [JsonProperty("CountryId")]
        public int? CountryId { get; set; }

        [JsonProperty("MaritalStatusId")]
        public int? MaritalStatusId { get; set; }
    }
}
