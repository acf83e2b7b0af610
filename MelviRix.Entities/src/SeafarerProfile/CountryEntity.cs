/*
 * One country: its id, name, code and dial code; id and dial code may be null.
 */
namespace MelviRix.Entities.SeafarerProfile
{
    public class CountryEntity : BaseEntity
    {
        public int? CountryId { get; set; }
        public string CountryName { get; set; }
        public string CountryCode { get; set; }
        public int? DialCode { get; set; }
    }
}
