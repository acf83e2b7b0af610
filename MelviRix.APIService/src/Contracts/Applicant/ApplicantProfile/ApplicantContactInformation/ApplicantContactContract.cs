/*
 * Applicant contact details in two matching shapes. ApplicantContactContract and
 * UpdateApplicantContactContract declare the same six properties and share no base beyond
 * BaseContract. A field added to one is therefore not picked up by the other, so reads and updates
 * can drift apart. The phone country ids are nullable, and the result type adds nothing.
 */
namespace MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantContactInformation
{
    public class ApplicantContactContract : BaseContract
    {
        #region Properties 

        public string Email { get; set; }

        public string MobilePhone { get; set; }

        public string Phone { get; set; }

        public int? MobilePhoneCountryId { get; set; }

        public int? PhoneCountryId { get; set; }
    
        public string SkypeId { get; set; }
        #endregion
    }

    public class UpdateApplicantContactContract : BaseContract
    {
        #region Properties 

        public string Email { get; set; }

        public string MobilePhone { get; set; }

        public string Phone { get; set; }

        public int? MobilePhoneCountryId { get; set; }

        public int? PhoneCountryId { get; set; }
    
        public string SkypeId { get; set; }
        #endregion
    }

    public class UpdateApplicantContactResultContract : BaseContract
    {
        
    }
}
