/*
 * Names for the preferred and lowest position and the certificate choices: containers, selections
 * and IsFrom/IsPosition entries.
 */
namespace MelviRix.Common.Common.ParameterConstants.UserProfile.OtherInformation
{
    public class OtherInformationConstants
    {
        public const string PreferredPosition = "PreferredPosition";
        public const string LowestPosition = "LowestPosition";
        public const string Certificate = "Certificate";
        /// <summary>
        /// RanksContainer has the same text as ApplicantJobParameterConstants.RanksContainer.
        /// </summary>
        public const string RanksContainer = "RanksContainer";
        public const string IsPreferredPosition = "IsPreferredPosition";
        public const string IsLowestPosition = "IsLowestPosition";
        public const string IsFromOtherInformation = "IsFromOtherInformation";
        public const string SelectedPosition = "SelectedPosition";
        public const string CertificatesContainer = "CertificatesContainer";
        public const string SelectedCertificate = "SelectedCertificate";
    }
}
