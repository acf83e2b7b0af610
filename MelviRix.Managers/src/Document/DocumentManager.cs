/*
 * Wraps the document API service for the app's callers: each method checks connectivity through
 * the base class, calls the matching service method, and maps the returned contract onto an entity
 * with the shared mapper. Results report outcome through StatusCode, but the codes differ by
 * group. The calendar, list and per-status methods use 0 for an "OK" message, 100 offline and 101
 * on any exception. The applicant document methods use 2 offline, and the availability checks use
 * -1. Only those three methods catch exceptions; in the rest, service or mapping failures reach
 * the caller, and the two URL methods run synchronously.
 */
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.Document;
using MelviRix.APIService.DocumentService;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities;
using MelviRix.Entities.Document;
using MelviRix.Entities.Models.Documents;
using Plugin.Connectivity.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace MelviRix.Managers.Document
{
    /// <summary>
    /// Document Concrete Manager
    /// </summary>
    public class DocumentManager : ManagerBase, IDocumentManager
    {
        /// <summary>
        /// The only state this manager holds; it is set once in the constructor and every call is
        /// delegated to it.
        /// </summary>
        private IDocumentApiService _documentService;


        /// <summary>
        /// Connectivity and mapper go to ManagerBase, which supplies the IsInternetAvailable check
        /// and the Mapper used by the other methods.
        /// </summary>
        public DocumentManager(INetworkConnectivity networkConnectivity, IServiceEntityMapper mapper, IDocumentApiService documentService)
            : base(networkConnectivity, mapper)
        {
            _documentService = documentService;
        }


        /// <summary>
        /// For Calendar List of Documents.
        /// </summary>
        /// <returns></returns>
        public async Task<SeafarerDocumentEntity> GetDocumentsForCalendar(string username)
        {
            // Created up front so the offline and failure branches always have an entity to
            // return.
            var entity = new SeafarerDocumentEntity();

            var contract = new SeafarerDocumentContract();

            try
            {
                if (IsInternetAvailable())
                {
                    contract = await _documentService.GetDocumentsForCalendar(username);
                    entity = Mapper.Map<SeafarerDocumentEntity>(contract);

                    // Only an exact, case-sensitive "OK" sets 0. Any other message, such as "ok"
                    // or an error text, leaves StatusCode as the mapper copied it from the
                    // contract.
                    if (entity.Message == "OK")
                        entity.StatusCode = 0;
                }
                else
                {
                    // Offline, the service is never called and the caller gets an empty entity
                    // carrying only the code.
                    entity.StatusCode = 100;
                }
            }
            catch (Exception)
            {
                // Any exception from the service call or the mapping gives 101; the entity
                // returned then is the one built before the failure, or a fresh empty one if the
                // call threw before mapping or the mapping gave none.
                entity = entity ?? new SeafarerDocumentEntity();
                entity.StatusCode = 101;
            }
            return entity;
        }

        /// <summary>
        /// Get list of Documents.
        /// </summary>
        /// <returns></returns>
        public async Task<SeafarerDocumentEntity> GetDocuments(string username, int? serviceId, bool? showAll)
        {
            var entity = new SeafarerDocumentEntity();

            var contract = new SeafarerDocumentContract();

            try
            {
                if (IsInternetAvailable())
                {
                    // serviceId and showAll are forwarded unchanged, nulls included.
                    contract = await _documentService.GetDocuments(username, serviceId, showAll);
                    entity = Mapper.Map<SeafarerDocumentEntity>(contract);

                    // Same rule as the calendar method: only an exact "OK" message overrides the
                    // mapped status with 0.
                    if (entity.Message == "OK")
                        entity.StatusCode = 0;
                }
                else
                {
                    entity.StatusCode = 100;
                }
            }
            catch (Exception)
            {
                // The code is set on whichever entity was assigned when the exception arose, which
                // is the fresh empty one if the service call itself threw.
                entity.StatusCode = 101;
            }
            return entity;
        }

        /// <summary>
        /// Check availability of document.
        /// </summary>
        /// <returns></returns>
        public async Task<SeafarerDocumentAvailabilityEntity> CheckDocumentAvailability(string url)
        {
            var entity = new SeafarerDocumentAvailabilityEntity();

            var contract = new SeafarerDocumentAvailabilityContract();

            // There is no try/catch here, so an exception from the availability call or the
            // mapping propagates to the caller.
            if (IsInternetAvailable())
            {
                contract = await _documentService.CheckDocumentAvailability(url);
                // When online, StatusCode comes only from the mapped contract; nothing here
                // overrides it.
                entity = Mapper.Map<SeafarerDocumentAvailabilityEntity>(contract);
            }
            else
            {
                // -1 marks the offline case here, not the 100 used by the list methods, so callers
                // must check codes per method.
                entity.StatusCode = -1;
            }
            return entity;
        }

        /// <summary>
        /// Return url of document
        /// </summary>
        /// <param name="userID">string</param>
        /// <param name="seafarerDocumentId">string</param>
        /// <param name="isWithToken">bool</param>
        /// <returns></returns>
        public string GetDocumentPDF(string userID, string seafarerDocumentId, bool isWithToken = false)
        {
            // No connectivity check and no mapping: the URL is built by the service and
            // isWithToken is forwarded as given, false by default.
            return _documentService.GetDocumentUrl(userID, seafarerDocumentId, isWithToken);                       
        }


        /// <summary>
        /// Get Document Per Status By Username
        /// </summary>
        /// <returns></returns>
        public async Task<SeafarerDocumentByStatusesEntity> GetDocumentPerStatusByUsername()
        {
            var entity = new SeafarerDocumentByStatusesEntity();

            var contract = new SeafarerDocumentByStatusesContract();

            try
            {
                if (IsInternetAvailable())
                {
                    // No username is passed; the service call takes no arguments.
                    contract = await _documentService.GetDocumentPerStatusByUsername();
                    entity = Mapper.Map<SeafarerDocumentByStatusesEntity>(contract);

                    if (entity.Message == "OK")
                        entity.StatusCode = 0;
                }
                else
                {
                    entity.StatusCode = 100;
                }
            }
            catch (Exception)
            {
                // Like GetDocuments, an exception from the call or mapping sets 101 on the entity
                // held at that moment.
                entity.StatusCode = 101;
            }
            return entity;
        }

        /// <summary>
        /// Get List of Documents
        /// </summary>
        /// <param name="DocumentTypeId"></param>
        /// <returns></returns>
        public async Task<DocumentsEntity> GetListDocuments(int? DocumentTypeId)
        {
            DocumentsEntity entity = new DocumentsEntity();

            DocumentsContract contract = new DocumentsContract();

            // No exception handling in this group; failures from the service or mapper reach the
            // caller.
            if (IsInternetAvailable())
            {

                contract = await _documentService.GetListDocuments(DocumentTypeId);
                entity = Mapper.Map<DocumentsEntity>(contract);
                // 0 is set whenever the call returns, whatever the mapped contract said,
                // overwriting any status it carried.
                entity.StatusCode = 0;
            }
            else
            {
                // Offline in the applicant document methods is reported as 2 on an otherwise empty
                // entity.
                entity.StatusCode = 2;
            }


            return entity;
        }

        /// <summary>
        /// Get List of Document Types for Applicant
        /// </summary>
        /// <returns></returns>
        public async Task<DocumentsEntity> GetListDocumentTypesForApplicant()
        {
            DocumentsEntity entity = new DocumentsEntity();

            DocumentsContract contract = new DocumentsContract();

            if (IsInternetAvailable())
            {

                contract = await _documentService.GetListDocumentTypesForApplicant();
                entity = Mapper.Map<DocumentsEntity>(contract);
                // As in GetListDocuments, any returned response is marked 0 regardless of its
                // content.
                entity.StatusCode = 0;
            }
            else
            {
                entity.StatusCode = 2;
            }


            return entity;
        }

        /// <summary>
        /// Save Document
        /// </summary>
        /// <param name="model">DocumentsAddModel</param>
        /// <returns></returns>
        public async Task<DocumentsEntity> SaveDocument(DocumentsAddModel model)
        {
            DocumentsEntity entity = new DocumentsEntity();

            DocumentsContract contract = new DocumentsContract();

            if (IsInternetAvailable())
            {

                contract = await _documentService.SaveDocument(model);
                // Unlike the two list methods, no 0 is forced, so the status is whatever the
                // mapped contract carries.
                entity = Mapper.Map<DocumentsEntity>(contract);
            }
            else
            {
                entity.StatusCode = 2;
            }


            return entity;
        }

        /// <summary>
        /// Update Document
        /// </summary>
        /// <param name="model">DocumentsAddModel</param>
        /// <param name="ApplicantDocumentId">nullable int</param>
        /// <returns></returns>
        public async Task<DocumentsEntity> UpdateDocument(DocumentsAddModel model, int? ApplicantDocumentId)
        {
            DocumentsEntity entity = new DocumentsEntity();

            DocumentsContract contract = new DocumentsContract();

            if (IsInternetAvailable())
            {

                // ApplicantDocumentId is passed alongside the model, null included, for the
                // service to identify the record.
                contract = await _documentService.UpdateDocument(model, ApplicantDocumentId);
                entity = Mapper.Map<DocumentsEntity>(contract);
            }
            else
            {
                entity.StatusCode = 2;
            }


            return entity;
        }

        /// <summary>
        /// Get Documents per Applicant
        /// </summary>
        /// <param name="model">DocumentsAddModel</param>
        /// <returns></returns>
        public async Task<DocumentsEntity> GetDocumentsPerApplicant(DocumentsAddModel model)
        {
            DocumentsEntity entity = new DocumentsEntity();

            DocumentsContract contract = new DocumentsContract();

            if (IsInternetAvailable())
            {

                contract = await _documentService.GetDocumentsPerApplicant(model);
                entity = Mapper.Map<DocumentsEntity>(contract);

                // Guarantees response is non-null on the online path so callers can read it
                // without a check. The offline path leaves it as a new DocumentsEntity has it.
                if (entity.response == null)
                {
                    entity.response = new BaseEntity();
                }
            }
            else
            {
                entity.StatusCode = 2;
            }


            return entity;
        }

        /// <summary>
        /// Get Applicant Document using Applicant Document Id
        /// </summary>
        /// <param name="model">DocumentsAddModel</param>
        /// <returns></returns>
        public async Task<DocumentEntity> GetApplicantDocument(DocumentsAddModel model)
        {
            DocumentEntity entity = new DocumentEntity();

            DocumentContract contract = new DocumentContract();

            if (IsInternetAvailable())
            {

                contract = await _documentService.GetApplicantDocument(model);
                entity = Mapper.Map<DocumentEntity>(contract);

                // If the mapper yields null, the caller gets an empty entity with 4 instead of
                // null, keeping the online result non-null.
                if ( entity == null)
                {
                    entity = new DocumentEntity();
                    entity.StatusCode = 4;
                }
                
            }
            else
            {
                // Offline returns the empty entity with 2, matching the other applicant document
                // methods.
                entity.StatusCode = 2;
            }


            return entity;
        }

        /// <summary>
        /// Delete Document by its id
        /// </summary>
        /// <param name="ApplicantDocumentId">nullable int</param>
        /// <param name="model">DocumentsAddModel</param>
        /// <returns></returns>
        public async Task<DocumentEntity> DeleteDocument(int? ApplicantDocumentId, DocumentsAddModel model)
        {
            DocumentEntity entity = new DocumentEntity();

            DocumentContract contract = new DocumentContract();

            if (IsInternetAvailable())
            {

                // Arguments go id first, then model, which is the reverse of the UpdateDocument
                // order.
                contract = await _documentService.DeleteDocument(ApplicantDocumentId,model);
                entity = Mapper.Map<DocumentEntity>(contract);
            }
            else
            {
                entity.StatusCode = 2;
            }


            return entity;
        }

        /// <summary>
        /// return url of Applicant document e.g. Passport
        /// </summary>
        /// <param name="ApplicantDocumentId"></param>
        /// <returns></returns>
        public ApplicantDocumentEntity GetApplicantDocumentUrl(string ApplicantDocumentId)
        {

            // This method is synchronous, and so is the service call it makes.
            var entity = new ApplicantDocumentEntity();
            var contract = new ApplicantDocumentContract();

            // There is no else branch: offline, the caller gets a fresh empty entity with
            // StatusCode never set, unlike every other connectivity-checked method here.
            if (IsInternetAvailable())
            {
                contract = _documentService.GetApplicantDocumentUrl(ApplicantDocumentId);
                entity = Mapper.Map<ApplicantDocumentEntity>(contract);
            }

            return entity;
        }
        /// <summary>
        /// Check Applicant Document Availability
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public async Task<ApplicantDocumentAvailabilityEntity> CheckApplicantDocumentAvailability(string url)
        {
            var entity = new ApplicantDocumentAvailabilityEntity();

            var contract = new ApplicantDocumentAvailabilityContract();

            if (IsInternetAvailable())
            {
                contract = await _documentService.CheckApplicantDocumentAvailability(url);
                entity = Mapper.Map<ApplicantDocumentAvailabilityEntity>(contract);
            }
            else
            {
                // Offline gives -1, the same code as CheckDocumentAvailability; online, the status
                // comes only from the mapped contract, and exceptions propagate.
                entity.StatusCode = -1;
            }
            return entity;
        }
    }
}
