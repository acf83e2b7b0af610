/*
 * Holds one sea-service record of an applicant as plain settable properties with no logic. The
 * service period uses nullable dates, so either end may be absent, and vessel figures such as
 * tonnage and power are kept as strings.
 */
using System;

namespace MelviRix.Models.Applicant.ApplicantExperience
{
    public class ApplicantSeaServiceDetailModel
    {
        public string RankName { get; set; }
        public string VesselType { get; set; }
        public DateTime? ServiceFrom { get; set; }
        public DateTime? ServiceTo { get; set; }
        public string VesselName { get; set; }
        public string CompanyName { get; set; }
        public string FlagName { get; set; }
        public string VesselEngine { get; set; }
        public string Built { get; set; }
        public string DWT { get; set; }
        public string GRT { get; set; }
        public string KW { get; set; }
    }
}
