/*
 * One sea-service entry in the "Services" list of ApplicantRootSeaServicesContract. It keeps both
 * RankId and the Rank text, and its dates are nullable, so absent values stay null.
 */
using System;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantExperience
{
    public class ApplicantSeaServiceContract : ApplicantSeaServiceBaseContract
    {
        #region Properties

        public int? RankId { get; set; }

        public string VesselName { get; set; }

        public string CompanyName { get; set; }

        public DateTime? ServiceDateFrom { get; set; }

        public DateTime? ServiceDateTo { get; set; }

        public string Rank { get; set; }

        public DateTime? UpdatedDate { get; set; }

        #endregion

    }
}
