/*
 * Completion flags for an applicant's profile. Each flag is a non-nullable bool, so a key missing
 * from the payload reads as false rather than null. Without JsonProperty, serialized keys use the
 * property names exactly as written, including the casing of isCompleteotherinfo.
 */
namespace MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantProfileStrength
{
    public class ApplicantProfileStrengthContract : BaseContract
    {
        #region Properties

        public bool isCompleteBasicInfo { get; set; }
        
        public bool isCompleteContactInfo { get; set; }
                
        public bool hasCV { get; set; }
                
        public bool isCompleteotherinfo { get; set; }
                
        public bool hasCertificates { get; set; }
                
        public bool hasCourses { get; set; }
                
        public bool hasEnoughExp { get; set; }

        #endregion

    }
}
