/*
 * Reply contract for adding a next of kin, holding the person's name, birth data, relationship,
 * address, contacts, insurance and pension flags and order.
 */
using System;

namespace MelviRix.APIService.Contracts.SeafarerProfile.NextOfKin
{
    /// <summary>
    /// Reply of the next of kin save; echoes the saved fields.
    /// </summary>
    public class NextOfKinAddContract : BaseContract
    {
        public string Username { get; set; }
        /// <summary>
        /// The id property is spelled NexOfKinID here but NextOfKinID on the edit reply, so code
        /// that copies between the two by property name does not carry the id across.
        /// </summary>
        public int? NexOfKinID { get; set; }
        public string Firstname { get; set; }
        public string Middlename { get; set; }
        public string Lastname { get; set; }
        public string MaidenName { get; set; }
        public DateTime? BirthDate { get; set; }
        public string Sex { get; set; }
        public int? FamilyRelationshipID { get; set; }
        public int? CountryId { get; set; }
        public string City { get; set; }
        public string StreetAddress { get; set; }
        public string PostOffice { get; set; }
        public string ZipCode { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        public string Phone { get; set; }
        public int? UserPhoneNumberCountryId { get; set; }
        public int? UserTelephoneNumberCountryId { get; set; }
        /// <summary>
        /// These two flags are plain bool, so a reply without them reads as false, while the int?
        /// fields stay null.
        /// </summary>
        public bool HasHealthInsurance { get; set; }
        public bool IsPensionBeneficiary { get; set; }
        public int? Order { get; set; }
    }
}
