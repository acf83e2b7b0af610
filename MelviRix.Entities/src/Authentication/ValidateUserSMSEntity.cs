/*
 * Position, seafarer number and applicant id plus the OTP string to check.
 */
namespace MelviRix.Entities.Authentication
{
    public class ValidateUserSMSEntity
    {
        public string Position { get; set; }

        public string SeafarerNumber { get; set; }

        public string ApplicantId { get; set; }

        public string OTP { get; set; }
    }
}
