namespace MelviRix.Entities.CommonEntities.Experience
{
    /// <summary>
    /// This is a retrieval object during retrieval of experiences
    /// </summary>
    public class ExperienceEntity : BaseEntity
    {
        /// <summary>
        /// Nullable id paired with the experience name.
        /// </summary>
        public int? ExperienceId { get; set; }
        public string ExperienceName { get; set; }
    }
}
