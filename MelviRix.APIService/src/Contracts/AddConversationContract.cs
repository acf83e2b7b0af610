/*
 * Holds the inputs for starting a conversation: sender, subject, recipient user IDs and first
 * message.
 */
namespace MelviRix.APIService.Contracts
{
    public class AddConversationContract
    {
        public string Username { get; set; }

        public string Subject { get; set; }

        public int[] UserIds { get; set; }

        public string Message { get; set; }
    }
}
