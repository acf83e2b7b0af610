/*
 * Adds an integer ID to BaseEntity for home-allotment records to inherit.
 */
namespace MelviRix.Entities.HomeAllotment
{
    public class HomeAllotmentBaseEntity : BaseEntity
    {
        public int ID { get; set; }
    }
}
