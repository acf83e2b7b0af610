/*
 * On-shore category lookup. OnShoreCategoriesContract wraps a list of OnShoreCategoryContract
 * entries, each a nullable id and a name. The id shares its name with OnShoreCategoryId in
 * ApplicantOnShoreDetailContentContract.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.CommonContracts.OnShoreExperienceCategory
{
    public class OnShoreCategoriesContract : BaseContract
    {
        #region Properties

        public List<OnShoreCategoryContract> OnShoreCategories { get; set; }

        #endregion

    }

    public class OnShoreCategoryContract: BaseContract
    {
        #region Properties

        public int? OnShoreCategoryId { get; set; }

        public string OnShoreCategory { get; set; }

        #endregion

    }
}
