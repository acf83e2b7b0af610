 

/*
 * User name, PIN and device strings with BaseEntity's message and status code.
 */
namespace MelviRix.Entities
{
    public class UserInformationRegistrationEntity : BaseEntity
    {
        public string UserName { get; set; }
        public string UserPin { get; set; }
        public string UserDevice { get; set; }
    }
}
