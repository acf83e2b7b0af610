/*
 * Describes one personal ID by title, country name and number, plus the inherited Username.
 */
namespace MelviRix.Entities.Models.PersonalID
{
    public class PersonalIDModel : BaseModel
    {
        public int ID { get; set; }
        public string IDTitle { get; set; }
        public string Country { get; set; }
        public string IDNumber { get; set; }
    }
}
