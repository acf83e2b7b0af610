/*
 * PIN update data: username, device info, device id and pin, with BaseEntity's status fields.
 */
namespace MelviRix.Entities
{
    public class UserPinUpdateEntity : BaseEntity
    {
        public string Username { get; set; }
        public string deviceinfo { get; set; }
        public string deviceid { get; set; }
        public string pin { get; set; }
    }
}
