/*
 * Describes an open job listing with the ID from BaseModel, text fields that include the posting
 * date as a string, and a flag for whether applying is allowed.
 */
namespace MelviRix.Models.Applicant.ApplicantJob
{
    public class AvailableJobModel: BaseModel
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string DatePosted { get; set; }
        public string Position { get; set; }
        public string VesselType { get; set; }
        public bool CanApply { get; set; }
    }
}
