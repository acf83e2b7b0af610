/*
 * Plain field set for one sea-service entry, without BaseEntity members or a service ID; Built,
 * DWT, GRT and KW are held as strings rather than numbers.
 */
using System;

namespace MelviRix.Entities.Applicant.ApplicantExperience.ApplicantSeaService
{
    public class ApplicantSeaServiceDetailContentEntity
    {
        #region Properties
        public int? RankId { get; set; }
        /// <summary>
        /// Called VesselTypes here but VesselTypeCode in the modify type, though both are string
        /// arrays.
        /// </summary>
        public string[] VesselTypes { get; set; }
        public DateTime? ServiceDateFrom { get; set; }
        public DateTime? ServiceDateTo { get; set; }
        public string VesselName { get; set; }
        public string CompanyName { get; set; }
        public int? FlagId { get; set; }
        public string VesselEngineCode { get; set; }
        public string Built { get; set; }
        public string DWT { get; set; }
        public string GRT { get; set; }
        public string KW { get; set; }
        #endregion
    }
}
