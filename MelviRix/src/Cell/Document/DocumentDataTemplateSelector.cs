/*
 * Chooses the cell template for a seafarer document row by matching the entity's DocumentType code
 * against eight listed codes. Every other code, a null code and an item of another type get
 * CertificateDocumentTemplate. The templates are plain settable properties, so whoever creates the
 * selector assigns them, and one left unset comes back as null.
 */
using MelviRix.Entities.Document;
using Xamarin.Forms;

namespace MelviRix.Cell.Document
{
    /// <summary>
    /// Picks a document's cell by its type code (CER, EMP, INT, MED, PAS, SMB, SPE, TST, VIS).
    /// Course and training records (CRS, OCS, CBT) and unknown codes use the certificate cell.
    /// </summary>
    public class DocumentDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Fallback template, returned for every code without its own case.
        /// </summary>
        public DataTemplate CertificateDocumentTemplate { get; set; }
        public DataTemplate EmploymentDocumentTemplate { get; set; }
        public DataTemplate InternalDocumentTemplate { get; set; }
        public DataTemplate MedicalDocumentTemplate { get; set; }
        public DataTemplate PassportDocumentTemplate { get; set; }
        public DataTemplate SeamanBookDocumentTemplate { get; set; }
        public DataTemplate SpecialCompetencyDocumentTemplate { get; set; }
        public DataTemplate TestDocumentTemplate { get; set; }
        public DataTemplate VisaDocumentTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The ?. turns an item of another type into a null switch value, which no case
            // matches, so it falls to default.
            switch ((item as SeafarerDocumentStatusEntity)?.DocumentType)
            {
                case "EMP":
                    return EmploymentDocumentTemplate;
                case "INT":
                    return InternalDocumentTemplate;
                case "MED":
                    return MedicalDocumentTemplate;
                case "PAS":
                    return PassportDocumentTemplate;
                case "SMB":
                    return SeamanBookDocumentTemplate;
                case "SPE":
                    return SpecialCompetencyDocumentTemplate;
                case "TST":
                    return TestDocumentTemplate;
                case "VIS":
                    return VisaDocumentTemplate;
                default:
                    // "CER", "CRS" or an unknown "XYZ" all land here.
                    return CertificateDocumentTemplate;
            }
        }
    }
}
