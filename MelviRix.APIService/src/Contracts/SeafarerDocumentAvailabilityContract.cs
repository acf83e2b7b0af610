/*
 * Carries one document availability flag with BaseContract's members.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts
{
    public class SeafarerDocumentAvailabilityContract : BaseContract
    {
        public bool SeafarerDocumentAvailability { get; set; }
    }
}
