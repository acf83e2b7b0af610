/*
 * Holds a reply: who sends it, to which conversation, and its text.
 */
namespace MelviRix.APIService.Contracts
{
    public class ReplyMessageContract
    {
        public string Username { get; set; }

        public int ConversationId { get; set; }

        public string Body { get; set; }
    }
}
