/*
 * One onshore job row: position, company and a preformatted service period text, with the ID from
 * BaseModel.
 */
namespace MelviRix.Models.SeaServices.ApplicantSeaServices
{
    public class ApplicantOnShoreExperienceListModel : BaseModel
    {
        public string Position { get; set; }
        public string Company { get; set; }
        public string ServiceRange { get; set; }
    }
}
