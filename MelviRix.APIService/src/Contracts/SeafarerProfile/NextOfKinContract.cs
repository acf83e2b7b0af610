/*
 * Describes next of kin records. NextOfKinContract holds one person's name, birth date, sex,
 * relation, country, order, phone numbers, address, and insurance and pension flags.
 * NextOfKinRootContract returns a list of these people with option lists of relationships,
 * countries and sexes. Several JSON keys differ from the member names, so map fields by the
 * attribute, not by the property.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.SeafarerProfile
{
    public class NextOfKinContract : BaseContract
    {
        /// <summary>
        /// ID binds to the key spelled "NexOfKinID", while the nullable NextOfKinID below binds to
        /// "NextOfKinID". The two are separate values.
        /// </summary>
        [JsonProperty("NexOfKinID")]
        public int ID { get; set; }

        [JsonProperty("Firstname")]
        public string FirstName { get; set; }

        [JsonProperty("Lastname")]
        public string LastName { get; set; }

        [JsonProperty("Middlename")]
        public string MiddleName { get; set; }

        [JsonProperty("MaidenName")]
        public string MaidenName { get; set; }

        [JsonProperty("BirthDate")]
        public DateTime? BirthDate { get; set; }

        [JsonProperty("Sex")]
        public string Sex { get; set; }

        /// <summary>
        /// FamilyRelationshipID and CountryId are non-nullable, so a missing key leaves 0 and a
        /// JSON null makes Newtonsoft throw.
        /// </summary>
        [JsonProperty("FamilyRelationshipID")]
        public int FamilyRelationshipID { get; set; }

        [JsonProperty("CountryId")]
        public int CountryId { get; set; }

        public int Order { get; set; }
        /// <summary>
        /// The phone members are cross-named. UserTelephoneNumberCountryId and TelephoneNumber use
        /// "TelephoneCountryId" and "Phone", while UserPhoneNumberCountryId and PhoneNumber use
        /// "MobileCountryId" and "Mobile".
        /// </summary>
        [JsonProperty("TelephoneCountryId")]
        public int? UserTelephoneNumberCountryId { get; set; }

        [JsonProperty("MobileCountryId")]
        public int? UserPhoneNumberCountryId { get; set; }

        [JsonProperty("Phone")]
        public string TelephoneNumber { get; set; }

        [JsonProperty("Mobile")]
        public string PhoneNumber { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }

        [JsonProperty("StreetAddress")]
        public string StreetAddress { get; set; }

        [JsonProperty("City")]
        public string City { get; set; }

        /// <summary>
        /// Bound to "PostOffice", and IsHealthInsured below is bound to "HasHealthInsurance".
        /// </summary>
        [JsonProperty("PostOffice")]
        public string PostalOffice { get; set; }

        [JsonProperty("ZipCode")]
        public string ZipCode { get; set; }

        [JsonProperty("HasHealthInsurance")]
        public bool IsHealthInsured { get; set; }

        [JsonProperty("IsPensionBeneficiary")]
        public bool isPensionBenificiary { get; set; }

        public int? NextOfKinID { get; set; }
    }

    public class NextOfKinRootContract : BaseContract
    {
        [JsonProperty("NextOfKins")]
        public List<NextOfKinContract> NextOfKins { get; set; }

        [JsonProperty("FamilyRelationshipOptions")]
        public List<FamilyRelationshipContract> FamilyRelationships { get; set; }

        [JsonProperty("CountryOptions")]
        public List<CountryContract> CountryOptions { get; set; }

        /// <summary>
        /// Fully qualified because the file imports no CommonContracts namespace.
        /// </summary>
        [JsonProperty("SexOptions")]
        public List<MelviRix.APIService.Contracts.CommonContracts.SexContract> SexOptions { get; set; }
    }
}
