using Newtonsoft.Json;

namespace MelviRix.Entities.CommonEntities.Flag
{
    /// <summary>
    /// This is a retrieval object during retrieval of flag
    /// </summary>
    public class FlagEntity : BaseEntity
    {
        /// <summary>
        /// Each flag has a nullable id, a state name and a code.
        /// </summary>
        public int? FlagId { get; set; }
        public string FlagState { get; set; }
        public string FlagCode { get; set; }
    }
}
