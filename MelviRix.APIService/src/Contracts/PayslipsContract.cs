/*
 * Groups payslips by year, with each month naming a vessel and a payslip file ID.
 */
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts
{
    public class PayslipsContract : BaseContract
    {
        public List<PayslipYear> PayslipYears;
    }

    public class PayslipYear
    {
        public int Year { get; set; }
        public List<PayslipMonth> PayslipMonths { get; set; }
    }

    public class PayslipMonth
    {
        /// <summary>
        /// Repeats the year of the enclosing PayslipYear; nothing here keeps the two equal.
        /// </summary>
        public int Year { get; set; }
        public int Month { get; set; }
        public string VesselName { get; set; }
        public int PayslipFileId { get; set; }
    }
}
