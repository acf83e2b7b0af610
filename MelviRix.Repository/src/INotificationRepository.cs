/*
 * Realm-backed store of notifications, adding nothing to IRepository's generic members.
 */
using MelviRix.Repository.DataObjects;

namespace MelviRix.Repository
{
    public interface INotificationRepository : IRepository<NotificationDto>
    {
    }
}
