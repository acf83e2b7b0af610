/*
 * Names for the applicant's home country, closest and alternate airports, the country and airport
 * containers with their selections, and two IsFrom entries.
 */
namespace MelviRix.Common.Common.ParameterConstants.UserProfile.AddressInformation
{
    public class ApplicantAddressInformationConstants
    {
        public const string HomeCountry = "HomeCountry";
        public const string ClosestAirport = "ClosestAirport";
        public const string AlternateAirport = "AlternateAirport";
        public const string ContainerCountries = "ContainerCountries";
        /// <summary>
        /// SelectedCountry has the same text as AppConstants.SelectedCountry.
        /// </summary>
        public const string SelectedCountry = "SelectedCountry";
        public const string ContainerAirports = "ContainerAirports";
        public const string SelectedAirport = "SelectedAirport";
        public const string IsFromClosestAirport = "IsFromClosestAirport";
        public const string IsFromAlternateAirport = "IsFromAlternateAirport";
    }
}
