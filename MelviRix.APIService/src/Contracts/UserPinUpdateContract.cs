/*
 * Carries a username, device info, device ID and PIN; the last three use lowercase JSON keys by
 * default.
 */
namespace MelviRix.APIService.Contracts
{
    public class UserPinUpdateContract : BaseContract
    {
        public string Username { get; set; }

        public string deviceinfo { get; set; }

        public string deviceid { get; set; }

        public string pin { get; set; }
    }
}
