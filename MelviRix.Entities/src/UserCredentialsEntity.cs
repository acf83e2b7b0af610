/*
 * User id, name, password and an active flag. This type does not derive from BaseEntity.
 */
namespace MelviRix.Entities
{
    public class UserCredentialsEntity
    {
        public string UserID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool IsActive { get; set; }
    }
}
