namespace MelviRix.Entities.CommonEntities.PersonalIDTypes
{
    /// <summary>
    /// This is a retrieval object during retrieval of personal id type
    /// </summary>
    public class PersonalIDTypeEntity : BaseEntity
    {
        /// <summary>
        /// The id is named SeafarerIdTypeId, matching the reply's list name.
        /// </summary>
        public int? SeafarerIdTypeId { get; set; }
        public string Description { get; set; }
    }
}
