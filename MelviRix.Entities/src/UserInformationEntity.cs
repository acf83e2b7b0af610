/*
 * User profile result: names, seafarer number, email, mobile number with a nullable country id,
 * country code, username and a nullable birthdate.
 */
using System;

namespace MelviRix.Entities
{
    public class UserInformationEntity : BaseEntity
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string SeafarerNo { get; set; }
        public string Email { get; set; }
        public string MobileNumber { get; set; }
        public string CountryCode { get; set; }
        public string Username { get; set; }
        public int? MobileNumberCountryId { get; set; }
        public DateTime? Birthdate { get; set; }
    }
}
