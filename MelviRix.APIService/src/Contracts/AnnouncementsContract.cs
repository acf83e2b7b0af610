/*
 * Wraps a list of announcements with BaseContract's status code and message.
 */
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts
{
    public class AnnouncementsContract : BaseContract
    {
        public List<AnnouncementContract> AnnouncementList { get; set; }
    }
}
