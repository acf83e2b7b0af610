/*
 * Remittance status result whose StatusList holds one StatusEntity, not a list. Response, used by
 * the count entities, is also defined here.
 */
using System;

namespace MelviRix.Entities
{
    public class RemittanceStatusEntity : BaseEntity
    {
        public StatusEntity StatusList { get; set; }

    }
    public class StatusEntity
    {
        public string CrewWage { get; set; }
        public DateTime CreditedOn { get; set; }
        public string Message1 { get; set; }

    }
    /// <summary>
    /// Declares its own Message and StatusCode instead of deriving from BaseEntity. Its StatusCode
    /// therefore defaults to 0, not -1.
    /// </summary>
    public class Response
    {
        public int Count { get; set; }
        public int DocumentCOunt { get; set; }
        public string Type { get; set; }
        public object Username { get; set; }
        public string Message { get; set; }
        public int StatusCode { get; set; }
    }

}
