/*
 * Pairs a document status with its document count.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts
{
    public class SeafarerDocumentByStatusContract
    {
        public string Status { get; set; }

        /// <summary>
        /// Serialized under the key DocumentCOunt, exactly as spelled.
        /// </summary>
        [JsonProperty("DocumentCOunt")]
        public int DocumentCount { get; set; }
    }
}
