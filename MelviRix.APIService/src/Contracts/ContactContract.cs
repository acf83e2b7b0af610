/*
 * Holds a seafarer's contact details, with each phone number paired with a nullable country ID.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts
{
    public class ContactContract : BaseContract
    {
        public int SeafarerContactId { get; set; }
        public string Email1 { get; set; }
        public string Email2 { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string MobilePhone1 { get; set; }
        public string MobilePhone2 { get; set; }
        public string SkypeId { get; set; }

        /// <summary>
        /// The country IDs use short JSON keys such as Phone1CountryId. UpdateContactInfoContract
        /// instead keeps the property names as its keys.
        /// </summary>
        [JsonProperty("Phone1CountryId")]
        public int? UserMobileCountryIdPhone1 { get; set; }
        [JsonProperty("Phone2CountryId")]
        public int? UserMobileCountryIdPhone2 { get; set; }
        [JsonProperty("MobilePhone1CountryId")]
        public int? UserMobileCountryIdMobilePhone1 { get; set; }
        [JsonProperty("MobilePhone2CountryId")]
        public int? UserMobileCountryIdMobilePhone2 { get; set; }
 }
}
