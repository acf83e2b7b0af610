/*
 * Carries a user name, PIN and device text with BaseContract's members.
 */
namespace MelviRix.APIService.Contracts
{
    public class UserInformationRegistrationContract : BaseContract
    {
        public string UserName { get; set; }

        public string UserPin { get; set; }

        public string UserDevice { get; set; }
    }
}
