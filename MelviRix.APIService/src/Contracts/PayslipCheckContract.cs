/*
 * Carries one boolean payslip flag with BaseContract's members.
 */
namespace MelviRix.APIService.Contracts
{
    public class PayslipCheckContract : BaseContract
    {
        public bool payslipCheck { get; set; }
    }
}
