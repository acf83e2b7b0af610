/*
 * Sea service records. A base type holds ServiceId, and a detail type and a list row build on it.
 * A root result holds a total plus rows, and another result lists counts per status. The list row
 * carries a status code, color and name, where the detail type has a single ServiceStatus string.
 */
using System;
using System.Collections.Generic;

namespace MelviRix.Entities.SeafarerSeaService
{
    public class SeaServiceBaseEntity : BaseEntity
    {
        public int ServiceId { get; set; }
    }

    public class SeaServiceDetailEntity : SeaServiceBaseEntity
    {
        public string ServiceType { get; set; }
        public string VesselName { get; set; }
        public string Rank { get; set; }
        public DateTime? ServiceFrom { get; set; }
        public DateTime? ServiceTo { get; set; }
        public string ServiceStatus { get; set; }
        public string Department { get; set; }
        /// <summary>
        /// LeaveDays is a nullable double, while LengthOfService is a non-null int, so an absent
        /// length reads as 0.
        /// </summary>
        public double? LeaveDays { get; set; }
        public int LengthOfService { get; set; }
        public string SignOffReason { get; set; }
        public string Course { get; set; }
    }

    public class SeaServicesRootEntity : BaseEntity
    {
        /// <summary>
        /// Set independently of Services, so it need not match the list's count.
        /// </summary>
        public int TotalServices { get; set; }
        /// <summary>
        /// Starts as null, unlike the list in NonSOLTAZOSeaServicesRootEntity, so check it before
        /// enumerating.
        /// </summary>
        public List<SeaServicesEntity> Services { get; set; }
    }

    public class SeaServiceStatusesEntity : BaseEntity
    {
        /// <summary>
        /// Starts empty, so the counts can be enumerated without a null check.
        /// </summary>
        public List<SeaServiceStatusEntity> Statuses { get; set; } = new List<SeaServiceStatusEntity>();
    }

    public class SeaServicesEntity : SeaServiceBaseEntity
    {
        public string Vessel { get; set; }
        public string Rank { get; set; }
        public DateTime? ServiceFrom { get; set; }
        public DateTime? ServiceTo { get; set; }
        public string ServiceStatusCode { get; set; }
        public string ServiceStatusColor { get; set; }
        public int LengthOfService { get; set; }
        public string Course { get; set; }
        public string ServiceStatusName { get; set; }
    }
}
