/*
 * Holds a user ID, user name, password and active flag; it does not derive from BaseContract.
 */
namespace MelviRix.APIService.Contracts
{
    public class UserCredentialsContract
    {
        public string UserID { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool IsActive { get; set; }
    }
}
