/*
 * Holds one onshore job as strings, including its start and end dates, which are not parsed here.
 */
namespace MelviRix.Entities.Models.Logging.Applicant
{
    public class ApplicantOnShoreServiceValue
    {
        public string Position { get; set; }
        public string Company { get; set; }
        public string ServiceDateFrom { get; set; }
        public string ServiceDateTo { get; set; }
        public string OnShoreCategory { get; set; }
    }
}
