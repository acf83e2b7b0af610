/*
 * Carries the fields sent to update one home allotment. SeafarerHomeAllotmentId is nullable, while
 * IsSelfAllotee and Order are plain values that default to false and 0. RelationId, Middlename,
 * Phone, MobilePhone and AccountNo do not match by name the FamilyRelationshipID, MiddleName,
 * PhoneNumber, MobileNumber and AccountNumber of the entity types.
 */
namespace MelviRix.Entities.Models.HomeAllotment
{
    public class HomeAllotmentUpdateModel
    {
        public string Username { get; set; }
        public int? SeafarerHomeAllotmentId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PaymentMode { get; set; }
        public  double? AmountBreakdown { get; set; }
        public  bool IsSelfAllotee { get; set; }
        public int? RelationId { get; set; }
        public string Middlename { get; set; }
        public int? UserPhoneCountryId { get; set; }
        public int? UserMobilePhoneCountryId { get; set; }
        public string Phone { get; set; }
        public string MobilePhone { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
        public int? CountryId { get; set; }
        public int? BankId { get; set; }
        public string AccountNo { get; set; }
        public int Order { get; set; }
    }
}
