using System.Collections.Generic;

namespace MelviRix.Entities.HomeAllotment
{
    /// <summary>
    /// Wrapper for the allotment summaries.
    /// </summary>
    public class HomeAllotmentRootEntity : BaseEntity
    {
        public List<HomeAllotmentSummaryEntity> HomeAllotments { get; set; }
    }
}
