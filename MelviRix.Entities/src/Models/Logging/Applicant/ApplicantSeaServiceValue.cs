/*
 * Holds one sea service entry as strings: rank, vessel, company, flag, seniority, engine code,
 * build, and the DWT, GRT and KW figures. Numbers and dates are kept as text, so no format is
 * enforced here.
 */
namespace MelviRix.Entities.Models.Logging.Applicant
{
    public class ApplicantSeaServiceValue
    {
        public string Rank { get; set; }
        public string VesselTypeCode { get; set; }
        public string ServiceDateTo { get; set; }
        public string ServiceDateFrom { get; set; }
        public string VesselName { get; set; }
        public string CompanyName { get; set; }
        public string Flag { get; set; }
        public string Seniority { get; set; }
        public string VesselEngineCode { get; set; }
        public string Built { get; set; }
        public string DWT { get; set; }
        public string GRT { get; set; }
        public string KW { get; set; }
    }
}
