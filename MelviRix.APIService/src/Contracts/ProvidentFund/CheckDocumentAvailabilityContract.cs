/*
 * Carries one document availability flag with BaseContract's members.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.ProvidentFund
{
    public class CheckDocumentAvailabilityContract : BaseContract
    {
        public bool CheckDocumentAvailability { get; set; }
    }
}
