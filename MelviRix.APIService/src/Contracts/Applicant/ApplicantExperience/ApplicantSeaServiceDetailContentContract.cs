/*
 * Detail payload for one sea service, nested under "applicantService". VesselTypes is an array of
 * strings. Built, DWT, GRT and KW are strings, so no numeric parsing or range check happens when
 * they are read.
 */
using System;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantExperience
{
    public class ApplicantSeaServiceDetailContentContract
    {
        public int? RankId { get; set; }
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

    }
}
