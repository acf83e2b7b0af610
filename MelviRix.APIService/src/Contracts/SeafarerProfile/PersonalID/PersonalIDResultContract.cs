/*
 * Wraps personal ID entries in a list read from the "ListPersonalIds" key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.SeafarerProfile.PersonalID
{
    public class PersonalIDResultContract : BaseContract
    {
        [JsonProperty("ListPersonalIds")]
        public List<PersonalIDContract> PersonalIDs { get; set; }
    }
}
