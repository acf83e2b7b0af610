/*
 * Repository for NotificationDto records, inheriting all Realm reads and writes from the generic
 * Repository.
 */
using MelviRix.Repository.DataObjects;
using MelviRix.Repository.Database;

namespace MelviRix.Repository
{
    public class NotificationRepository : Repository<NotificationDto>, INotificationRepository
    {
		public NotificationRepository(IMobileRealmDatabase db) : base(db)
        {
        }
    }
}
