namespace MelviRix.Entities.Document
{
    /// <summary>
    /// This is a retrieval object during retrieval of seafarer documents by status
    /// </summary>
    public class SeafarerDocumentByStatusEntity
    {
        /// <summary>
        /// Status label paired with the number of documents in that status.
        /// </summary>
        public string Status { get; set; }
        public int DocumentCount { get; set; }
    }
}
