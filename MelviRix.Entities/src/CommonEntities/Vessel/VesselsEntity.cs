using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities.Vessel
{
    /// <summary>
    /// This is the list of vessels returned from web service.
    /// </summary>
    public class VesselsEntity : BaseEntity
    {
        /// <summary>
        /// List of vessels; null when the reply omits it.
        /// </summary>
        public List<VesselEntity> Vessels { get; set; }
    }
}
