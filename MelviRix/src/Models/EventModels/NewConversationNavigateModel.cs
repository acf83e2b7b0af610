/*
 * Extends the applicant event payload with a nullable conversation identifier and a template
 * title.
 */
using MelviRix.Entities.User;

namespace MelviRix.Models.EventModels
{
    public class NewConversationNavigateModel : ApplicantBaseEventModel
    {
        public int? ConversationId { get; set; }
        public string TemplateTitle { get; set; }
    }
}
