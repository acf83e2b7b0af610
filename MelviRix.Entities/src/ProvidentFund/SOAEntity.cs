/*
 * Defines the SOA year list, a year item with a number and title, and a document availability
 * flag.
 */
using System.Collections.Generic;

namespace MelviRix.Entities.ProvidentFund
{
    public class SOAEntity : BaseEntity
    {
        public List<SOAYearEntity> SOAList ;

        public SOAEntity()
        {
            // Starts empty rather than null.
            SOAList = new List<SOAYearEntity>();
        }
    }

    public class SOAYearEntity
    {
        public int Year { get; set; }
        public string SOAYearTitle { get; set; }
    }

    public class CheckDocumentAvailabilityEntity : BaseEntity
    {
        public bool CheckDocumentAvailability { get; set; }
    }
}
