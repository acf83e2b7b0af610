/*
 * Declares notification operations: five settable lists for appointment, course and sea service
 * events, badge setting, counts, adding and deleting notifications, and asynchronous fetches of a
 * NotificationDto per category or a queryable set.
 */
using MelviRix.Entities;
using MelviRix.Entities.Notification;
using MelviRix.Repository.DataObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MelviRix.Managers.Notification
{
    public interface INotificationManager
    {
        /// <summary>
        /// With setters, callers can replace these lists as well as read them, so they act as
        /// shared state.
        /// </summary>
        List<list> NotificationListCancelledAppointment { get; set; }
        List<list> NotificationListAcceptedAppointment { get; set; }
        List<list> NotificationListRescheduledAppointment { get; set; }
        List<list> NotificationListPlannedCourse { get; set; }
        List<list> NotificationListPlannedSeaservice { get; set; }

        /// <summary>
        /// Takes an integer count; the contract sets no range on it.
        /// </summary>
        void SetBadge(int num);
        void DeleteAllNotifications();
        Task<int> GetLatestNotificationCount(string username = "");
        Task<List<NotificationItemEntity>> GetLatestNotification(string username = "");
        /// <summary>
        /// count defaults to 1, so adding a single notification can omit it.
        /// </summary>
        Task AddNotification(string notificationId, string message, DateTimeOffset lastUpdate, int count = 1);


        /// <summary>
        /// Gets the announcement notification.
        /// </summary>
        /// <returns></returns>
        Task<NotificationDto> GetAnnouncementNotification();

        /// <summary>
        /// Gets the expired document notification.
        /// </summary>
        /// <returns></returns>
        Task<NotificationDto> GetExpiredDocumentNotification();


        /// <summary>
        /// Gets the soon to expire document notification.
        /// </summary>
        /// <returns></returns>
        Task<NotificationDto> GetSoonToExpireDocumentNotification();
        /// <summary>
        /// Unlike the single-item fetches nearby, this returns an IQueryable inside a task, letting
        /// callers compose further filters.
        /// </summary>
        Task<IQueryable<NotificationDto>> GetNotifications();
        Task<NotificationDto> GetPlannedService();
        Task<NotificationDto> GetCoursePlannedService();

        Task<NotificationDto> GetPaySlip(); //FOR SEAFARER
        Task<NotificationDto> GetCRS(); // APPLICANT - CRS
        Task<NotificationDto> GetCBT(); // APPLICANT - CBT
        Task<NotificationDto> GetOCS(); // APPLICANT - ONLINE COMPREHENSIVE SOFTEX
    }
}
