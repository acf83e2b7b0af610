/*
 * Same shape as TagCourseSeenEntity: a username and BaseEntity's status fields.
 */
namespace MelviRix.Entities
{
    public class TagServiceEntity : BaseEntity
    {
        public string Username { get; set; }
    }
}
