/*
 * One sea-service list row with an identifier, title, subtitle, service period text and type, plus
 * a status code whose background, border and text colors are all held as strings rather than Color
 * values.
 */
namespace MelviRix.Models.SeaServices
{
    public class SeaServicesListModel
    {
        public int ServiceId { get; set; }
        public string ServiceStatusCode { get; set; }
        public string ServiceStatusColor { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string ServiceRange { get; set; }
        public string ServiceStatusCodeTxtColor { get; set; }
        public string ServiceStatusColorBorder { get; set; }
        public string SeaServiceType { get; set; }
    }
}
