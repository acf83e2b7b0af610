/*
 * Describes a job the applicant applied to, with the ID from BaseModel; the applied date is
 * preformatted text and the status carries a display color.
 */
using Xamarin.Forms;

namespace MelviRix.Models.Applicant.ApplicantJob
{
    public class AppliedJobsModel: BaseModel
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string AppliedDate { get; set; }
        public string ApplicationStatus { get; set; }
        public Color ApplicationStatusColor { get; set; }
    }
}
