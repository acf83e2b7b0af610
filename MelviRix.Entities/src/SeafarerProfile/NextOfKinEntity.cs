/*
 * One next of kin as the app holds it: name, birth data, relationship, country, order, contacts,
 * address, and the insurance and pension flags.
 */
using System;

namespace MelviRix.Entities.SeafarerProfile
{
    /// <summary>
    /// One next of kin record; ID and NextOfKinID are separate values, as in the contract.
    /// </summary>
    public class NextOfKinEntity : BaseEntity
    {
        public int ID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public string MaidenName { get; set; }
        public DateTime? BirthDate { get; set; }
        public string Sex { get; set; }
        /// <summary>
        /// FamilyRelationshipID, CountryId and Order are plain int, so a missing value reads as 0
        /// here, whereas the add and edit requests leave it null.
        /// </summary>
        public int FamilyRelationshipID { get; set; }
        public int CountryId { get; set; }
        public int Order { get; set; }
        public int? UserTelephoneNumberCountryId { get; set; }
        public int? UserPhoneNumberCountryId { get; set; }
        /// <summary>
        /// The contact, post office and flag properties here (TelephoneNumber, PhoneNumber,
        /// PostalOffice, IsHealthInsured, isPensionBenificiary) are named differently from the
        /// requests (Phone, Mobile, PostOffice, HasHealthInsurance, IsPensionBeneficiary). Moving
        /// values between them therefore needs assignments or a mapping that names each pair.
        /// </summary>
        public string TelephoneNumber { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string PostalOffice { get; set; }
        public string ZipCode { get; set; }
        public bool IsHealthInsured { get; set; }
        public bool isPensionBenificiary { get; set; }
        public int? NextOfKinID { get; set; }
    }
}
