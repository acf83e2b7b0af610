namespace MelviRix.Entities.Document
{
    /// <summary>
    /// This is a retrieval object during retrieval of applicant document availability
    /// </summary>
    public class ApplicantDocumentAvailabilityEntity : BaseEntity
    {
        /// <summary>
        /// True when the applicant has a document available.
        /// </summary>
        public bool ApplicantDocumentAvailability { get; set; }
    }
}
