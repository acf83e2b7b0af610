/*
 * Applicant other-information form. It holds the selected ids and dates next to the lookup lists
 * that offer their choices, plus an empty result type for updates. The list properties read the
 * keys "DocumentList", "RankList" and "ExperienceList", while the scalar ids use their property
 * names as keys.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using MelviRix.APIService.Contracts.CommonContracts.Certificate;
using MelviRix.APIService.Contracts.CommonContracts.Rank;
using MelviRix.APIService.Contracts.CommonContracts.Experience;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantOtherInformation
{
    public class ApplicantOtherInformationContract : BaseContract
    {
        #region Properties

         public int? CertificateDocumentId { get; set; }

        public int? ExperienceId { get; set; }

        /// <summary>
        /// There are two independent target-rank ids; both are nullable, so either one can be left
        /// unset.
        /// </summary>
        public int? TargetRankId1 { get; set; }

        public int? TargetRankId2 { get; set; }

        public DateTime? AvailableFrom { get; set; }

        public DateTime? FirstCOCIssueDate { get; set; }

        [JsonProperty("DocumentList")]
        public List<CertificateContract> Certificates { get; set; }

        [JsonProperty("RankList")]
        public List<RankContract> Ranks { get; set; }

        [JsonProperty("ExperienceList")]
        public List<ExperienceContract> Experiences { get; set; }
        #endregion

    }

    public class UpdateApplicantOtherInformationResultContract : BaseContract
    {
    }
}
