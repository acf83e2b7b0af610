/*
 * Carries the list of documents required for a job, each an optional numeric id with a name, plus
 * a separate BaseEntity result.
 */
using System.Collections.Generic;

namespace MelviRix.Entities.Applicant.ApplicantJob
{
    public class ApplicantRequiredJobDocumentsEntity : BaseEntity
    {
        public List<ApplicantRequiredJobDocumentEntity> DocumentList { get; set; }
        public BaseEntity response { get; set; }
    }

    public class ApplicantRequiredJobDocumentEntity
    {
        public int? DocumentId { get; set; }
        public string DocumentName { get; set; }
    }
}
