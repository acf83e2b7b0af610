/*
 * Personal ID type lookup. PersonalIDTypesContract reads the "SeafarerIdTypes" list, where each
 * entry is a nullable SeafarerIdTypeId and a Description. The JsonProperty names repeat the
 * property names, so renaming a property keeps the wire key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.CommonContracts.PersonalIDTypes
{
    public class PersonalIDTypeContract : BaseContract
    {
        #region Properties

        [JsonProperty("SeafarerIdTypeId")]
        public int? SeafarerIdTypeId { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        #endregion
    }


    public class PersonalIDTypesContract : BaseContract
    {
        #region Properties

        [JsonProperty("SeafarerIdTypes")]
        public List<PersonalIDTypeContract> SeafarerIdTypes { get; set; }

        #endregion

    }
}
