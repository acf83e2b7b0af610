/*
 * Describes documents exchanged as JSON through Newtonsoft. DocumentContract holds one document's
 * identity, type, issuing country, validity window, file bytes, and related rank, office and
 * institution fields. DocumentsContract groups these items in two lists beside a response object.
 * ApplicantDocumentAvailabilityContract reports a single yes/no flag. Most DocumentContract
 * members are nullable, so a missing JSON key leaves them null rather than zero.
 */
using MelviRix.APIService.Contracts.SeafarerProfile;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.Document
{    
    public class DocumentsContract : BaseContract
    {
        /// <summary>
        /// These members have no JsonProperty, so their keys follow the member names. Newtonsoft
        /// also matches incoming keys without regard to case, so "Result" fills result and
        /// "Results" fills results.
        /// </summary>
        public BaseContract response { get; set; }
        public List<DocumentContract> result { get; set; }
        public List<DocumentContract> results { get; set; }
    }

    public class DocumentContract : BaseContract
    {       
        [JsonProperty("ApplicantDocumentID")]
        public int? ApplicantDocumentId { get; set; }
        [JsonProperty("DocumentID")]
        public int? DocumentId { get; set; }
        /// <summary>
        /// Here the wire names differ from the member names. DocumentTitle reads "DocumentName",
        /// DocumentType reads "Description", and DocumentTypeName reads "DocumentType", so a JSON
        /// key named DocumentType lands in DocumentTypeName, not in DocumentType.
        /// </summary>
        [JsonProperty("DocumentName")]
        public string DocumentTitle { get; set; }
        [JsonProperty("DocumentTypeID")]
        public int? DocumentTypeId { get; set; }
        [JsonProperty("Description")]
        public string DocumentType { get; set; }
        [JsonProperty("TypeCode")]
        public string DocumentTypeCode { get; set; }
        [JsonProperty("DocumentType")]
        public string DocumentTypeName { get; set; }
        [JsonProperty("CountryName")]
        public string CountryName { get; set; }
        /// <summary>
        /// Bound to "DocumentCountryId", not "CountryId". Renaming the C# property leaves the JSON
        /// key unchanged.
        /// </summary>
        [JsonProperty("DocumentCountryId")]
        public int? CountryId { get; set; }
        [JsonProperty("Filename")]
        public string Filename { get; set; }
        /// <summary>
        /// Newtonsoft reads and writes byte arrays as base64 strings.
        /// </summary>
        [JsonProperty("FileData")]
        public byte[] FileData { get; set; }

        [JsonProperty("ValidityDateFrom")]
        public DateTime? ValidityDateFrom { get; set; }
        [JsonProperty("ValidityDateTo")]
        public DateTime? ValidityDateTo { get; set; }
        [JsonProperty("IdentificationNumber")]
        public string IdentificationNumber { get; set; }
        [JsonProperty("RankId")]
        public int? RankId { get; set; }
        [JsonProperty("RankName")]
        public string RankName { get; set; }

        [JsonProperty("OfficeID")]
        public int? OfficeID { get; set; }
        [JsonProperty("Location")]
        public string Location { get; set; }

        [JsonProperty("Status")]
        public string Status { get; set; }
        [JsonProperty("Result")]
        public string Result { get; set; }

        [JsonProperty("InstitutionID")]
        public int? InstitutionID { get; set; }
        [JsonProperty("InstitutionName")]
        public string InstitutionName { get; set; }

        public BaseContract response { get; set; }
    }
    public class ApplicantDocumentAvailabilityContract : BaseContract
    {
        public bool ApplicantDocumentAvailability { get; set; }
    }
}
