using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.User;
using System.Linq;
using System.Threading.Tasks;

namespace MelviRix.APIService.ConversionService
{
    /// <summary>
    /// Messaging between users: finding recipients, starting conversations, reading and replying.
    /// </summary>
    public interface IConversationApiService
    {
        /// <summary>
        /// Search recipient
        /// </summary>
        /// <param name="searchString"></param>
        /// <returns></returns>
        Task<UsersContract> SearchRecipients(string userID, string searchString);

        /// <summary>
        /// Create a new conversation from the mobile
        /// </summary>
        /// <param name="conversation"></param>
        /// <returns></returns>
        Task<AddConversationResultContract> CreateConversation(AddConversationContract conversation);

        /// <summary>
        /// Get the list of Conversation for Instance Conversations
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        Task<ConversationsContract> GetConversations(string userID);

        /// <summary>
        /// Get Conversation Messages
        /// </summary>
        /// <param name="conversationId"></param>
        /// <returns></returns>
        Task<ConversationMessagesContract> GetMessages(string userID, int conversationId);

        /// <summary>
        /// Send Reply Message
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        Task<ReplyMessageResultContract> SendReplyMessage(ReplyMessageContract message);

        /// <summary>
        /// Update Last Read Message
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        Task<UpdateLastReadMessageResultContract> UpdateLastReadMessage(UpdateLastReadMessageContract message);
    }
}
