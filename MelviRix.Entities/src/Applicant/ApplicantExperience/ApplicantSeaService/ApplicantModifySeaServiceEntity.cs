/*
 * Carries the fields of one sea-service entry for an applicant, including vessel details and
 * CurrentValue and PreviousValue snapshots.
 */
using MelviRix.Entities.Models.Logging.Applicant;
using System;

namespace MelviRix.Entities.Applicant.ApplicantExperience.ApplicantSeaService
{
    public class ApplicantModifySeaServiceEntity
    {
        #region Properties
        /// <summary>
        /// This type does not derive from ApplicantSeaServiceBaseEntity or BaseEntity, so ServiceId
        /// is declared here directly.
        /// </summary>
        public int? ServiceId { get; set; }
        public int? RankId { get; set; }
        public string ApplicantId { get; set; }
        public string[] VesselTypeCode { get; set; }
        /// <summary>
        /// Unlike the detail and list types, these dates are non-nullable and default to
        /// DateTime.MinValue when not set.
        /// </summary>
        public DateTime ServiceDateFrom { get; set; }
        public DateTime ServiceDateTo { get; set; }
        public string VesselName { get; set; }
        public string CompanyName { get; set; }
        public int? FlagId { get; set; }
        public string VesselEngineCode { get; set; }
        public string Built { get; set; }
        public string DWT { get; set; }
        public string GRT { get; set; }
        public string KW { get; set; }
        public ApplicantSeaServiceValue CurrentValue { get; set; }
        public ApplicantSeaServiceValue PreviousValue { get; set; }
        #endregion
    }
}
