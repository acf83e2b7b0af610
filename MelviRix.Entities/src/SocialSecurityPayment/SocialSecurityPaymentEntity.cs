/*
 * Social security payment result: a doc code and a list of payments, each tied to a service,
 * vessel, rank and payment period. Two boolean availability results are also defined here.
 */
using System;
using System.Collections.Generic;

namespace MelviRix.Entities.SocialSecurityPayment
{
    public class SocialSecurityPaymentEntity : BaseEntity
    {
        public string DocCode { get; set; }
        public List<SSPaymentEntity> SSPayments { get; set; }
    }

    public class SSPaymentEntity
    {
        public int ServiceId { get; set; }
        /// <summary>
        /// File and document ids are nullable, so a payment may lack either one; check them before
        /// use.
        /// </summary>
        public int? SeafarerFileId { get; set; }
        public int? SeafarerDocumentId { get; set; }
        public string VesselName { get; set; }
        public string RankName { get; set; }
        public DateTime PaymentPeriodFrom { get; set; }
        public DateTime PaymentPeriodTo { get; set; }
    }

    public class CheckSSPAvailabilityEntity : BaseEntity
    {
        public bool CheckSSPAvailability { get; set; }
    }

    public class HasSSPaymentsEntity : BaseEntity
    {
        public bool HasSSPayments { get; set; }
    }
}
