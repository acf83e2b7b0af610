/*
 * Carries an edit to a seafarer's general information, with a social security value and
 * CurrentValue and PreviousValue snapshots of the basic information. BirthDate is non-nullable
 * here, unlike in GeneralInfoEntity, so an unset date is DateTime.MinValue rather than null.
 */
using System;
using MelviRix.Entities.Models.Logging.Applicant;

namespace MelviRix.Entities.SeafarerProfile
{
    public class UpdateGeneralInfoEntity : BaseEntity
    {
        public string Username { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Nationality { get; set; }
        public string MaritalStatus { get; set; }
        public DateTime BirthDate { get; set; }
        public string BirthPlace { get; set; }
        public string Sex { get; set; }
        public int? CountryId { get; set; }
        public int? MaritalStatusId { get; set; }
        public string SocialSecurity { get; set; }
        public ApplicantBasicInformationValue CurrentValue { get; set; }
        public ApplicantBasicInformationValue PreviousValue { get; set; }
    }
}
