/*
 * NonSOLTAZO sea service records. A base type holds OtherServiceId, and a list row and a detail
 * type build on it. A root result holds a total and the rows. The root constructor starts Services
 * empty, and the detail type's VesselType list also starts empty.
 */
using System;
using System.Collections.Generic;

namespace MelviRix.Entities.SeafarerSeaService
{
    public class NonSOLTAZOSeaServiceBaseEntity : BaseEntity
    {
        public int OtherServiceId { get; set; }
    }
    public class NonSOLTAZOSeaServicesRootEntity : BaseEntity
    {
        /// <summary>
        /// Set independently of Services, so it need not equal Services.Count.
        /// </summary>
        public int TotalServices { get; set; }
        public List<NonSOLTAZOSeaServicesEntity> Services { get; set; }

        public NonSOLTAZOSeaServicesRootEntity()
        {
            this.Services = new List<NonSOLTAZOSeaServicesEntity>();
        }
    }

    public class NonSOLTAZOSeaServiceDetailEntity : NonSOLTAZOSeaServiceBaseEntity
    {
        public string VesselName { get; set; }
        public string RankName { get; set; }
        public DateTime? ServiceFrom { get; set; }
        public DateTime? ServiceTo { get; set; }
        public string Company { get; set; }
        public string Flag { get; set; }
        public string AgeBuilt { get; set; }
        public string DeadWeight { get; set; }
        public string GrossRegisteredTonnage { get; set; }
        public string Kilowatt { get; set; }
        public string Engine { get; set; }
        public bool IsSeniority { get; set; }
        public List<string> VesselType { get; set; } = new List<string>();
    }

    public class NonSOLTAZOSeaServicesEntity : NonSOLTAZOSeaServiceBaseEntity
    {
        public string VesselName { get; set; }
        public string RankName { get; set; }
        public DateTime? ServiceFrom { get; set; }
        public DateTime? ServiceTo { get; set; }
        public string Company { get; set; }
        public string RankNameCompany
        {
            get
            {
                // Joins rank and company with " - ". For example, RankName "Cook" and Company
                // "North" give "Cook - North". A null part is concatenated as empty, so a missing
                // company gives "Cook - ".
                return this.RankName + " - " + this.Company;
            }
        }
    }
}
