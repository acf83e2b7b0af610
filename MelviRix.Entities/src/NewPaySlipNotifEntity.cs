/*
 * Result carrying one integer count alongside BaseEntity's message and status code.
 */
namespace MelviRix.Entities
{
    public class NewPaySlipNotifEntity : BaseEntity
    {
        public int count { get; set; }
    }
}
