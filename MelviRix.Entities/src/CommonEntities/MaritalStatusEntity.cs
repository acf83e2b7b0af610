namespace MelviRix.Entities.CommonEntities
{
    /// <summary>
    /// This is a retrieval object during retrieval of seafarer marital status
    /// </summary>
    public class MaritalStatusEntity
    {
        /// <summary>
        /// Nullable id paired with its display name.
        /// </summary>
        public int? MaritalStatusId { get; set; }
        public string MaritalStatusName { get; set; }
    }
}
