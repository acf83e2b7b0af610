namespace MelviRix.Entities.CommonEntities.OnShoreExperienceCategory
{
    /// <summary>
    /// This is a retrieval object during retrieval of category
    /// </summary>
    public class OnShoreCategoryEntity : BaseEntity
    {
        /// <summary>
        /// Nullable id paired with the category name.
        /// </summary>
        public int? OnShoreCategoryId { get; set; }
        public string OnShoreCategory { get; set; }
    }
}
