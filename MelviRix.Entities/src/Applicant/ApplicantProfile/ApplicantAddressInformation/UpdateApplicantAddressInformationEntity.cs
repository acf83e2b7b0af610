/*
 * Carries a requested address change: street, city, zip code and the country, airport and
 * alternate airport ids, plus previous and current ApplicantAddressInformationValue snapshots of
 * the address.
 */
using MelviRix.Entities.Models.Logging.Applicant;

namespace MelviRix.Entities.Applicant.ApplicantProfile.ApplicantAddressInformation
{
    public class UpdateApplicantAddressInformationEntity : BaseEntity
    {
        public string StreetAddress { get; set; }

        public string City { get; set; }

        public string ZipCode { get; set; }

        public int? CountryId { get; set; }

        public int? AirportId { get; set; }

        public int? AlternateAirportId { get; set; }

        public ApplicantAddressInformationValue PreviousAddressInfoValue { get; set; }

        public ApplicantAddressInformationValue CurrentAddressInfoValue { get; set; }
    }
}
