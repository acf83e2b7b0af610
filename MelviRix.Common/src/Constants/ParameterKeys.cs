/*
 * Holds the string keys that pages use to pass values to each other during navigation, so the page
 * that sends a value and the page that reads it look it up under the same key.
 */
namespace MelviRix.Common.Constants
{
    /// <summary>
    /// Navigation parameter keys; each is its own name, as the pages that read them spell it.
    /// </summary>
    public static class ParameterKeys
    {
        /// <summary>
        /// These are const fields, so their values are copied into every assembly that uses them at
        /// build time, and a changed value reaches another project only once that project is
        /// rebuilt.
        /// </summary>
        public const string ApplicantSeaServiceRankSelected = "ApplicantSeaServiceRankSelected";
        public const string ApplicantSeaServiceRanks = "ApplicantSeaServiceRanks";
        public const string ContainerRanks = "ContainerRanks";
        public const string ContainerSchoolInstitutions = "ContainerSchoolInstitutions";
        public const string CountryCode = "CountryCode";
        public const string DisplayID = "DisplayID";
        public const string DisplayedName = "DisplayedName";
        public const string IsFrom = "IsFrom";
        public const string IsFromDocuments = "IsFromDocuments";
        public const string IsFromJob = "IsFromJob";
        public const string IsFromOtherInformation = "IsFromOtherInformation";
        public const string IsLowestPosition = "IsLowestPosition";
        public const string IsPreferredPosition = "IsPreferredPosition";
        public const string NonSOLTAZOSeaServiceID = "NonSOLTAZOSeaServiceID";
        public const string ProfilePicture = "ProfilePicture";
        public const string RanksContainer = "RanksContainer";
        public const string SeafarerID = "SeafarerID";
        public const string SelectedPosition = "SelectedPosition";
        public const string SelectedRank = "SelectedRank";
        public const string SelectedSchoolInstitution = "SelectedSchoolInstitution";
        /// <summary>
        /// To add a key, add a constant whose value both the sending page and the reading page use;
        /// a literal spelled differently on either side will not match.
        /// </summary>
        public const string UserName = "UserName";
    }
}
