/*
 * Lists the documents required for a job under the "results" key, with "response" as a nested
 * BaseContract. Entries carry only a document id and name, unlike ApplicantJobDocumentContract,
 * which adds ApplicantDocumentID.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantJob
{
    public class ApplicantRequiredJobDocumentsContract : BaseContract
    {
        #region Properties

        [JsonProperty("response")]
        public BaseContract response { get; set; }

        [JsonProperty("results")]
        public List<ApplicantRequiredJobDocumentContract> DocumentList { get; set; }

        #endregion
    }

    public class ApplicantRequiredJobDocumentContract
    {
        #region Properties

        public int? DocumentId { get; set; }

        public string DocumentName { get; set; }
        #endregion
    }
}
