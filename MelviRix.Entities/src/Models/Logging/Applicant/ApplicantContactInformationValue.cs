/*
 * Holds an applicant's contact details as plain strings: email, telephone, cellphone and Skype ID.
 */
namespace MelviRix.Entities.Models.Logging.Applicant
{
    public class ApplicantContactInformationValue
    {
        public string EmailAddress { get; set; }
        public string Telephone { get; set; }
        public string Cellphone { get; set; }
        public string SkypeID { get; set; }
    }
}
