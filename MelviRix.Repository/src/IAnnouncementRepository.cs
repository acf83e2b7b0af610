/*
 * Realm-backed store of announcement records, adding nothing to IRepository's generic members.
 */
using MelviRix.Repository.DataObjects;

namespace MelviRix.Repository
{
    public interface IAnnouncementRepository : IRepository<AnnouncementDto>
    {
    }
}
