using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities.Experience
{
    /// <summary>
    /// This is the list of experiences returned from web service.
    /// </summary>
    public class ExperiencesEntity : BaseEntity
    {
        /// <summary>
        /// List of experiences; null when the reply omits it.
        /// </summary>
        public List<ExperienceEntity> Experiences { get; set; }
    }
}
