/*
 * Holds pension fund totals as strings, a nullable balance date, membership and paid flags, and a
 * booklet link.
 */
using System;

namespace MelviRix.Entities.ProvidentFund
{
    public class PensionFundEntity : BaseEntity
    {
        public string TotalContribution { get; set; }
        public string TotalFund { get; set; }
        public DateTime? BalanceAsOf { get; set; }
        public bool IsMember { get; set; }
        public string BookletURL { get; set; }
        public bool IsPaid { get; set; }
    }
}
