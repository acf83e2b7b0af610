/*
 * Result type for adding an allottee, with no members beyond BaseEntity.
 */
namespace MelviRix.Entities.HomeAllotment.AddHomeAllottee
{
    public class HomeAllotmentAddResultEntity : BaseEntity { }
}
