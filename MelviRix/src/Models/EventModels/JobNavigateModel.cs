/*
 * Extends the applicant event payload with a tab index that is 0 when not set.
 */
namespace MelviRix.Models.EventModels
{
    public class JobNavigateModel : ApplicantBaseEventModel
    {
        public int TabIndex { get; set; }
    }
}
