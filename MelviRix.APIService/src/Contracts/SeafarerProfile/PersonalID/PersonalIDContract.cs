/*
 * Holds one personal ID entry: its own id, a type id, a seafarer id, the number string and a
 * country id. ID and TypeID read keys that start with "Seafarer".
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.SeafarerProfile.PersonalID
{
    public class PersonalIDContract : BaseContract
    {
        [JsonProperty("SeafarerIdNumberId")]
        public int ID { get; set; }

        [JsonProperty("SeafarerIdTypeId")]
        public int? TypeID { get; set; }

        [JsonProperty("SeafarerId")]
        public int? SeafarerId { get; set; }

        [JsonProperty("IdNumber")]
        public string IDNumber { get; set; }

        [JsonProperty("CountryId")]
        public int? CountryId { get; set; }
    }
}
