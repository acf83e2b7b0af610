/*
 * Tax report list result, where each entry has an id, title and year, plus a boolean availability
 * result. TaxReportList has no initializer and starts null.
 */
using System.Collections.Generic;

namespace MelviRix.Entities.TaxReport
{
    public class TaxReportEntity : BaseEntity
    {
        public List<TaxEntity> TaxReportList { get; set; }
    }

    public class TaxEntity
    {
        public int TaxReportId { get; set; }
        public string Title { get; set; }
        public int Year { get; set; }
    }

    public class CheckTaxReportAvailabilityEntity : BaseEntity
    {
        public bool CheckTaxReportAvailability { get; set; }
    }
}
