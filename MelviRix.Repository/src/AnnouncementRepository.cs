/*
 * Repository for AnnouncementDto records, inheriting all Realm reads and writes from the generic
 * Repository.
 */
using MelviRix.Repository.DataObjects;
using MelviRix.Repository.Database;

namespace MelviRix.Repository
{
    public class AnnouncementRepository : Repository<AnnouncementDto>, IAnnouncementRepository
    {
        public AnnouncementRepository (IMobileRealmDatabase db) : base(db)
        {
        }
    }
}
