using MelviRix.Entities;
using MelviRix.Repository.DataObjects;
using System.Linq;
using System.Threading.Tasks;

namespace MelviRix.Managers.Conversation
{
    /// <summary>
    /// Conversation Message Manager
    /// </summary>
    public interface IConversationMessageManager
    {

        /// <summary>
        /// Gets the local conversation messages.
        /// </summary>
        /// <param name="conversationId">The conversation identifier.</param>
        /// <returns></returns>
        IQueryable<ConversationMessageDto> GetLocalConversationMessages(int conversationId);

        /// <summary>
        /// Gets the latest conversation message.
        /// </summary>
        /// <param name="conversationId">The conversation identifier.</param>
        /// <returns></returns>
        ConversationMessageDto GetLatestConversationMessage(int conversationId);

        /// <summary>
        /// Gets the conversation messages.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="conversationId">The conversation identifier.</param>
        /// <returns></returns>
        Task<ConversationMessageSyncResultEntity> GetConversationMessages(string username, int conversationId);

        /// <summary>
        /// Sends the reply message.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        Task<ReplyMessageResultEntity> SendReplyMessage(ReplyMessageEntity entity);


        /// <summary>
        /// Updates the last read message.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>ConversationMessageSyncResultEntity</returns>
        Task<ConversationMessageSyncResultEntity> UpdateLastReadMessage(UpdateLastReadMessageEntity entity);

    }
}
