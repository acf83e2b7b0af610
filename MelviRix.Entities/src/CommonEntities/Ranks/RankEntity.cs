namespace MelviRix.Entities.CommonEntities.Ranks
{
    /// <summary>
    /// This is a retrieval object during retrieval of rank
    /// </summary>
    public class RankEntity : BaseEntity
    {
        /// <summary>
        /// Nullable id paired with the rank name.
        /// </summary>
        public int? RankId { get; set; }
        public string RankName { get; set; }
    }
}
