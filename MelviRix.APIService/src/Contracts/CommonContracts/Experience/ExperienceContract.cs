/*
 * Experience lookup. ExperienceName reads the "ValueText" key, while ExperienceId keeps its own
 * name as the key. ExperiencesContract wraps the list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.CommonContracts.Experience
{
    public class ExperienceContract : BaseContract
    {
        #region Properties

        public int? ExperienceId { get; set; }

        [JsonProperty("ValueText")]
        public string ExperienceName { get; set; }

        #endregion

    }

    public class ExperiencesContract : BaseContract
    {
        #region Properties

        public List<ExperienceContract> Experiences { get; set; }

        #endregion

    }
}
