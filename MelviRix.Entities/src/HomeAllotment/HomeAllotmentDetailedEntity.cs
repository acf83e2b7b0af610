/*
 * Carries one allotment record: its ID inherited from HomeAllotmentBaseEntity, the owning
 * Username, and the allottee's name, contact, address and bank details. It also holds the lookup
 * lists used to pick a relationship, country, bank and currency. Compared with the self-allottee
 * shape, it adds separate country IDs for the phone and mobile numbers.
 */
using System.Collections.Generic;
using MelviRix.Entities.CommonEntities.Bank;
using MelviRix.Entities.CommonEntities.Currency;
using MelviRix.Entities.SeafarerProfile;

namespace MelviRix.Entities.HomeAllotment
{
    public class HomeAllotmentDetailedEntity : HomeAllotmentBaseEntity
    {
        public string Username { get; set; }
        /// <summary>
        /// Nullable, so "not given" stays distinct from false.
        /// </summary>
        public bool? IsSelfAllotee { get; set; }
        public int FamilyRelationshipID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public int? PhoneCountryId { get; set; }
        public int? MobilePhoneCountryId { get; set; }
        public string PhoneNumber { get; set; }
        public string MobileNumber { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
        public int? CountryId { get; set; }
        public string PaymentMode { get; set; }
        public int? BankId { get; set; }
        public string AccountNumber { get; set; }
        public double? AmountBreakdown { get; set; }
        public int? Order { get; set; }
        public List<FamilyRelationshipEntity> FamilyRelationships { get; set; }
        public List<CountryEntity> Countries { get; set; }
        public List<BankEntity> Banks { get; set; }
        public List<CurrencyEntity> Currencies { get; set; }
    }
}
