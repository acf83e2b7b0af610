/*
 * Holds an applicant's position preferences, availability, experience and highest certificate as
 * strings. Dates such as AvailableFrom and IssuedDateCOC stay unparsed text.
 */
namespace MelviRix.Entities.Models.Logging.Applicant
{
    public class ApplicantOtherInformationValue
    {
        public string PreferredPosition { get; set; }
        public string LowestPosition { get; set; }
        public string AvailableFrom { get; set; }
        public string Experience { get; set; }
        public string HighestCertificate { get; set; }
        public string IssuedDateCOC { get; set; }
    }
}
