/*
 * Realm-backed store of conversation messages, adding nothing to IRepository's generic members.
 */
using MelviRix.Repository.DataObjects;

namespace MelviRix.Repository
{
    public interface IConversationMessageRepository : IRepository<ConversationMessageDto>
    {
    }
}
