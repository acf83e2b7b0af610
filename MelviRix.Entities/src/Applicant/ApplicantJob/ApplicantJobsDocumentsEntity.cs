/*
 * Holds an applicant's documents for a job, each pairing an applicant document id with a document
 * id and name, plus a BaseEntity result.
 */
using System.Collections.Generic;

namespace MelviRix.Entities.Applicant.ApplicantJob
{
    public class ApplicantJobDocumentsEntity : BaseEntity
    {
        public List<ApplicantJobDocumentEntity> ApplicantDocuments { get; set; }
        public BaseEntity response { get; set; }
    }

    public class ApplicantJobDocumentEntity
    {
        public int? ApplicantDocumentID { get; set; } 
        public int? DocumentId { get; set; }
        public string DocumentName { get; set; }
    }
}
