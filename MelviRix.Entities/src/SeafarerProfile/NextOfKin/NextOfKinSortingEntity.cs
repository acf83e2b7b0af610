/*
 * Pairs a next-of-kin ID with its position in the order.
 */
namespace MelviRix.Entities.SeafarerProfile.NextOfKin
{
    public class NextOfKinSortingEntity : BaseEntity
    {
        public int? NexOfKinID { get; set; }
        public int Order { get; set; }
    }
}
