using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities
{
    /// <summary>
    /// This is the list of marital statuses returned from web service.
    /// </summary>
    public class MaritalStatusesEntity : BaseEntity
    {
        /// <summary>
        /// List of marital statuses; null when the reply omits it.
        /// </summary>
        public List<MaritalStatusEntity> MaritalStatuses { get; set; }
    }
}
