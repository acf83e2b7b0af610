/*
 * Carries one SSP availability flag with BaseContract's members.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.SocialSecurityPayments
{
    public class CheckSSPAvailabilityContract : BaseContract
    {
        public bool CheckSSPAvailability { get; set; }
    }
}
