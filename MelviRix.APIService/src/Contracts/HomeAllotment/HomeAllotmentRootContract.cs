/*
 * Defines the home allotment shapes exchanged as JSON. HomeAllotmentBaseContract supplies the id
 * bound to "SeafarerHomeAllotmentId". HomeAllotmentSummaryContract adds the fields of one list
 * row, and HomeAllotmentDetailedContract adds the full record with its option lists.
 * HomeAllotmentRootContract wraps the summary rows in a list, and the delete result type declares
 * no members of its own.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using MelviRix.APIService.Contracts.SeafarerProfile;
using MelviRix.APIService.Contracts.CommonContracts.Bank;
using MelviRix.APIService.Contracts.CommonContracts.Currency;

namespace MelviRix.APIService.Contracts.HomeAllotment
{
    public class HomeAllotmentDeleteResultContract : BaseContract
    {
    }

    public class HomeAllotmentBaseContract : BaseContract
    {
        /// <summary>
        /// Both derived types inherit this mapping, so summary and detailed records use the same
        /// key for their id. The id is non-nullable, so a missing key leaves 0.
        /// </summary>
        [JsonProperty("SeafarerHomeAllotmentId")]
        public int ID { get; set; }
    }

    public class HomeAllotmentSummaryContract : HomeAllotmentBaseContract
    {
        [JsonProperty("FirstName")]
        public string FirstName { get; set; }

        [JsonProperty("LastName")]
        public string LastName { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("PaymentMode")]
        public string PaymentMode { get; set; }

        /// <summary>
        /// AmountBreakdown and Order are non-nullable here, unlike in the detailed type. A missing
        /// key gives 0, and a JSON null makes Newtonsoft throw instead of assigning.
        /// </summary>
        [JsonProperty("AmountBreakdown")]
        public double AmountBreakdown { get; set; }

        [JsonProperty("Order")]
        public int Order { get; set; }
    }

    public class HomeAllotmentDetailedContract : HomeAllotmentBaseContract
    {
        [JsonProperty("Username")]
        public string Username { get; set; }

        [JsonProperty("IsSelfAllotee")]
        public bool? IsSelfAllotee { get; set; }

        /// <summary>
        /// This is a non-nullable int, so a record without "RelationId" deserializes with 0 here,
        /// while the add and allottee item types keep null.
        /// </summary>
        [JsonProperty("RelationId")]
        public int FamilyRelationshipID { get; set; }

        [JsonProperty("LastName")]
        public string LastName { get; set; }

        [JsonProperty("FirstName")]
        public string FirstName { get; set; }

        [JsonProperty("MiddleName")]
        public string MiddleName { get; set; }

        /// <summary>
        /// Separate country ids for the phone and mobile numbers. Of the three allottee shapes,
        /// only this type carries them.
        /// </summary>
        [JsonProperty("PhoneCountryId")]
        public int? PhoneCountryId { get; set; }

        [JsonProperty("MobilePhoneCountryId")]
        public int? MobilePhoneCountryId { get; set; }

        /// <summary>
        /// Bound to "Phone" and, below, "MobilePhone", not to the member names.
        /// </summary>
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

        [JsonProperty("PaymentMode")]
        public string PaymentMode { get; set; }

        [JsonProperty("BankId")]
        public int? BankId { get; set; }

        /// <summary>
        /// Bound to "AccountNo", not "AccountNumber".
        /// </summary>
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

    public class HomeAllotmentRootContract : BaseContract
    {
        public List<HomeAllotmentSummaryContract> HomeAllotments { get; set; }
    }
}
