/*
 * One personal ID record, with its number and nullable type, seafarer and country IDs.
 */
namespace MelviRix.Entities.SeafarerProfile.PersonalID
{
    public class PersonalIDEntity : BaseEntity
    {
        public int ID { get; set; }
        public int? TypeID { get; set; }
        public int? SeafarerId { get; set; }
        public string IDNumber { get; set; }
        public int? CountryId { get; set; }
    }
}
