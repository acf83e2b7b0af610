/*
 * Declares the announcement calls: a list fetch and a single-item fetch by announcement id.
 */
using MelviRix.APIService.Contracts;
using System.Threading.Tasks;

namespace MelviRix.APIService.AnnouncementService {
    public interface IAnnouncementApiService {
        Task<AnnouncementContract> GetAnnouncement(string userID, int announcementId);
        Task<AnnouncementsContract> GetAnnouncements(string userID);
    }
}
