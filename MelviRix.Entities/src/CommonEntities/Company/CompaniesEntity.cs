using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities.Company
{
    /// <summary>
    /// This is the list of companies returned from web service.
    /// </summary>
    public class CompaniesEntity : BaseEntity
    {
        /// <summary>
        /// List of companies; null when the reply omits it.
        /// </summary>
        public List<CompanyEntity> Companies { get; set; }
    }
}
