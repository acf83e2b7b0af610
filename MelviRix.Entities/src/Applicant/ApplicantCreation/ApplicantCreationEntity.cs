/*
 * Collects the values entered during applicant sign-up in one object, from which the creation
 * calls take what they need.
 */
using System;

namespace MelviRix.Entities.Applicant.ApplicantCreation
{
    /// <summary>
    /// Applicant sign-up values; each call sends the fields its endpoint needs.
    /// </summary>
    public class ApplicantCreationEntity
    {
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Every field is a reference type or nullable, so anything the user has not filled in
        /// stays null; CountryId, MaritalStatusId and CertificateDocumentId are numeric ids, not
        /// names.
        /// </summary>
        public DateTime? BirthDate { get; set; }
        public int? CountryId { get; set; }
        public string MobilePhone { get; set; }
        public int? MobilePhoneCountryId { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public int? MaritalStatusId { get; set; }
        public string Sex { get; set; }
        public int? CertificateDocumentId { get; set; }
    }
}
