/*
 * Wraps a list of announcements. The list starts empty, not null, on a new instance.
 */
using System.Collections.Generic;

namespace MelviRix.Entities
{
    public class AnnouncementsEntity : BaseEntity
    {
        public List<AnnouncementEntity> AnnouncementList { get; set; } = new List<AnnouncementEntity>();
    }
}
