/*
 * Holds an applicant's name, applicant number, contact data and birth date as the lookup returns
 * them.
 */
using System;

namespace MelviRix.Entities.Applicant.ApplicantAuthorization
{
    /// <summary>
    /// Applicant account details as the applicant lookup returns them.
    /// </summary>
    public class ApplicantInfoEntity : BaseEntity
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// ApplicantNo, MobileNumberCountryId and Birthdate are nullable, so a lookup that omits
        /// them leaves null rather than 0 or a default date.
        /// </summary>
        public int? ApplicantNo { get; set; }
        public string Email { get; set; }
        public string MobilePhone { get; set; }
        public string CountryCode { get; set; }
        public int? MobileNumberCountryId { get; set; }
        public DateTime? Birthdate { get; set; }
    }
}
