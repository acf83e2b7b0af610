/*
 * Carries marital status options: a wrapper list, and an item type with a nullable id and a
 * display name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.CommonContracts
{
    public class MaritalStatusesContract : BaseContract
    {
        /// <summary>
        /// This is a public field, not a property; Newtonsoft still reads and writes it under the
        /// key MaritalStatuses.
        /// </summary>
        public List<MaritalStatusContract> MaritalStatuses;
    }

    public class MaritalStatusContract : BaseContract
    {
        [JsonProperty("MaritalStatusId")]
        public int? MaritalStatusId { get; set; }

        [JsonProperty("MaritalStatusName")]
        public string MaritalStatusName { get; set; }
    }
}
