/*
 * Flags for each profile part: whether basic, contact and other information are complete, and
 * whether a CV, certificates, courses and enough experience exist.
 */
namespace MelviRix.Entities.Applicant.ApplicantProfile.ApplicantProfileStrength
{
    public class ApplicantProfileStrengthEntity : BaseEntity
    {
        public bool isCompleteBasicInfo { get; set; }
        public bool isCompleteContactInfo { get; set; }
        public bool hasCV{ get; set; }
        public bool isCompleteotherinfo { get; set; }
        public bool hasCertificates { get; set; }
        public bool hasCourses { get; set; }
        public bool hasEnoughExp { get; set; }
    }
}
