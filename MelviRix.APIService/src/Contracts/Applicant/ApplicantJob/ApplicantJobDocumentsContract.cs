/*
 * Lists the documents an applicant holds for a job. The "results" key maps to ApplicantDocuments,
 * and "response" holds a nested BaseContract. Each entry carries both ApplicantDocumentID and
 * DocumentId, together with a name, and has no base class.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantJob
{
    public class ApplicantJobDocumentsContract : BaseContract
    {
        #region Properties

        [JsonProperty("results")]
        public List<ApplicantJobDocumentContract> ApplicantDocuments { get; set; }

        [JsonProperty("response")]
        public BaseContract response { get; set; }

        #endregion
    }

    public class ApplicantJobDocumentContract
    {
        #region Properties

        public int? ApplicantDocumentID { get; set; }

        public int? DocumentId { get; set; }

        public string DocumentName { get; set; }
        #endregion
    }
}
