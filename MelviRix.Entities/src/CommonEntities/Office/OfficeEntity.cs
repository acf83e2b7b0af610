namespace MelviRix.Entities.CommonEntities.Office
{
    /// <summary>
    /// This is a retrieval object during retrieval of office
    /// </summary>
    public class OfficeEntity : BaseEntity
    {
        /// <summary>
        /// Location is the office's display name.
        /// </summary>
        public int? OfficeId { get; set; }
        public string Location { get; set; }
    }
}
