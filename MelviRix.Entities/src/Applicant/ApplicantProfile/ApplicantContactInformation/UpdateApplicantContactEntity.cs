/*
 * Carries a contact-details change with the same fields as the contact entity, plus current and
 * previous ApplicantContactInformationValue snapshots of the contact information.
 */
using MelviRix.Entities.Models.Logging.Applicant;

namespace MelviRix.Entities.Applicant.ApplicantProfile.ApplicantContactInformation
{
    public class UpdateApplicantContactEntity : BaseEntity
    {
        public string Email { get; set; }
        public string MobilePhone { get; set; }
        public string Phone { get; set; }
        public int? MobilePhoneCountryId { get; set; }
        public int? PhoneCountryId { get; set; }
        public string SkypeId { get; set; }
        public ApplicantContactInformationValue CurrentContactInfoValue { get; set; }
        public ApplicantContactInformationValue PreviousContactInfoValue { get; set; }
    }
}
