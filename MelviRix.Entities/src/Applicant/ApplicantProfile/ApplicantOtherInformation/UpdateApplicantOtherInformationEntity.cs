/*
 * Carries a change to an applicant's other information: certificate, experience and two target
 * rank ids, availability and first COC dates, plus previous and current
 * ApplicantOtherInformationValue snapshots; it does not derive from BaseEntity.
 */
using MelviRix.Entities.Models.Logging.Applicant;
using System;

namespace MelviRix.Entities.Applicant.ApplicantProfile.ApplicantOtherInformation
{
    public class UpdateApplicantOtherInformationEntity
    {
        public int? CertificateDocumentId { get; set; }

        public int? ExperienceId { get; set; }

        public int? TargetRankId1 { get; set; }

        public int? TargetRankId2 { get; set; }

        public DateTime? AvailableFrom { get; set; }

        public DateTime? FirstCOCIssueDate { get; set; }

        public ApplicantOtherInformationValue PreviousOtherInfoValue { get; set; }

        public ApplicantOtherInformationValue CurrentOtherInfoValue { get; set; }
    }
}
