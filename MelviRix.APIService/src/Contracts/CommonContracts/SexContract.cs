/*
 * Holds one sex option as two strings: the display text under "SexName" and the value under "Sex".
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.CommonContracts
{
    public class SexContract : BaseContract
    {
        [JsonProperty("SexName")]
        public string SexName { get; set; }
        [JsonProperty("Sex")]
        public string Sex { get; set; }
    }
}
