/*
 * Username, seafarernumber and mobile number strings with BaseEntity's status fields.
 */
namespace MelviRix.Entities
{
    public class SeafarerInfoEntity : BaseEntity
    {
        public string Username { get; set; }

        public string seafarernumber { get; set; }

        public string MobileNumber { get; set; }
    }
}
