/*
 * User name and OTP string, with BaseEntity's message and status code.
 */
namespace MelviRix.Entities
{
    public class OTPEntity : BaseEntity
    {
        public string UserName { get; set; }
        public string OTP { get; set; }
    }
}
