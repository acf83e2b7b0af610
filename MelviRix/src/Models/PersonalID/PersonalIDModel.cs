/*
 * Describes one personal identification document by country, number, type and nullable identifier.
 */
namespace MelviRix.Models.PersonalID
{
    public class PersonalIDModel
    {
        public string CountryName { get; set; }
        public string IDNumber { get; set; }
        public string IDType { get; set; }
        public int? SeafarerIDNumberID { get; set; }
    }
}
