/*
 * Holds one family relationship option: an ID and its text.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.SeafarerProfile
{
    public class FamilyRelationshipContract
    {
        [JsonProperty("FamilyRelationshipID")]
        public int FamilyRelationshipID { get; set; }

        /// <summary>
        /// Read and written under the key Description, not the property name.
        /// </summary>
        [JsonProperty("Description")]
        public string FamilyRelationship { get; set; }
    }
}
