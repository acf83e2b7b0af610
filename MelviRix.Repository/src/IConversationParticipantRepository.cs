/*
 * Realm-backed store of conversation participants, adding nothing to IRepository's generic
 * members.
 */
using MelviRix.Repository.DataObjects;

namespace MelviRix.Repository
{
    public interface IConversationParticipantRepository : IRepository<ConversationParticipantDto>
    {
    }
}
