/*
 * Holds one SS payment entry: service, optional file and document IDs, vessel, rank and payment
 * period.
 */
using System;

namespace MelviRix.APIService.Contracts.SocialSecurityPayments
{
    public class SSPaymentContract
    {
        public int ServiceId { get; set; }
        public int? SeafarerFileId { get; set; }
        public int? SeafarerDocumentId { get; set; }
        public string VesselName { get; set; }
        public string RankName { get; set; }
        /// <summary>
        /// The period bounds are non-nullable, so omitted values stay DateTime.MinValue.
        /// </summary>
        public DateTime PaymentPeriodFrom { get; set; }
        public DateTime PaymentPeriodTo { get; set; }
    }
}
