/*
 * Request naming a user, conversation and message id, and a result holding only BaseEntity's
 * status fields.
 */
namespace MelviRix.Entities
{
    public class UpdateLastReadMessageEntity
    {
        public string Username { get; set; }
        public int ConversationId { get; set; }
        public int MessageId { get; set; }
    }

    public class UpdateLastReadMessageResultEntity : BaseEntity
    {
        
    }
}
