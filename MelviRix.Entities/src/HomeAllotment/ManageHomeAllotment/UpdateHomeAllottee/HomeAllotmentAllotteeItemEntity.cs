/*
 * Holds one allottee being edited: the owner Username, the SeafarerHomeAllotmentId of the record,
 * the personal, contact, address and bank fields, and the lookup lists for the edit form's
 * choices. It also defines HomeAllotmentAllotteeItemResult, whose only member is
 * ConnectionUnavailable with value -1.
 */
using System.Collections.Generic;
using MelviRix.Entities.CommonEntities.Bank;
using MelviRix.Entities.CommonEntities.Currency;
using MelviRix.Entities.SeafarerProfile;

namespace MelviRix.Entities.HomeAllotment.ManageHomeAllotment.UpdateHomeAllottee
{
    public class HomeAllotmentAllotteeItemEntity : BaseEntity
    {
        public string Username { get; set; }
        /// <summary>
        /// Identifies the allotment record the edit belongs to. As a non-nullable int, an unset
        /// value reads as 0.
        /// </summary>
        public int SeafarerHomeAllotmentId { get; set; }
        public int FamilyRelationshipID { get; set; }
        /// <summary>
        /// Spelled IsSelfAllottee here but IsSelfAllotee in HomeAllotmentDetailedEntity and
        /// HomeAllotmentUpdateModel. Code that copies between these types has to pair the two names
        /// itself.
        /// </summary>
        public bool? IsSelfAllottee { get; set; }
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

        /// <summary>
        /// -1 is the offline marker the manager sets when there is no connection.
        /// </summary>
        public enum HomeAllotmentAllotteeItemResult
        {
            ConnectionUnavailable = -1
        }
    }
}
