/*
 * Activation request with username, mobile number and its nullable country id, email and position,
 * plus a result holding only BaseEntity's status fields.
 */
namespace MelviRix.Entities
{
    public class UserActivationEntity
    {
        public string username { get; set; }
        public int? mobilenumbercountryid { get; set; }
        public string mobilenumber { get; set; }
        public string email { get; set; }
        public string Position { get; set; }
    }

    public class UserActivationResultEntity : BaseEntity
    {
 
    }
}
