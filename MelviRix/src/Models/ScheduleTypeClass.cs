/*
 * Wraps a single schedule type name as a string.
 */
namespace MelviRix.Models
{
    public class ScheduleTypeClass
    {
        public string ScheduleType { get; set; }
    }
}
