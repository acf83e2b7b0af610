/*
 * Looks up on-shore experience categories by id in a list the caller supplies: one method returns
 * the category's text, the other the matching entity, with a fallback.
 */
namespace MelviRix.Common.CommonServices.Finder.OnShoreCategories
{
    using MelviRix.Entities.CommonEntities.OnShoreExperienceCategory;
    using System.Collections.Generic;
    using System.Linq;

    public class OnShoreCategoryFinder : GenericFinder<OnShoreCategoryEntity>, IOnShoreCategoryFinder, IGenericFinder<OnShoreCategoryEntity>
    {
        /// <summary>
        /// Returns the OnShoreCategory value of the first entry whose id equals id, as a string; a
        /// null id or no match gives an empty string.
        /// </summary>
        public string FindCategoryFromListOnShoreCategory(List<OnShoreCategoryEntity> categories, int? id)
        {
            if (id != null)
            {
                if (categories.Where(c => c.OnShoreCategoryId == id).Any())
                    return categories.Where(c => c.OnShoreCategoryId == id).Select(c => c.OnShoreCategory).FirstOrDefault().ToString();
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// A null or unmatched id falls back to the list's first entry, or to the default when the
        /// list is empty.
        /// </summary>
        public OnShoreCategoryEntity GetCategoryFromListOnShoreCategory(List<OnShoreCategoryEntity> categories, int? id)
        {
            if (id != null)
            {
                if (categories.Where(c => c.OnShoreCategoryId == id).Any())
                    return categories.Where(c => c.OnShoreCategoryId == id).FirstOrDefault();
                else
                    return categories.FirstOrDefault();
            }
            else
                return categories.FirstOrDefault();
        }
    }
}
