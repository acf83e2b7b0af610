/*
 * Carries one allottee's details for adding a home allotment: relation, name, phone numbers,
 * address, bank and payment data, an amount breakdown and an order. It also holds option lists of
 * relationships, countries, banks and currencies. Every scalar is nullable, so omitted JSON keys
 * stay null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using MelviRix.APIService.Contracts.SeafarerProfile;
using MelviRix.APIService.Contracts.CommonContracts.Currency;
using MelviRix.APIService.Contracts.CommonContracts.Bank;

namespace MelviRix.APIService.Contracts.HomeAllotment.AddHomeAllottee
{
    public class HomeAllotmentSelfDetailedContract : BaseContract
    {
        /// <summary>
        /// Bound to the "RelationId" key, not to the member name.
        /// </summary>
        [JsonProperty("RelationId")]
        public int? FamilyRelationshipID { get; set; }

        [JsonProperty("LastName")]
        public string LastName { get; set; }

        [JsonProperty("FirstName")]
        public string FirstName { get; set; }

        [JsonProperty("MiddleName")]
        public string MiddleName { get; set; }

        /// <summary>
        /// Here the wire keys are "PhoneNumber" and "MobileNumber". HomeAllotmentDetailedContract
        /// maps the same member names to "Phone" and "MobilePhone", so the two types do not share
        /// JSON for these fields.
        /// </summary>
        [JsonProperty("PhoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("MobileNumber")]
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

        /// <summary>
        /// Read from "AccountNumber". The detailed type and the allottee item type use "AccountNo"
        /// for the same member name.
        /// </summary>
        [JsonProperty("AccountNumber")]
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
