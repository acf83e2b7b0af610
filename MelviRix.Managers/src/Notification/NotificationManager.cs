/*
 * Stores in-app alerts in the local Realm store, one record per alert id, and reads them back for
 * the alert list and the badge. AddNotification inserts or replaces a record. The getters return
 * the record for a fixed id, or all records newest first. The latest-notification methods keep
 * only records with a count above zero and put the count into the message. Writes run on a worker
 * thread with their own Realm, while reads use a Realm left open on the calling thread.
 */
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Entities.Notification;
using MelviRix.Repository;
using MelviRix.Repository.DataObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MelviRix.Managers.Notification
{
    /// <summary>
    /// The in-app alerts, one stored record per alert id (ACT01 messages, ACT02 announcements,
    /// ACT03 expired and ACT04 soon to expire documents, ACT05 planned sea services, ACT06 planned
    /// courses, ACT07 payslips, ACT08 CBT, ACT09 CRS, ACT10 offshore courses, ACT11-13
    /// appointments). A record's message holds "{number}" where its count is shown.
    /// </summary>
    public class NotificationManager : INotificationManager
    {
        private readonly INotificationRepository _notificationRepository;
        private readonly IBadgeService _badgeService;

        public NotificationManager(INotificationRepository notificationRepository, IBadgeService badgeService)
        {
            _notificationRepository = notificationRepository;
            _badgeService = badgeService;
        }

        public List<list> NotificationListCancelledAppointment { get; set; } = new List<list>();
        public List<list> NotificationListAcceptedAppointment { get; set; } = new List<list>();
        public List<list> NotificationListRescheduledAppointment { get; set; } = new List<list>();
        public List<list> NotificationListPlannedCourse { get; set; } = new List<list>();
        public List<list> NotificationListPlannedSeaservice { get; set; } = new List<list>();

        /// <summary>
        /// Passes the number straight to the badge service; nothing here stores it.
        /// </summary>
        public void SetBadge(int num)
        {
            _badgeService.SetBadge(num);
        }

        public void DeleteAllNotifications()
        {
            // Fire and forget: this returns before the records are removed, so an immediate read
            // may still find them.
            Task.Run(() =>
            {
                using (var realm = _notificationRepository.GetRealm())
                {
                    realm.Write(() =>
                    {
                        realm.RemoveAll<NotificationDto>();
                    });
                }
            });
        }

        /// <summary>
        /// The alerts are kept on the device for whoever signed in, so the username does not
        /// narrow them.
        /// </summary>
        public async Task<int> GetLatestNotificationCount(string username = "")
        {
            var notifications = await GetNotifications();
            // Counts records, not alerts: three records with counts 3, 0 and 1 give 2, because
            // only records with a count above zero are included.
            return notifications.ToList().Count(x => x.Count > 0);
        }

        public async Task<List<NotificationItemEntity>> GetLatestNotification(string username = "")
        {
            var notifications = await GetNotifications();
            // Keeps the newest-first order of GetNotifications and turns a null message into an
            // empty one; a message "You have {number} new payslips" with count 2 reads "You have 2
            // new payslips".
            return notifications.ToList().Where(x => x.Count > 0).Select(x => new NotificationItemEntity
            {
                LatestDate = x.LastUpdate,
                Body = (x.Message ?? string.Empty).Replace("{number}", x.Count.ToString())
            }).ToList();
        }

        /// <summary>
        /// Adds the alert or replaces the stored one of the same id.
        /// </summary>
        public async Task AddNotification(string notificationId, string message, DateTimeOffset lastUpdate, int count = 1)
        {
            // Awaited, unlike the delete, so the record is stored once the task completes; count
            // defaults to 1 and replaces the stored count rather than adding to it.
            await Task.Run(() =>
            {
                using (var realm = _notificationRepository.GetRealm())
                {
                    realm.Write(() =>
                    {
                        // With update true, a record already stored under the same primary key is
                        // overwritten, so a second alert with one id replaces the first instead of
                        // failing.
                        realm.Add(new NotificationDto
                        {
                            NotificationId = notificationId,
                            Message = message,
                            LastUpdate = lastUpdate,
                            Count = count
                        }, update: true);
                    });
                }
            });
        }

        public Task<NotificationDto> GetAnnouncementNotification()
        {
            return GetNotification("ACT02");
        }

        public Task<NotificationDto> GetExpiredDocumentNotification()
        {
            return GetNotification("ACT03");
        }

        public Task<NotificationDto> GetSoonToExpireDocumentNotification()
        {
            return GetNotification("ACT04");
        }

        /// <summary>
        /// Newest first.
        /// </summary>
        public Task<IQueryable<NotificationDto>> GetNotifications()
        {
            // Task.FromResult means the query is built on the caller's thread; the Realm is not
            // disposed because the returned query reads from it.
            return Task.FromResult(_notificationRepository.GetRealm().All<NotificationDto>().OrderByDescending(x => x.LastUpdate).AsQueryable());
        }

        public Task<NotificationDto> GetPlannedService()
        {
            return GetNotification("ACT05");
        }

        public Task<NotificationDto> GetCoursePlannedService()
        {
            return GetNotification("ACT06");
        }

        public Task<NotificationDto> GetPaySlip()
        {
            return GetNotification("ACT07");
        }

        public Task<NotificationDto> GetCBT()
        {
            return GetNotification("ACT08");
        }

        public Task<NotificationDto> GetCRS()
        {
            return GetNotification("ACT09");
        }

        public Task<NotificationDto> GetOCS()
        {
            return GetNotification("ACT10");
        }

        private Task<NotificationDto> GetNotification(string notificationId)
        {
            // Returns null when no record has this id, so callers must handle alerts that were
            // never added.
            return Task.FromResult(_notificationRepository.GetRealm().All<NotificationDto>().FirstOrDefault(x => x.NotificationId == notificationId));
        }
    }
}
