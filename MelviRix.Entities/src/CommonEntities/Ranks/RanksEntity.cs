using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities.Ranks
{
    /// <summary>
    /// This is the list of ranks returned from web service.
    /// </summary>
    public class RanksEntity : BaseEntity
    {
        /// <summary>
        /// List of ranks; null when the reply omits it.
        /// </summary>
        public List<RankEntity> Ranks { get; set; }
    }
}
