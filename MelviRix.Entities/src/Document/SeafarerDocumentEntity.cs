using System.Collections.Generic;

namespace MelviRix.Entities.Document
{
    /// <summary>
    /// This is a retrieval object during retrieval of seafarer document
    /// </summary>
    public class SeafarerDocumentEntity: BaseEntity
    {
        //Either "Document" or "DocumentStatus" to know what list to we are retrieving
        public string ListType { get; set; }

        //Seafarer Service Vessel Information
        public string PlannedServiceVessel { get; set; }
        /// <summary>
        /// Id paired with PlannedServiceVessel; null when there is no planned service.
        /// </summary>
        public int? PlannedServiceId { get; set; }

        public string CurrentServiceVessel { get; set; }
        /// <summary>
        /// Id paired with CurrentServiceVessel; null when there is no current service.
        /// </summary>
        public int? CurrentServiceId { get; set; }

        /// <summary>
        /// Rows that are still raw until SetMetaData is called on each one.
        /// </summary>
        public List<SeafarerDocumentStatusEntity> SeafarerDocumentStatuses { get; set; }
    }
}
