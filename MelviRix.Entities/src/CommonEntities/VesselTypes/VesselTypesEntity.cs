using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities.VesselTypes
{
    /// <summary>
    /// This is the list of vessel types returned from web service.
    /// </summary>
    public class VesselTypesEntity : BaseEntity
    {
        /// <summary>
        /// List of vessel types; null when the reply omits it.
        /// </summary>
        public List<VesselTypeEntity> VesselTypes { get; set; }
    }
}
