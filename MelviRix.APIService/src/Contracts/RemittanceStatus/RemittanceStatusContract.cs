/*
 * Holds one remittance status: a wage string, a credit date and a message inside StatusContract.
 * Unlike the wrapper, StatusContract does not derive from BaseContract.
 */
using System;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.RemittanceStatus
{
    public class RemittanceStatusContract : BaseContract
    {
        public StatusContract StatusList { get; set; }
    }

    public class StatusContract
    {
        public string CrewWage { get; set; }
        /// <summary>
        /// This DateTime is non-nullable, so a missing key leaves DateTime.MinValue.
        /// </summary>
        public DateTime CreditedOn { get; set; }
        public string Message1 { get; set; }
    }
}
