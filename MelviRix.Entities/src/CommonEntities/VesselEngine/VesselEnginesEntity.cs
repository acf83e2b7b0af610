using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities.VesselEngine
{
    /// <summary>
    /// This is the list of vessel engines returned from web service.
    /// </summary>
    public class VesselEnginesEntity : BaseEntity
    {
        /// <summary>
        /// List of vessel engines; null when the reply omits it.
        /// </summary>
        public List<VesselEngineEntity> VesselEngines { get; set; }
    }
}
