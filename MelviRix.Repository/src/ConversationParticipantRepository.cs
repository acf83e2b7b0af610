/*
 * Repository for ConversationParticipantDto records, passing the database to the generic
 * Repository, which supplies all reads and writes.
 */
using MelviRix.Repository.DataObjects;
using MelviRix.Repository.Database;

namespace MelviRix.Repository
{
    public class ConversationParticipantRepository : Repository<ConversationParticipantDto>, IConversationParticipantRepository
    {
        public ConversationParticipantRepository (IMobileRealmDatabase db) : base(db)
        {
        }
    }
}
