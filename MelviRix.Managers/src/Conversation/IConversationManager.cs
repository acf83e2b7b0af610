/*
 * Declares conversation operations of two kinds. The synchronous members delete, read and search
 * conversations and their participants as repository DTOs; the IQueryable returns run their query
 * only when enumerated. The asynchronous members search recipients, create a conversation and
 * fetch a user's conversations from the server as entities.
 */
using MelviRix.Entities;
namespace MelviRix.Managers.Conversation
{
	public interface IConversationManager
	{
        void DeleteAllConversation();

        System.Threading.Tasks.Task<MelviRix.Entities.User.UsersEntity> SearchRecipients(string username, string searchString);

        System.Threading.Tasks.Task<AddConversationResultEntity> CreateConversation(AddConversationEntity entity);

        MelviRix.Repository.DataObjects.ConversationDto GetLocalConversation(int conversationId);

        System.Linq.IQueryable<MelviRix.Repository.DataObjects.ConversationDto> GetLocalConversations();

        System.Threading.Tasks.Task<ConversationSyncResultEntity> GetConversations(string username);

        System.Linq.IQueryable<MelviRix.Repository.DataObjects.ConversationParticipantDto> GetConversationParticipants(int conversationId);

        /// <summary>
        /// Unlike the local getters, it returns an IEnumerable, so any further filtering by the
        /// caller runs in memory.
        /// </summary>
        System.Collections.Generic.IEnumerable<MelviRix.Repository.DataObjects.ConversationDto> SearchConversations(string stringSearch);

        System.Threading.Tasks.Task<ConversationSyncResultEntity> GetConversationsTest(string username);
	}
}
