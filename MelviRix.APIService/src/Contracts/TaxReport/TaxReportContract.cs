/*
 * Lists tax reports, each with an ID, title and year.
 */
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.TaxReport
{
    public class TaxReportContract : BaseContract
    {
        /// <summary>
        /// Starts the list empty so a result with no reports is never null.
        /// </summary>
        public TaxReportContract()
        {
            TaxReportList = new List<TaxContract>();
        }
        public List<TaxContract> TaxReportList;   
    }

    public class TaxContract : BaseContract
    {
        public int TaxReportId { get; set; }
        public string Title { get; set; }
        public int Year { get; set; }
	}
}
