/*
 * Pairs a document code with a list of SS payment entries.
 */
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.SocialSecurityPayments
{
    public class SocialSecurityPaymentContract : BaseContract
    {
        public string DocCode { get; set; }

        public List<SSPaymentContract> SSPayments { get; set; }
    }
}
