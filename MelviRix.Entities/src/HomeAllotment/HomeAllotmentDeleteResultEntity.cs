/*
 * Result type for deleting an allotment, with no members beyond BaseEntity.
 */
namespace MelviRix.Entities.HomeAllotment
{
    public class HomeAllotmentDeleteResultEntity : BaseEntity { }
}
