/*
 * Declares document calls for two groups. Seafarer documents are listed by user and service or by
 * status, and applicant documents are listed, saved, updated, read and deleted. URLs for single
 * documents are built synchronously as strings, and separate asynchronous calls check whether a
 * URL is available.
 */
using Newtonsoft.Json.Linq;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.Applicant;
using MelviRix.APIService.Contracts.Document;
using MelviRix.Entities;
using MelviRix.Entities.Models.Documents;
using System.Threading.Tasks;

namespace MelviRix.APIService.DocumentService
{
    public interface IDocumentApiService
    {
        Task<SeafarerDocumentContract> GetDocumentsForCalendar(string userID);

        Task<SeafarerDocumentContract> GetDocuments(string userID, int? serviceId, bool? showAll);

        /// <summary>
        /// isWithToken defaults to false; optional defaults are compiled into each caller, so
        /// changing it requires rebuilding callers.
        /// </summary>
        string GetDocumentUrl(string userID, string seafarerDocumentId, bool isWithToken = false);

        Task<SeafarerDocumentAvailabilityContract> CheckDocumentAvailability(string url);

        Task<SeafarerDocumentByStatusesContract> GetDocumentPerStatusByUsername();

        Task<DocumentsContract> GetListDocuments(int? DocumentTypeId);
        Task<DocumentsContract> GetListDocumentTypesForApplicant();
        /// <summary>
        /// DocumentsAddModel is the input for saving, updating, listing, reading and deleting
        /// applicant documents.
        /// </summary>
        Task<DocumentsContract> SaveDocument(DocumentsAddModel model);
        Task<DocumentsContract> UpdateDocument(DocumentsAddModel model, int? ApplicantDocumentId);

        Task<DocumentsContract> GetDocumentsPerApplicant(DocumentsAddModel model);
        Task<DocumentContract> GetApplicantDocument(DocumentsAddModel model);

        Task<DocumentContract> DeleteDocument(int? ApplicantDocumentId, DocumentsAddModel model);

        ApplicantDocumentContract GetApplicantDocumentUrl(string ApplicantDocumentId);

        Task<ApplicantDocumentAvailabilityContract> CheckApplicantDocumentAvailability(string url);
    }
}
