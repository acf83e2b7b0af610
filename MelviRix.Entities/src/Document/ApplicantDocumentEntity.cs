namespace MelviRix.Entities.Document
{
    /// <summary>
    /// This is a retrieval object during retrieval of applicant document
    /// </summary>
    public class ApplicantDocumentEntity : BaseEntity
    {
        /// <summary>
        /// Location of the applicant document as returned by the web service.
        /// </summary>
        public string URL { get; set; }
    }
}
