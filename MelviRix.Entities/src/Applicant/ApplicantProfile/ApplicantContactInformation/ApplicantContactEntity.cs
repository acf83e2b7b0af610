/*
 * Holds an applicant's contact details: email, mobile and other phone numbers with their nullable
 * country ids, and a Skype id.
 */
namespace MelviRix.Entities.Applicant.ApplicantProfile.ApplicantContactInformation
{
    public class ApplicantContactEntity : BaseEntity
    {
        public string Email { get; set; }
        public string MobilePhone { get; set; }
        public string Phone { get; set; }
        public int? MobilePhoneCountryId { get; set; }
        public int? PhoneCountryId { get; set; }
        public string SkypeId { get; set; }
    }
}
