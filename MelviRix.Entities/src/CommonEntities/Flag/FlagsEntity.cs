using System;
using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities.Flag
{
    /// <summary>
    /// This is the list of flags returned from web service.
    /// </summary>
    public class FlagsEntity : BaseEntity
    {
        /// <summary>
        /// List of flags; null when the reply omits it.
        /// </summary>
        public List<FlagEntity> Flags { get; set; }
    }
}
