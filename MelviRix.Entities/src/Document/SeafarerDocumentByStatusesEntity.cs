/*
 * Groups status and document count pairs; Statuses starts as an empty list.
 */
using System.Collections.Generic;

namespace MelviRix.Entities.Document
{
    public class SeafarerDocumentByStatusesEntity : BaseEntity
    {
        public List<SeafarerDocumentByStatusEntity> Statuses { get; set; } = new List<SeafarerDocumentByStatusEntity>();
    }
}
