/*
 * Request data for a new conversation (user ids, subject, message), plus an empty result type that
 * only carries BaseEntity's message and status code.
 */
namespace MelviRix.Entities
{
    public class AddConversationEntity
    {
        public string Username { get; set; }
        public int[] UserIds { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
    }

    public class AddConversationResultEntity : BaseEntity
    {
        
    }
}
