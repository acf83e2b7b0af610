/*
 * One sea-service list row: an identifier, the vessel name, a rank and company text, and a
 * preformatted service period text.
 */
namespace MelviRix.Models.SeaServices.ApplicantSeaServices
{
    public class ApplicantSeaServiceListModel
    {
        public int ApplicantSeaServiceId { get; set; }
        public string VesselName { get; set; }
        public string RankNameCompany { get; set; }
        public string ServiceRange { get; set; }
    }
}
