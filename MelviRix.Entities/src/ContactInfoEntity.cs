/*
 * Contact details in a read form (ContactInfoEntity) and an update form (UpdateContactInfoEntity).
 * Both hold two emails, two phones, two mobile numbers and a Skype id, and each phone has a
 * nullable country id. The country id names differ between the two types.
 * UserMobileCountryIdPhone1 pairs with Phone1CountryId, UserMobileCountryIdMobilePhone1 with
 * MobilePhone1CountryId, and so on. Copying from one type to the other must therefore pair them by
 * the number in the name.
 */
namespace MelviRix.Entities
{
    public class ContactInfoEntity : BaseEntity
    {
        public int SeafarerContactId { get; set; }
        public string Email1 { get; set; }
        public string Email2 { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string MobilePhone1 { get; set; }
        public string MobilePhone2 { get; set; }
        public string SkypeId { get; set; }
        public int? UserMobileCountryIdPhone1 { get; set; }
        public int? UserMobileCountryIdPhone2 { get; set; }
        public int? UserMobileCountryIdMobilePhone1 { get; set; }
        public int? UserMobileCountryIdMobilePhone2 { get; set; }
    }

    public class UpdateContactInfoEntity : BaseEntity
    {
        /// <summary>
        /// The update form also names the user, which the read form does not carry.
        /// </summary>
        public string Username { get; set; }
        public string Email1 { get; set; }
        public string Email2 { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string MobilePhone1 { get; set; }
        public string MobilePhone2 { get; set; }
        public string SkypeId { get; set; }
        public int SeafarerContactId { get; set; }
        public int? Phone1CountryId { get; set; }
        public int? Phone2CountryId { get; set; }
        public int? MobilePhone1CountryId { get; set; }
        public int? MobilePhone2CountryId { get; set; }
    }
}
