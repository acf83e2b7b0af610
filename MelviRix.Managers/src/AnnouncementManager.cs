/*
 * Keeps announcements in the local Realm store and reports sync results. FetchAnnouncements checks
 * the network, calls the service and maps the contract to an entity with a status code.
 * GetAnnouncements then rewrites the store inside one write, carrying over which ids were read,
 * and FillUnread counts what is still unread. GetAnnouncement fetches a single item and stores it
 * as read. Writes open their own Realm on a worker thread and dispose it, while the local getters
 * return live queries on a Realm they do not dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MelviRix.APIService.AnnouncementService;
using MelviRix.APIService.Contracts;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities;
using MelviRix.Repository;
using MelviRix.Repository.DataObjects;

namespace MelviRix.Managers
{
    /// <summary>
    /// Announcements fetched from the service are kept in the local store, where the list page
    /// reads them; whether one has been read is known only locally, set when its detail is fetched.
    /// Status codes: 0 success, 100 offline, 101 the call failed, other codes as the service sent
    /// them.
    /// </summary>
    public class AnnouncementManager : ManagerBase, IAnnouncementManager
    {
        private readonly IAnnouncementRepository _announcementRepository;
        private readonly IAnnouncementApiService _announcementApiService;

        public AnnouncementManager(
            INetworkConnectivity networkConnectivity,
            IServiceEntityMapper mapper,
            IAnnouncementRepository announcementRepository,
            IAnnouncementApiService announcementApiService
        ) : base
        (
            networkConnectivity,
            mapper
        )
        {
            _announcementRepository = announcementRepository;
            _announcementApiService = announcementApiService;
        }

        /// <summary>
        /// Fire and forget: the write runs on a worker thread and this method returns before it
        /// finishes, so a read right after may still see the old records.
        /// </summary>
        public void DeleteAllAnnouncements()
        {
            Task.Run(() =>
            {
                using (var realm = _announcementRepository.GetRealm())
                {
                    realm.Write(() =>
                    {
                        realm.RemoveAll<AnnouncementDto>();
                    });
                }
            });
        }

        public IQueryable<AnnouncementDto> GetLocalAnnouncements()
        {
            // Returns a live query sorted newest first; the Realm is not disposed because the
            // returned query reads from it.
            return _announcementRepository.GetRealm().All<AnnouncementDto>().OrderByDescending(x => x.DateSent);
        }

        public AnnouncementDto GetLocalAnnouncement(int announcementId)
        {
            // Returns null when no stored announcement has this id.
            return _announcementRepository.GetRealm().All<AnnouncementDto>().FirstOrDefault(x => x.AnnouncementId == announcementId);
        }

        /// <summary>
        /// A successful fetch marks the stored announcement as read.
        /// </summary>
        public async Task<AnnouncementEntity> GetAnnouncement(string username, int announcementId)
        {
            // Offline gives 100; a null mapping or any exception gives 101; otherwise the
            // StatusCode the service sent stands.
            var resultEntity = new AnnouncementEntity();
            try
            {
                if (IsInternetAvailable())
                {
                    var apiResult = await _announcementApiService.GetAnnouncement(username, announcementId);
                    resultEntity = Mapper.Map<AnnouncementEntity>(apiResult);
                    if (resultEntity == null)
                    {
                        resultEntity = new AnnouncementEntity();
                        resultEntity.StatusCode = 101;
                    }
                }
                else
                {
                    resultEntity.StatusCode = 100;
                }
            }
            catch (Exception)
            {
                resultEntity.StatusCode = 101;
            }

            // Only a full success is stored; on 100, 101 or a code from the service, the store
            // keeps whatever it had.
            if (resultEntity.StatusCode == 0)
            {
                var read = resultEntity;
                await Task.Run(() =>
                {
                    using (var realm = _announcementRepository.GetRealm())
                    {
                        realm.Write(() =>
                        {
                            var announcementDto = Mapper.Map<AnnouncementDto>(read);
                            // DateSent is converted separately: a DateTime of Local or Unspecified
                            // kind takes the device's offset, and a Utc one takes offset zero.
                            announcementDto.DateSent = new DateTimeOffset(read.DateSent);
                            announcementDto.IsRead = true;
                            // With update true, an announcement already stored under the same
                            // primary key is overwritten instead of raising a duplicate-key error.
                            realm.Add(announcementDto, update: true);
                        });
                    }
                });
                // The returned entity is marked read too, so the caller does not need to read the
                // store again.
                resultEntity.IsRead = true;
            }

            return resultEntity;
        }

        /// <summary>
        /// Replaces the stored announcements with the fetched ones, keeping what was already read.
        /// </summary>
        public async Task<AnnouncementSyncResultEntity> GetAnnouncements(string username)
        {
            var resultEntity = await FetchAnnouncements(username);
            var syncResultEntity = new AnnouncementSyncResultEntity();
            if (resultEntity.StatusCode == 0)
            {
                await Task.Run(() =>
                {
                    using (var realm = _announcementRepository.GetRealm())
                    {
                        // Read ids must be gathered before RemoveAll below wipes the records that
                        // hold them; otherwise every announcement would come back unread.
                        var readIds = realm.All<AnnouncementDto>().Where(x => x.IsRead).Select(x => x.AnnouncementId).ToList();
                        realm.Write(() =>
                        {
                            // Clearing and re-adding inside one write means other readers never
                            // see a half-filled store, and announcements the service no longer
                            // returns are dropped.
                            realm.RemoveAll<AnnouncementDto>();
                            foreach (var announcement in resultEntity.AnnouncementList)
                            {
                                var announcementDto = Mapper.Map<AnnouncementDto>(announcement);
                                announcementDto.DateSent = new DateTimeOffset(announcement.DateSent);
                                announcementDto.IsRead = readIds.Contains(announcement.AnnouncementId);
                                realm.Add(announcementDto, update: true);
                            }
                        });

                        // Example: fetched ids 1, 2 and 3 with read ids [2] give UnreadCount 2 and
                        // the later DateSent of announcements 1 and 3.
                        FillUnread(syncResultEntity, resultEntity.AnnouncementList, readIds);
                    }
                });
            }
            else
            {
                // On failure the store is left untouched and only the status code is passed on,
                // while the count keeps its default.
                syncResultEntity.StatusCode = resultEntity.StatusCode;
            }

            return syncResultEntity;
        }

        /// <summary>
        /// Counts the fetched announcements sent since the given moment that are not read locally,
        /// without changing the store.
        /// </summary>
        public async Task<AnnouncementSyncResultEntity> GetAnnouncementsTest(string username, DateTimeOffset dateTimeOffset)
        {
            // Unlike GetAnnouncements, this reads the Realm on the calling thread and writes
            // nothing.
            var resultEntity = await FetchAnnouncements(username);
            var syncResultEntity = new AnnouncementSyncResultEntity();
            if (resultEntity.StatusCode == 0)
            {
                var readIds = _announcementRepository.GetRealm().All<AnnouncementDto>().Where(x => x.IsRead).Select(x => x.AnnouncementId).ToList();
                // The cut-off is inclusive, so an announcement sent exactly at dateTimeOffset
                // counts; each DateSent is converted by the same Kind rule used when storing.
                var recent = resultEntity.AnnouncementList.Where(x => new DateTimeOffset(x.DateSent) >= dateTimeOffset).ToList();
                FillUnread(syncResultEntity, recent, readIds);
            }
            else
            {
                // A failure reports no unread items and the current time as the last date, so
                // callers always get a date.
                syncResultEntity.UnreadCount = 0;
                syncResultEntity.LastUnreadAnnouncementDate = DateTimeOffset.Now;
                syncResultEntity.StatusCode = resultEntity.StatusCode;
            }

            return syncResultEntity;
        }

        private async Task<AnnouncementsEntity> FetchAnnouncements(string username)
        {
            var resultEntity = new AnnouncementsEntity();
            try
            {
                if (IsInternetAvailable())
                {
                    AnnouncementsContract apiResult = await _announcementApiService.GetAnnouncements(username);
                    resultEntity = Mapper.Map<AnnouncementsEntity>(apiResult);
                    // A null mapping becomes a fresh entity with 101, and a null list becomes an
                    // empty one, so callers can loop over it without a null check.
                    if (resultEntity == null)
                    {
                        resultEntity = new AnnouncementsEntity();
                        resultEntity.StatusCode = 101;
                    }
                    else if (resultEntity.AnnouncementList == null)
                    {
                        resultEntity.AnnouncementList = new List<AnnouncementEntity>();
                    }
                }
                else
                {
                    resultEntity.StatusCode = 100;
                }
            }
            catch (Exception)
            {
                // Any exception, whether from the network check, the call or the mapping, ends as
                // 101.
                resultEntity.StatusCode = 101;
            }

            return resultEntity;
        }

        private static void FillUnread(AnnouncementSyncResultEntity syncResultEntity, List<AnnouncementEntity> announcements, List<int> readIds)
        {
            var unread = announcements.Where(x => !readIds.Contains(x.AnnouncementId)).ToList();
            var latest = unread.OrderByDescending(x => x.DateSent).FirstOrDefault();
            syncResultEntity.UnreadCount = unread.Count;
            // With nothing unread the date falls back to now, so this field is never left at its
            // default.
            syncResultEntity.LastUnreadAnnouncementDate = latest != null ? new DateTimeOffset(latest.DateSent) : DateTimeOffset.Now;
            // Always reports success, since both callers reach this method only after a fetch
            // returned StatusCode 0.
            syncResultEntity.StatusCode = 0;
        }
    }
}
