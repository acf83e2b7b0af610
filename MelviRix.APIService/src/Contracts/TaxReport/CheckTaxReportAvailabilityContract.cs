/*
 * Carries one tax report availability flag with BaseContract's members.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.TaxReport
{
    public class CheckTaxReportAvailabilityContract : BaseContract
    {
        public bool CheckTaxReportAvailability { get; set; }
    }
}
