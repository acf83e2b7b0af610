/*
 * Repository for ConversationMessageDto records; every query, insert, update and delete comes from
 * the generic Repository.
 */
using MelviRix.Repository.DataObjects;
using MelviRix.Repository.Database;

namespace MelviRix.Repository
{
    public class ConversationMessageRepository : Repository<ConversationMessageDto>, IConversationMessageRepository
    {
        public ConversationMessageRepository (IMobileRealmDatabase db) : base(db)
        {
        }
    }
}
