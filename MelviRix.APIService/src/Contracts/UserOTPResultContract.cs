/*
 * Holds a Guid string and username, like LoginResultContract.
 */
namespace MelviRix.APIService.Contracts
{
    public class UserOTPResultContract : BaseContract
    {
        public string Guid { get; set; }

        public string Username { get; set; }
    }
}
