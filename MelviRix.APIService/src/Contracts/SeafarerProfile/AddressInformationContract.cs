/*
 * Carries a seafarer's address. AddressInformationContract adds option lists of countries and of
 * closest and alternate airports to the address fields. EditAddressInformationContract holds the
 * same fields without the lists, and the result type declares nothing of its own. Only the keys
 * "Street" and "Zipcode" differ from the member names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.SeafarerProfile
{
    public class AddressInformationContract : BaseContract
    {
        [JsonProperty("Username")]
        public string Username { get; set; }

        /// <summary>
        /// Non-nullable, with no attribute: it is serialized as "SeafarerContactId" and becomes 0
        /// when the key is missing.
        /// </summary>
        public int SeafarerContactId { get; set; }

        [JsonProperty("Street")]
        public string StreetAddress { get; set; }

        [JsonProperty("City")]
        public string City { get; set; }

        [JsonProperty("Zipcode")]
        public string ZipCode { get; set; }

        [JsonProperty("Municipality")]
        public string Municipality { get; set; }

        public List<CountryContract> Countries { get; set; }
        public List<AirportContract> ClosestAirports { get; set; }
        public List<AirportContract> AlternateAirports { get; set; }

        public int? CountryId { get; set; }
        /// <summary>
        /// Airport ids and their country ids are kept as separate nullable pairs. With no
        /// attributes, their keys are the member names exactly as spelled.
        /// </summary>
        public int? ClosestairportId { get; set; }
        public int? ClosestairportCountryId { get; set; }
        public int? AlternateairportId { get; set; }
        public int? AlternateairportCountryId { get; set; }
    }

    public class EditAddressInformationContract : BaseContract
    {
        [JsonProperty("Username")]
        public string Username { get; set; }

        public int SeafarerContactId { get; set; }

        [JsonProperty("Street")]
        public string StreetAddress { get; set; }

        [JsonProperty("City")]
        public string City { get; set; }

        [JsonProperty("Zipcode")]
        public string ZipCode { get; set; }

        [JsonProperty("Municipality")]
        public string Municipality { get; set; }

        /// <summary>
        /// The same selection ids as above, without the option lists they are chosen from.
        /// </summary>
        public int? CountryId { get; set; }
        public int? ClosestairportId { get; set; }
        public int? ClosestairportCountryId { get; set; }
        public int? AlternateairportId { get; set; }
        public int? AlternateairportCountryId { get; set; }

    }

    public class EditAddressInformationContractResult : BaseContract
    {

    }
}
