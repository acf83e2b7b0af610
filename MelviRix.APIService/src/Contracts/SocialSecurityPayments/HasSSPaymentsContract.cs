/*
 * Carries one boolean HasSSPayments flag with BaseContract's members.
 */
namespace MelviRix.APIService.Contracts.SocialSecurityPayments
{
    public class HasSSPaymentsContract : BaseContract
    {
        public bool HasSSPayments { get; set; }
    }
}
