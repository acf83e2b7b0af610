/*
 * Carries a username plus BaseEntity's message and status code.
 */
namespace MelviRix.Entities
{
    public class TagCourseSeenEntity : BaseEntity
    {
        public string Username { get; set; }
    }
}
