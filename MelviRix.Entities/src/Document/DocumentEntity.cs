/*
 * Carries one seafarer document as exchanged with the web service: identifiers, type and country
 * details, a file name with raw file bytes, a validity range, rank, office, institution, status
 * and result text. Every numeric ID and both dates are nullable, so an absent value stays null
 * rather than becoming zero or a default date.
 */
using Newtonsoft.Json;
using System;

namespace MelviRix.Entities.Document
{
    /// <summary>
    /// This is a retrieval object during retrieval of seafarer document
    /// </summary>
    public class DocumentEntity : BaseEntity
    {
        public int? ApplicantDocumentId { get; set; }
        public int? DocumentId { get; set; }
        public string DocumentTitle { get; set; }
        public int? DocumentTypeId { get; set; }
        public string DocumentType { get; set; }
        public string DocumentTypeCode { get; set; }
        public int? DocumentCountryId { get; set; }
        public string DocumentTypeName { get; set; }
        public string CountryName { get; set; }
        public int? CountryId { get; set; }        
        public string Filename { get; set; }
        public byte[] FileData { get; set; }
        public DateTime? ValidityDateFrom { get; set; }
        public DateTime? ValidityDateTo { get; set; }
        public string IdentificationNumber { get; set; }
        public int? RankId { get; set; }
        public string RankName { get; set; }
        public int? OfficeID { get; set; }
        public string Location { get; set; }
        public string Status { get; set; }
        public string Result { get; set; }
        public int? InstitutionID { get; set; }
        public string InstitutionName { get; set; }
        /// <summary>
        /// A nested object of the base entity type, kept separate from the members this class
        /// inherits from it.
        /// </summary>
        public BaseEntity response { get; set; }
    }
}
