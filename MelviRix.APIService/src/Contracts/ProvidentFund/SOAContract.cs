/*
 * Lists SOA years, one SOAYearContract per year.
 */
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.ProvidentFund
{
    public class SOAContract : BaseContract
    {
        /// <summary>
        /// Starts the list empty so a result with no years is never null.
        /// </summary>
        public SOAContract()
        {
            SOAList = new List<SOAYearContract>();
        }
        public List<SOAYearContract> SOAList;
    }

    public class SOAYearContract
    {
        public int Year { get; set; }
    }
}
