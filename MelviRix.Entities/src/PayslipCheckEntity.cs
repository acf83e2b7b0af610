/*
 * Result with one boolean payslipCheck flag plus BaseEntity's message and status code.
 */
namespace MelviRix.Entities
{
    public class PayslipCheckEntity : BaseEntity
    {
        public bool payslipCheck { get; set; }
    }
}
