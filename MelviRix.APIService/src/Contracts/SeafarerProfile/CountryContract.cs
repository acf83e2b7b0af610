/*
 * Holds one country: a nullable ID and dial code, plus name and code text.
 */
using Newtonsoft.Json;
namespace MelviRix.APIService.Contracts.SeafarerProfile
{
    public class CountryContract : BaseContract
    {
        [JsonProperty("CountryId")]
        public int? CountryId { get; set; }

        [JsonProperty("CountryName")]
        public string CountryName { get; set; }

        [JsonProperty("CountryCode")]
        public string CountryCode { get; set; }

        /// <summary>
        /// DialCode is an int, so any leading zeros or plus sign are not kept.
        /// </summary>
        [JsonProperty("DialCode")]
        public int? DialCode { get; set; }
    }
}
