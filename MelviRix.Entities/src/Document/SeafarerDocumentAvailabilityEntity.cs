namespace MelviRix.Entities.Document
{
    /// <summary>
    /// This is a retrieval object during retrieval of seafarer document availability
    /// </summary>
    public class SeafarerDocumentAvailabilityEntity : BaseEntity
    {
        /// <summary>
        /// True when the seafarer has a document available.
        /// </summary>
        public bool SeafarerDocumentAvailability { get; set; }
    }
}
