/*
 * Names used for pop-ups: country and airport lists, the nationality country list, document
 * certificates, two IsFrom entries and an action display/response pair.
 */
namespace MelviRix.Common.Common.ParameterConstants.Popup
{
    public class PopUpConstants
    {
        public const string IsFromForceUpdateContactInfo = "IsFromForceUpdateContactInfo";
        public const string CountryList = "CountryList";
        /// <summary>
        /// The closest and alternate airport lists each have their own country list and airport
        /// list name, parallel to the selected airport names in AppConstants.
        /// </summary>
        public const string ClosestAirportCountryList = "ClosestAirportCountryList";
        public const string AlternateAirportCountryList = "AlternateAirportCountryList";
        public const string ClosestAirportList = "ClosestAirportList";
        public const string AlternateAirportList = "AlternateAirportList";
        public const string CountriesListToNationalityPopUp = "CountriesListToNationalityPopUp";
        public const string DocumentCertificates = "DocumentCertificates";
        public const string IsFromApplicantCreationHighestCertificate = "IsFromApplicantCreationHighestCertificate";
        /// <summary>
        /// ActionDisplay and ActionResponse are a pair of names, one for what is shown and one for
        /// what comes back.
        /// </summary>
        public const string ActionDisplay = "ActionDisplay";
        public const string ActionResponse = "ActionResponse";
    }
}
