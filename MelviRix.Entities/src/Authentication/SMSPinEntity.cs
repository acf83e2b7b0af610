/*
 * Position, seafarer number and applicant id identifying whom an SMS PIN concerns.
 */
namespace MelviRix.Entities.Authentication
{
    public class SMSPinEntity
    {
        public string Position { get; set; }
        public string SeafarerNumber { get; set; }
        public string ApplicantId { get; set; }
    }
}
