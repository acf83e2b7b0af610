/*
 * Repository for ConversationDto records, inheriting all Realm reads and writes from the generic
 * Repository.
 */
using MelviRix.Repository.DataObjects;
using MelviRix.Repository.Database;

namespace MelviRix.Repository
{
    public class ConversationRepository : Repository<ConversationDto>, IConversationRepository
    {
        public ConversationRepository (IMobileRealmDatabase db) : base(db)
        {
        }
    }
}
