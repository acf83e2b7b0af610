/*
 * Holds an airport choice with optional airport and country IDs.
 */
namespace MelviRix.APIService.Contracts.SeafarerProfile
{
    public class ApplicantAirportContract
    {
        public int? AirportId { get; set; }

        public int? CountryId { get; set; }

        public string AirportName { get; set; }
    }
}
