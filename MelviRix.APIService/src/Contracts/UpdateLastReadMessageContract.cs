/*
 * Names the user, conversation and message to record as last read.
 */
namespace MelviRix.APIService.Contracts
{

    public class UpdateLastReadMessageContract
    {
        public string Username { get; set; }

        public int ConversationId { get; set; }

        public int MessageId { get; set; }
    }
}
