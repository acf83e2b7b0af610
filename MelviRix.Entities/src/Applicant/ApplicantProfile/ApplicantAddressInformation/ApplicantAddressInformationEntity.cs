/*
 * Holds an applicant's address, home country and two airport choices, together with the lookup
 * lists of countries and airports those choices come from. The caller fills the lists and the raw
 * ids (CountryId, AirportId, AlternateAirportId) and then calls OrganizeData, which resolves the
 * ids into the HomeCountry, ClosestAirport and AlternateAirport objects. The constructor creates
 * empty lookup lists, so the lookups start from non-null collections unless a caller replaces them
 * with null.
 */
using MelviRix.Entities.SeafarerProfile;
using System.Collections.Generic;
using System.Linq;

namespace MelviRix.Entities.Applicant.ApplicantProfile.ApplicantAddressInformation
{
    public class ApplicantAddressInformationEntity : BaseEntity
    {
        public string Street { get; set; }

        public string City { get; set; }

        public string ZipCode { get; set; }

        public CountryEntity HomeCountry { get; set; }

        public ApplicantAirportEntity ClosestAirport { get; set; }

        public ApplicantAirportEntity AlternateAirport { get; set; }

        public List<ApplicantAirportEntity> Airports { get; set; }

        public List<CountryEntity> Countries { get; set; }

        public List<ApplicantAirportEntity> ClosestAirports { get; set; }

        public List<ApplicantAirportEntity> AlternateAirports { get; set; }

        public int? CountryId { get; set; }

        public int? AirportId { get; set; }

        public int? AlternateAirportId { get; set; }

        public ApplicantAddressInformationEntity()
        {
            Countries = new List<CountryEntity>();
            ClosestAirports = new List<ApplicantAirportEntity>();
            AlternateAirports = new List<ApplicantAirportEntity>();
        }

        /// <summary>
        /// When CountryId is set, an airport is picked only if it matches both the airport id and
        /// that country; otherwise the first country is used and airports match by id alone. An
        /// airport with no match becomes an empty ApplicantAirportEntity rather than null. Example:
        /// CountryId 5 and AirportId 12, with airport 12 listed under country 7, gives an empty
        /// ClosestAirport.
        /// </summary>
        public void OrganizeData()
        {
            if (CountryId != null)
            {
                // HomeCountry is null when no entry in Countries has this CountryId.
                HomeCountry = Countries.Where(x => x.CountryId == CountryId).FirstOrDefault();
                // Airports refers to the same list object as ClosestAirports at this point.
                Airports = ClosestAirports;
                if (AlternateAirports == null)
                    AlternateAirports = new List<ApplicantAirportEntity>();
                if (ClosestAirports == null)
                    ClosestAirports = new List<ApplicantAirportEntity>();

                // The Any check requires both the airport and the country to match, while the
                // lookup that follows matches on AirportId alone.
                if (ClosestAirports.Any(x => x.AirportId == AirportId && x.CountryId == CountryId))
                    ClosestAirport = ClosestAirports.Where(x => x.AirportId == AirportId).FirstOrDefault();
                else
                    ClosestAirport = new ApplicantAirportEntity();
                if (AlternateAirports.Any(x => x.AirportId == AlternateAirportId && x.CountryId == CountryId))
                    AlternateAirport = AlternateAirports.Where(x => x.AirportId == AlternateAirportId).FirstOrDefault();
                else
                    AlternateAirport = new ApplicantAirportEntity();
            }
            else
            {
                // Without a CountryId, the first country in the list is used, or null if the list
                // is empty.
                HomeCountry = Countries.FirstOrDefault();
                Airports = ClosestAirports;

                if (ClosestAirports.Any(x => x.AirportId == AirportId))
                    ClosestAirport = ClosestAirports.Where(x => x.AirportId == AirportId).FirstOrDefault();
                else
                    ClosestAirport = new ApplicantAirportEntity();

                if (AlternateAirports.Any(x => x.AirportId == AlternateAirportId))
                    AlternateAirport = AlternateAirports.Where(x => x.AirportId == AlternateAirportId).FirstOrDefault();
                else
                    AlternateAirport = new ApplicantAirportEntity();
            }
        }
    }
}
