/*
 * Defines the model for adding an applicant document, plus a snapshot type for its shown values.
 * DocumentsAddModel carries the document's identifiers, the uploaded file as a name plus raw
 * bytes, and the validity period both as strings and as nullable DateTime values. It also has the
 * issuing country, rank, office, institution and status details. PreviousValue and CurrentValue
 * each hold an ApplicantDocumentValue, which repeats the displayable fields by name rather than by
 * ID.
 */
using System;

namespace MelviRix.Entities.Models.Documents
{
    public class DocumentsAddModel
    {
        public bool HasValidityDateTo { get; set; }
        public int? ApplicantDocumentId { get; set; }
        public string ApplicantId { get; set; }
        public int? DocumentTypeID { get; set; }
        public string DocumentType { get; set; }
        public string DocumentTypeCode { get; set; }
        public int? DocumentID { get; set; }
        public string DocumentName { get; set; }
        public int? DocumentCountryId { get; set; }
        public string CountryName { get; set; }
        public string Filename { get; set; }
        /// <summary>
        /// Holds the whole file content in memory as a byte array, with Filename kept beside it.
        /// </summary>
        public byte[] FileData { get; set; }
        public string ApplicantDocumentValidityFrom { get; set; }
        public string ApplicantDocumentValidityTo { get; set; }
        public DateTime? ValidityDateFrom { get; set; }
        public DateTime? ValidityDateTo { get; set; }
        public string IssuedDate { get; set; }
        public string ExpiryDate { get; set; }
        public string IdentificationNumber { get; set; }
        public int? RankId { get; set; }
        public string RankName { get; set; }
        public int? OfficeID { get; set; }
        public string Location { get; set; }
        public string Status { get; set; }
        public string Result { get; set; }

        public int? InstitutionID { get; set; }
        public string InstitutionName { get; set; }
        public ApplicantDocumentValue PreviousValue { get; set; }
        public ApplicantDocumentValue CurrentValue { get; set; }
    }

    /// <summary>
    /// Keeps names, dates and status text only, with no IDs and no file bytes.
    /// </summary>
    public class ApplicantDocumentValue
    {
        public string Filename { get; set; }
        public string DocumentType { get; set; }
        public string DocumentName { get; set; }
        public DateTime? ValidityDateFrom { get; set; }
        public DateTime? ValidityDateTo { get; set; }
        public string CountryName { get; set; }
        public string Location { get; set; }
        public string InstitutionName { get; set; }
        public string RankName { get; set; }
        public string Result { get; set; }
        public string Status { get; set; }
        public string IdentificationNumber { get; set; }
    }
}
