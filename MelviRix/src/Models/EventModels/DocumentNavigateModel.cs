/*
 * Extends the applicant event payload with a document's nullable identifier, its URL and a
 * template title.
 */
namespace MelviRix.Models.EventModels
{
    public class DocumentNavigateModel : ApplicantBaseEventModel
    {
        public int? DocumentId { get; set; }
        public string DocumentURL { get; set; }
        public string TemplateTitle { get; set; }
    }
}
