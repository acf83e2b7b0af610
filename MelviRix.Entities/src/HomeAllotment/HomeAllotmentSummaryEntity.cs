/*
 * One allotment row for display, holding the recipient's name, a description, the payment mode and
 * the amount.
 */
namespace MelviRix.Entities.HomeAllotment
{
    /// <summary>
    /// One row of the allotment list.
    /// </summary>
    public class HomeAllotmentSummaryEntity : HomeAllotmentBaseEntity
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Description { get; set; }
        public string PaymentMode { get; set; }
        /// <summary>
        /// AmountBreakdown and Order are not nullable, so a missing value reads as 0.
        /// </summary>
        public double AmountBreakdown { get; set; }
        public int Order { get; set; }
    }
}
