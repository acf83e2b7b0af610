/*
 * Holds one document or course record: identity, country, validity window, type code, numeric
 * status, and course dates and results.
 */
using Newtonsoft.Json;
using System;

namespace MelviRix.APIService.Contracts
{
    public class SeafarerDocumentStatusContract
    {
        public int? SeafarerDocumentId { get; set; }

        public string DocumentName { get; set; }

        public string DocumentIdNumber { get; set; }

        public string DocumentCountry { get; set; }

        public DateTime? ValidityDateFrom { get; set; }

        public DateTime? ValidityDateTo { get; set; }

        public string TypeCode { get; set; }

        /// <summary>
        /// A plain int; this type defines no names for its values.
        /// </summary>
        public int DocumentStatus { get; set; }

        /// <summary>
        /// Score, completion and result are kept as text, not as parsed numbers.
        /// </summary>
        public string Total_Score { get; set; }
        public string Total_Completed { get; set; }
        public string TestResult { get; set; }

        public DateTime? CourseStartDate { get; set; }

        public DateTime? CourseEndDate { get; set; }
    }
}
