/*
 * Carries one allottee record for updating a home allotment: the user name, the allotment id, a
 * self-allottee flag, and relation, name, phone, address, bank and payment fields. It also holds
 * option lists for relationships, countries, banks and currencies. For fields the two types share,
 * its wire keys match HomeAllotmentDetailedContract's. The id, however, is declared here directly
 * rather than inherited.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using MelviRix.APIService.Contracts.CommonContracts.Bank;
using MelviRix.APIService.Contracts.CommonContracts.Currency;
using MelviRix.APIService.Contracts.SeafarerProfile;

namespace MelviRix.APIService.Contracts.HomeAllotment.ManageHomeAllotment.UpdateHomeAllottee
{
    public class HomeAllotmentAllotteeItemContract : BaseContract
    {
        [JsonProperty("Username")]
        public string Username { get; set; }

        /// <summary>
        /// Non-nullable, so a body without this key yields 0, which cannot be told apart from an
        /// explicit 0.
        /// </summary>
        [JsonProperty("SeafarerHomeAllotmentId")]
        public int SeafarerHomeAllotmentId { get; set; }

        /// <summary>
        /// Nullable here, although HomeAllotmentDetailedContract declares it as int.
        /// </summary>
        [JsonProperty("RelationId")]
        public int? FamilyRelationshipID { get; set; }

        /// <summary>
        /// The member name and the key differ in spelling. The JSON uses the key "IsSelfAllotee",
        /// the same key HomeAllotmentDetailedContract uses.
        /// </summary>
        [JsonProperty("IsSelfAllotee")]
        public bool? IsSelfAllottee { get; set; }

        [JsonProperty("LastName")]
        public string LastName { get; set; }

        [JsonProperty("FirstName")]
        public string FirstName { get; set; }

        [JsonProperty("MiddleName")]
        public string MiddleName { get; set; }

        [JsonProperty("Phone")]
        public string PhoneNumber { get; set; }

        [JsonProperty("MobilePhone")]
        public string MobileNumber { get; set; }

        [JsonProperty("StreetAddress")]
        public string StreetAddress { get; set; }

        [JsonProperty("City")]
        public string City { get; set; }

        [JsonProperty("ZipCode")]
        public string ZipCode { get; set; }

        [JsonProperty("CountryId")]
        public int? CountryId { get; set; }

        [JsonProperty("BankId")]
        public int? BankId { get; set; }

        [JsonProperty("PaymentMode")]
        public string PaymentMode { get; set; }

        [JsonProperty("AccountNo")]
        public string AccountNumber { get; set; }

        [JsonProperty("AmountBreakdown")]
        public double? AmountBreakdown { get; set; }

        [JsonProperty("Order")]
        public int? Order { get; set; }

        [JsonProperty("FamilyRelationships")]
        public List<FamilyRelationshipContract> FamilyRelationships { get; set; }

        [JsonProperty("Countries")]
        public List<CountryContract> Countries { get; set; }

        [JsonProperty("Banks")]
        public List<BankContract> Banks { get; set; }

        [JsonProperty("Currencies")]
        public List<CurrencyContract> Currencies { get; set; }
    }
}
