/*
 * Groups the nullable rank, experience and country identifiers of an applicant's current
 * requirements with the list of documents required.
 */
using System.Collections.Generic;

namespace MelviRix.Models.Applicant.ApplicantJob
{
    public class ApplicantCurrentRequirementsModel
    {
        public int? RankId { get; set; }
        public int? YearsOfExperienceId { get; set; }
        public int? CountryId { get; set; }
        public List<ApplicantJobRequiredDocumentsModel> ApplicantJobRequiredDocuments { get; set; }
    }
}
