/*
 * Holds an applicant's certificate, experience and two target ranks, plus availability and first
 * COC issue dates, together with the lookup lists that those ids select from. After filling the
 * lists and ids, a caller runs OrganizeData to build the two rank option lists and to turn each id
 * into its Selected object. The constructor starts every list empty and both selected ranks as
 * blank RankEntity objects, so an unmatched rank stays blank rather than null.
 */
using MelviRix.Entities.CommonEntities.Certificates;
using MelviRix.Entities.CommonEntities.Experience;
using MelviRix.Entities.CommonEntities.Ranks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelviRix.Entities.Applicant.ApplicantProfile.ApplicantOtherInformation
{
    public class ApplicantOtherInformationEntity : BaseEntity
    {
        public int? CertificateDocumentId { get; set; }

        public int? ExperienceId { get; set; }

        public int? TargetRankId1 { get; set; }

        public int? TargetRankId2 { get; set; }

        public DateTime? AvailableFrom { get; set; }

        public DateTime? FirstCOCIssueDate { get; set; }

        public List<CertificateEntity> Certificates { get; set; }

        public List<RankEntity> Ranks { get; set; }

        public List<ExperienceEntity> Experiences { get; set; }

        public CertificateEntity SelectedCertificate { get; set; }

        public RankEntity SelectedRank1 { get; set; }

        public RankEntity SelectedRank2 { get; set; }

        public ExperienceEntity SelectedExperience { get; set; }

        public List<RankEntity> TargetRanks1 { get; set; }

        public List<RankEntity> TargetRanks2 { get; set; }

        public ApplicantOtherInformationEntity()
        {
            Certificates = new List<CertificateEntity>();
            Ranks = new List<RankEntity>();
            Experiences = new List<ExperienceEntity>();
            TargetRanks1 = new List<RankEntity>();
            TargetRanks2 = new List<RankEntity>();
            SelectedRank1 = new RankEntity();
            SelectedRank2 = new RankEntity();
        }

        public void OrganizeData()
        {
            // TargetRanks1 is the same list as Ranks, while TargetRanks2 is a new copy, so the
            // "None" entry inserted next appears only in the second list.
            TargetRanks1 = Ranks;
            TargetRanks2 = new List<RankEntity>(Ranks);
            TargetRanks2.Insert(0, new RankEntity()
            {
                RankId = null,
                RankName = "None",
            });

            // SelectedCertificate and SelectedExperience stay unchanged, possibly null, when their
            // id is null or is not found in its list.
            if (CertificateDocumentId != null)
                if (Certificates.Any(x => x.CertificateId == CertificateDocumentId))
                    SelectedCertificate = Certificates.Where(x => x.CertificateId == CertificateDocumentId).FirstOrDefault();

            // A selected rank is replaced only when its id is set and is found; otherwise the
            // earlier value stays. Example: TargetRankId1 4 with no rank 4 in Ranks leaves
            // SelectedRank1 as the blank entity from the constructor.
            if (SelectedRank1 != null)
                if (TargetRankId1 != null)
                    if (TargetRanks1.Any(x => x.RankId == TargetRankId1))
                        SelectedRank1 = TargetRanks1.Where(x => x.RankId == TargetRankId1).FirstOrDefault();
            if (SelectedRank2 != null)
                if (TargetRankId2 != null)
                    if (TargetRanks2.Any(x => x.RankId == TargetRankId2))
                        SelectedRank2 = TargetRanks2.Where(x => x.RankId == TargetRankId2).FirstOrDefault();

            if (ExperienceId != null)
                if (Experiences.Any(x => x.ExperienceId == ExperienceId))
                    SelectedExperience = Experiences.Where(x => x.ExperienceId == ExperienceId).FirstOrDefault();
        }
    }
}
