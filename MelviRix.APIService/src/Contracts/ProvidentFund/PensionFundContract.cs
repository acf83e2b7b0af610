/*
 * Holds pension fund figures: contribution and fund totals as text, a nullable balance date,
 * membership and paid flags, and a booklet URL.
 */
using System;

namespace MelviRix.APIService.Contracts.ProvidentFund
{
    public class PensionFundContract : BaseContract
    {
        public string TotalContribution { get; set; }
        public string TotalFund { get; set; }
        public DateTime? BalanceAsOf { get; set; }
        public bool IsMember { get; set; }

        public string BookletURL { get; set; }
        public bool IsPaid { get; set; }
    }
}
