using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities.OnShoreExperienceCategory
{
    /// <summary>
    /// This is the list of categories returned from web service.
    /// </summary>
    public class OnShoreCategoriesEntity : BaseEntity
    {       
        /// <summary>
        /// List of on-shore categories; null when the reply omits it.
        /// </summary>
        public List<OnShoreCategoryEntity> OnShoreCategories { get; set; }
    }

}
