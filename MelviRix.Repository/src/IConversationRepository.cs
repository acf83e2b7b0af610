/*
 * Realm-backed store of conversations, adding nothing to IRepository's generic members.
 */
using MelviRix.Repository.DataObjects;

namespace MelviRix.Repository
{
    public interface IConversationRepository : IRepository<ConversationDto>
    {
    }
}
