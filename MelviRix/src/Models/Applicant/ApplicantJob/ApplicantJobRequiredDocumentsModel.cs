/*
 * Describes one required document by its nullable identifier and name, with a Xamarin.Forms color
 * for showing it.
 */
using Xamarin.Forms;

namespace MelviRix.Models.Applicant.ApplicantJob
{
    public class ApplicantJobRequiredDocumentsModel
    {
        public int? DocumentId { get; set; }
        public string DocumentName { get; set; }
        public Color DocumentColor { get; set; }
    }
}
