/*
 * Carries a user name and an OTP value with BaseContract's members.
 */
namespace MelviRix.APIService.Contracts
{
    public class OTPContract : BaseContract
    {
        public string UserName { get; set; }
        public string OTP { get; set; }
    }
}
