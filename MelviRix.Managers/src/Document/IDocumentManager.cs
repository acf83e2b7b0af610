using System.Threading.Tasks;

namespace MelviRix.Managers.Document
{
    /// <summary>
    /// Document lookups for seafarers and applicants. Seafarer files are addressed by a string id,
    /// and applicant files by an int? ApplicantDocumentId. The PDF and URL getters are synchronous
    /// and return an address; a separate async Check call confirms that the file behind that
    /// address can be fetched.
    /// </summary>
    public interface IDocumentManager
    {
        /// <summary>
        /// Gets the documents for calendar.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <returns></returns>
        Task<MelviRix.Entities.Document.SeafarerDocumentEntity> GetDocumentsForCalendar(string username);

        /// <summary>
        /// Gets the documents.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="serviceId">The service identifier.</param>
        /// <param name="showAll">The show all.</param>
        /// <returns></returns>
        Task<MelviRix.Entities.Document.SeafarerDocumentEntity> GetDocuments(string username, int? serviceId, bool? showAll);

        /// <summary>
        /// Checks the document availability.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns></returns>
        Task<MelviRix.Entities.Document.SeafarerDocumentAvailabilityEntity> CheckDocumentAvailability(string url);

        /// <summary>
        /// Gets the document pdf.
        /// </summary>
        /// <param name="userID">The user identifier.</param>
        /// <param name="seafarerDocumentId">The seafarer document identifier.</param>
        /// <param name="isWithToken">if set to <c>true</c> [is with token].</param>
        /// <returns></returns>
        string GetDocumentPDF(string userID, string seafarerDocumentId, bool isWithToken = false);

        /// <summary>
        /// Gets the document per status by username.
        /// </summary>
        /// <returns></returns>
        Task<MelviRix.Entities.Document.SeafarerDocumentByStatusesEntity> GetDocumentPerStatusByUsername();

        /// <summary>
        /// Gets the list documents.
        /// </summary>
        /// <param name="documentTypeId">The document type identifier.</param>
        /// <returns></returns>
        Task<MelviRix.Entities.Document.DocumentsEntity> GetListDocuments(int? documentTypeId);

        /// <summary>
        /// Gets the list document types for applicant.
        /// </summary>
        /// <returns></returns>
        Task<MelviRix.Entities.Document.DocumentsEntity> GetListDocumentTypesForApplicant();

        /// <summary>
        /// Saves the document.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        Task<MelviRix.Entities.Document.DocumentsEntity> SaveDocument(Entities.Models.Documents.DocumentsAddModel model);

        /// <summary>
        /// Updates the document.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="ApplicantDocumentId">The applicant document identifier.</param>
        /// <returns></returns>
        Task<MelviRix.Entities.Document.DocumentsEntity> UpdateDocument(Entities.Models.Documents.DocumentsAddModel model, int? ApplicantDocumentId);


        /// <summary>
        /// Gets the documents per applicant.
        /// </summary>
        /// <returns></returns>
        Task<MelviRix.Entities.Document.DocumentsEntity> GetDocumentsPerApplicant(Entities.Models.Documents.DocumentsAddModel model);


        /// <summary>
        /// Gets the applicant document.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        Task<MelviRix.Entities.Document.DocumentEntity> GetApplicantDocument(Entities.Models.Documents.DocumentsAddModel model);


        /// <summary>
        /// Deletes the document.
        /// </summary>
        /// <param name="ApplicantDocumentId">The applicant document identifier.</param>
        /// <returns></returns>
        Task<MelviRix.Entities.Document.DocumentEntity> DeleteDocument(int? ApplicantDocumentId, Entities.Models.Documents.DocumentsAddModel model);

        /// <summary>
        /// Gets the applicant document URL.
        /// </summary>
        /// <param name="ApplicantDocumentId">The applicant document identifier.</param>
        /// <returns></returns>
        Entities.Document.ApplicantDocumentEntity GetApplicantDocumentUrl(string ApplicantDocumentId);

        /// <summary>
        /// Checks the applicant document availability.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns></returns>
        Task<Entities.Document.ApplicantDocumentAvailabilityEntity> CheckApplicantDocumentAvailability(string url);
    }
}
