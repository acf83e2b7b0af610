/*
 * Holds a user's name, seafarer number, email and mobile number with BaseContract's members.
 */
namespace MelviRix.APIService.Contracts
{
    public class UserInformationContract : BaseContract
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string SeafarerNo { get; set; }

        public string Email { get; set; }

        public string MobileNumber { get; set; }
    }
}
