/*
 * Holds a Guid string and a user name alongside BaseContract's members.
 */
namespace MelviRix.APIService.Contracts
{
    public class LoginResultContract : BaseContract
    {
        public string Guid { get; set; }
        public string UserName { get; set; }
    }
}
