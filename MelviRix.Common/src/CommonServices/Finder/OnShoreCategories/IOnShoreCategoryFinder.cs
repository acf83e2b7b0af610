/*
 * Extends the generic finder for OnShoreCategoryEntity with two id lookups over a list the caller
 * passes in. One returns a string for the match and the other returns the entity itself.
 */
namespace MelviRix.Common.CommonServices.Finder.OnShoreCategories
{
    using System.Collections.Generic;
    using MelviRix.Entities.CommonEntities.OnShoreExperienceCategory;

    public interface IOnShoreCategoryFinder : IGenericFinder<OnShoreCategoryEntity>
    {
        string FindCategoryFromListOnShoreCategory(List<OnShoreCategoryEntity> countries, int? id);

        OnShoreCategoryEntity GetCategoryFromListOnShoreCategory(List<OnShoreCategoryEntity> categories, int? id);
    }
}
