/*
 * Declares announcement operations: synchronous delete and reads of local AnnouncementDto records,
 * and asynchronous server fetches by username, one of which also takes a DateTimeOffset.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MelviRix.Entities;

namespace MelviRix.Managers
{
	public interface IAnnouncementManager
	{
        void DeleteAllAnnouncements();
        
        /// <summary>
        /// Returns an IQueryable, which is evaluated only when enumerated.
        /// </summary>
        System.Linq.IQueryable<MelviRix.Repository.DataObjects.AnnouncementDto> GetLocalAnnouncements();

        MelviRix.Repository.DataObjects.AnnouncementDto GetLocalAnnouncement(int announcementId);

        System.Threading.Tasks.Task<AnnouncementEntity> GetAnnouncement(string username, int announcementId);

        System.Threading.Tasks.Task<AnnouncementSyncResultEntity> GetAnnouncements(string username);

        System.Threading.Tasks.Task<AnnouncementSyncResultEntity> GetAnnouncementsTest(string username, System.DateTimeOffset dateTimeOffset);
	}
}
