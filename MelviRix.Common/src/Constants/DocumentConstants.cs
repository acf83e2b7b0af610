/*
 * Named string keys for document types and titles, document containers, and selections of ranks,
 * offices and school institutions. Each key's value is spelled exactly like its constant name, so
 * a value read back matches the constant used to write it.
 */
namespace MelviRix.Common.Constants
{
    public class DocumentConstants
    {
        public const string DocumentType = "DocumentType";
        public const string DocumentTitle = "DocumentTitle";

        public const string IsFromDocuments = "IsFromDocuments";

        public const string SelectedDocumentType = "SelectedDocumentType";
        public const string SelectedDocumentTitle = "SelectedDocumentTitle";
        
        /// <summary>
        /// The Container keys and the Selected keys each come in pairs for the same subject.
        /// </summary>
        public const string ContainerDocumentTypes = "ContainerDocumentTypes";
        public const string ContainerDocumentTitle = "ContainerDocumentTitle";
        public const string ApplicantDocumentId = "ApplicantDocumentId";
        public const string ContainerDocuments = "ContainerDocuments";
        public const string ApplicantDocumentURL = "ApplicantDocumentURL";

        public const string ContainerRanks = "ContainerRanks";
        public const string SelectedRank = "SelectedRank";

        public const string ContainerOffices = "ContainerOffices";
        public const string SelectedOffice = "SelectedOffice";

        public const string ContainerSchoolInstitutions = "ContainerSchoolInstitutions";
        public const string SelectedSchoolInstitution = "SelectedSchoolInstitution";

        /// <summary>
        /// The only integer here and the only member that is not a key string; its value is 4.
        /// </summary>
        public const int CertificateDocumentList = 4;
    }
}
