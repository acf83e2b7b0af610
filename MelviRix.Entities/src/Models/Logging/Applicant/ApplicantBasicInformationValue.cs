/*
 * Holds an applicant's basic information as readable text for a change log entry.
 */
using System;

namespace MelviRix.Entities.Models.Logging.Applicant
{
    /// <summary>
    /// Basic information values recorded for the change log.
    /// </summary>
    public class ApplicantBasicInformationValue
    {
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Country and marital status are kept as names, not as the ids the sign-up entity uses, so
        /// a log entry can be read without a lookup.
        /// </summary>
        public string CountryName { get; set; }
        public string MaritalStatus { get; set; }
        public DateTime? BirthDate { get; set; }
        public string BirthPlace { get; set; }
        public string Sex { get; set; }
        public string SocialSecurity { get; set; }
    }
}
