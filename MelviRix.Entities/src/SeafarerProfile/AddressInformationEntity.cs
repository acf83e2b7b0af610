/*
 * Address data for editing. The read type holds the raw ids together with the country and airport
 * option lists, and OrganizeData turns those ids into the matching objects. Call OrganizeData
 * after the lists and ids are filled; each call overwrites all five object properties. The edit
 * type carries only the ids back. Two more types carry just a status or a boolean Result.
 */
using System.Collections.Generic;
using System.Linq;
 

namespace MelviRix.Entities.SeafarerProfile
{
    public class AddressInformationEntity : BaseEntity
    {
        public string Username { get; set; }
        public int SeafarerContactId { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
        public string Municipality { get; set; }
        public CountryEntity HomeCountry { get; set; }
        public AirportEntity ClosestAirport { get; set; }
        public CountryEntity ClosestAirportCountry { get; set; }
        public AirportEntity AlternateAirport { get; set; }
        public CountryEntity AlternateAirportCountry { get; set; }

        public List<CountryEntity> Countries { get; set; }

        public List<AirportEntity> ClosestAirports { get; set; }

        public List<AirportEntity> AlternateAirports { get; set; }

        public int? CountryId { get; set; }
        public int? ClosestairportId { get; set; }
        public int? ClosestairportCountryId { get; set; }
        public int? AlternateairportId { get; set; }
        public int? AlternateairportCountryId { get; set; }




        /// <summary>
        /// Starts the three option lists empty so OrganizeData can run on a new instance.
        /// OrganizeData needs all three lists to be non-null.
        /// </summary>
        public AddressInformationEntity() {
            Countries = new List<CountryEntity>();
            ClosestAirports = new List<AirportEntity>();
            AlternateAirports = new List<AirportEntity>();
        }

        public void OrganizeData() {
            // FirstOrDefault takes the first country whose CountryId equals the stored id, or null
            // if none matches. For example, CountryId 5 with countries 3 and 5 gives the entry
            // with id 5.
            this.HomeCountry = this.Countries
                .Where(x => x.CountryId ==
                this.CountryId)
                .FirstOrDefault();
            // Both airport countries are looked up in the same Countries list as the home country.
            this.ClosestAirportCountry = this.Countries
                .Where(x => x.CountryId ==
                this.ClosestairportCountryId)
                .FirstOrDefault();
            this.AlternateAirportCountry = this.Countries
                .Where(x => x.CountryId ==
                this.AlternateairportCountryId).FirstOrDefault();

            // Each airport is searched only in its own list: the closest in ClosestAirports, the
            // alternate in AlternateAirports. An id found only in the other list therefore yields
            // null.
            this.ClosestAirport = this.ClosestAirports
                .Where(x => x.AirportId ==
                this.ClosestairportId).FirstOrDefault();
            this.AlternateAirport = this.AlternateAirports
                .Where(x => x.AirportId == this.AlternateairportId)
                .FirstOrDefault();
        }
    }

    public class EditAddressInformationEntity : BaseEntity
    {
        public string Username { get; set; }
        public int SeafarerContactId { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
        public string Municipality { get; set; }
        public int? CountryId { get; set; }
        public int? ClosestairportId { get; set; }
        public int? ClosestairportCountryId { get; set; }
        public int? AlternateairportId { get; set; }
        public int? AlternateairportCountryId { get; set; }
    }

    public class EditAddressInformationEntityResult : BaseEntity
    {

    }

    public class ForceUpdateContactAddressEntity : BaseEntity
    {
        public bool Result { get; set; }
    }
}
