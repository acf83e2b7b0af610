/*
 * Holds the data for an allottee who is the seafarer, along with the lists of family
 * relationships, countries, banks and currencies that a form can offer as choices. The chosen
 * values are kept as plain IDs (FamilyRelationshipID, CountryId, BankId) next to those lists.
 * FamilyRelationshipID is a non-nullable int, so it reads as 0 when never set. CountryId, BankId,
 * AmountBreakdown and Order are nullable, so each can stay empty.
 */
using System.Collections.Generic;
using MelviRix.Entities.CommonEntities.Bank;
using MelviRix.Entities.CommonEntities.Currency;
using MelviRix.Entities.SeafarerProfile;

namespace MelviRix.Entities.HomeAllotment.AddHomeAllottee
{
    public class HomeAllotmentSelfDetailedEntity : BaseEntity
    {
        public int FamilyRelationshipID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string PhoneNumber { get; set; }
        public string MobileNumber { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
        public int? CountryId { get; set; }
        public int? BankId { get; set; }
        public string PaymentMode { get; set; }
        public string AccountNumber { get; set; }
        public double? AmountBreakdown { get; set; }
        public int? Order { get; set; }
        public List<FamilyRelationshipEntity> FamilyRelationships { get; set; }
        public List<CountryEntity> Countries { get; set; }
        public List<BankEntity> Banks { get; set; }
        public List<CurrencyEntity> Currencies { get; set; }
    }
}
