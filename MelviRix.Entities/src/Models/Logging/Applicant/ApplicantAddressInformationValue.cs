namespace MelviRix.Entities.Models.Logging.Applicant
{
    /// <summary>
    /// Address values recorded for the change log.
    /// </summary>
    public class ApplicantAddressInformationValue
    {
        public string StreetAddress { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string CountryName { get; set; }
        public string AirportName { get; set; }
        public string AlternateAirportName { get; set; }
    }
}
