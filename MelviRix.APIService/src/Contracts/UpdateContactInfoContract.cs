/*
 * Carries a user's contact edits: emails, phones, Skype ID, the contact record's ID, and a
 * nullable country ID per phone.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts
{
    public class UpdateContactInfoContract : BaseContract
    {
        public string Username { get; set; }
        public string Email1 { get; set; }
        public string Email2 { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string MobilePhone1 { get; set; }
        public string MobilePhone2 { get; set; }
        public string SkypeId { get; set; }
        public int SeafarerContactId { get; set; }

        /// <summary>
        /// These keys repeat the property names, while ContactContract writes the same properties
        /// as Phone1CountryId and similar keys. A ContactContract payload therefore does not fill
        /// these fields.
        /// </summary>
        [JsonProperty("UserMobileCountryIdPhone1")]
        public int? UserMobileCountryIdPhone1 { get; set; }
        [JsonProperty("UserMobileCountryIdPhone2")]
        public int? UserMobileCountryIdPhone2 { get; set; }
        [JsonProperty("UserMobileCountryIdMobilePhone1")]
        public int? UserMobileCountryIdMobilePhone1 { get; set; }
        [JsonProperty("UserMobileCountryIdMobilePhone2")]
        public int? UserMobileCountryIdMobilePhone2 { get; set; }

   }
}
