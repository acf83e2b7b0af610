/*
 * Wraps the document endpoints of a remote service in async calls that return contract objects and
 * do not throw for server or parse failures. Each call builds a small request body, sends it with
 * PostRequestAsync or GetRequestAsync, reads the reply as text and deserializes it with Json.NET
 * into the contract type. Failures are turned into a StatusCode of -1, or into an unchanged
 * freshly built contract, rather than thrown. Two methods only build file URLs from the shared
 * documents base address and AccessToken. The two availability checks take one of those URLs and
 * ask the server whether the file can be fetched.
 */
using Newtonsoft.Json;
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.JsonSetting;
using MelviRix.APIService.Request;
using MelviRix.Entities.Models.Documents;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using MelviRix.APIService.Contracts.Document;

namespace MelviRix.APIService.DocumentService
{
    public class DocumentApiService : ApiServiceBase, IDocumentApiService
    {
        /// <summary>
        /// The userID is sent as the Username field of a dynamic body. A reply that parses is
        /// returned as the server sent it. A reply without a StatusCode member is treated as
        /// success and gets StatusCode 0.
        /// </summary>
        public async Task<SeafarerDocumentContract> GetDocumentsForCalendar(string userID)
        {
            // The contract is built up front so every catch has an object to mark with -1. If
            // anything fails before deserialization, this object is what the caller gets.
            SeafarerDocumentContract response = new SeafarerDocumentContract();

            try
            {
                string uri = string.Format("api/GetDocumentsForCalendar");

                dynamic OBJ = new ExpandoObject();
                OBJ.Username = userID;

                // A null result skips all parsing, so the caller receives the fresh contract
                // untouched rather than a -1.
                var httpWebRequest = await PostRequestAsync(uri, OBJ);

                if (httpWebRequest != null)
                {
                    try
                    {
                        var registrationResult = await httpWebRequest.ReadAsStringAsync();
                        // The response variable is replaced only if deserialization succeeds. If
                        // the read or the parse throws, the catch below marks the original fresh
                        // contract.
                        response = JsonConvert.DeserializeObject<SeafarerDocumentContract>(registrationResult);

                        // Every calls are passed by status code 0 when successful
                        if (!registrationResult.Contains("StatusCode"))
                            response.StatusCode = 0;
                    }
                    catch (Exception)
                    {
                        response.StatusCode = -1;
                    }
                }
            }
            catch (Exception)
            {
                response.StatusCode = -1;
            }
            return response;
        }

        /// <summary>
        /// Posts the service filter and showAll flag to the seafarer documents endpoint. It handles
        /// success and failure in the same way as GetDocumentsForCalendar.
        /// </summary>
        public async Task<SeafarerDocumentContract> GetDocuments(string userID, int? serviceId, bool? showAll = false)
        {
            SeafarerDocumentContract response = new SeafarerDocumentContract();

            try
            {
                string uri = string.Format("api/SeafarerDocuments");

                dynamic OBJ = new ExpandoObject();

                // Both nullable arguments always produce a key in the body: the value when one is
                // present, otherwise an explicit null. For example, serviceId 7 with the default
                // showAll gives serviceId 7 and showAll false, while serviceId null sends
                // serviceId as null.
                if (serviceId.HasValue)
                    OBJ.serviceId = serviceId.Value;
                else
                    OBJ.serviceId = null;

                if (showAll.HasValue)
                    OBJ.showAll = showAll.Value;
                else
                    OBJ.showAll = null;


                var httpWebRequest = await PostRequestAsync(uri, OBJ);

                if (httpWebRequest != null)
                {
                    try
                    {
                        var registrationResult = await httpWebRequest.ReadAsStringAsync();
                        response = JsonConvert.DeserializeObject<SeafarerDocumentContract>(registrationResult);

                        // Every calls are passed by status code 0 when successful
                        if (!registrationResult.Contains("StatusCode"))
                            response.StatusCode = 0;
                    }
                    catch (Exception)
                    {
                        response.StatusCode = -1;
                    }
                }
            }
            catch (Exception)
            {
                response.StatusCode = -1;
            }

            return response;
        }

        /// <summary>
        /// Builds the URL without any network call. The isWithToken flag alone decides the final
        /// query string.
        /// </summary>
        public string GetDocumentUrl(string userID, string seafarerDocumentId, bool isWithToken = false)
        {
            string url = SOLTAZOAppBaseDocumentsAddress + "api/SeafarerDocumentFile?username=" + userID + "&sfdocid=" + seafarerDocumentId + "&token=" + AccessToken;
            // With seafarerDocumentId "42" and isWithToken true, the result is the base address
            // followed by api/SeafarerDocumentFile?sfdocid=42&token= and the current AccessToken.
            // With false, it stops after sfdocid=42. Values are concatenated without URL encoding.
            if (isWithToken)
            {
                url = SOLTAZOAppBaseDocumentsAddress + "api/SeafarerDocumentFile?sfdocid=" + seafarerDocumentId + "&token=" + AccessToken;
            }
            else
            {
                url = SOLTAZOAppBaseDocumentsAddress + "api/SeafarerDocumentFile?sfdocid=" + seafarerDocumentId;
            }

            return url;
        }

        /// <summary>
        /// Takes a URL as produced by GetDocumentUrl and fetches it with GetRequestAsync(uri,
        /// false). The availability flag is derived from the reply, not taken from it.
        /// </summary>
        public async Task<SeafarerDocumentAvailabilityContract> CheckDocumentAvailability(string url)
        {
            SeafarerDocumentAvailabilityContract response = new SeafarerDocumentAvailabilityContract();
            // The url is passed to string.Format as a format string and is outside the try. A url
            // holding an unmatched brace therefore throws to the caller instead of returning
            // false.
            string uri = string.Format(url);
            try
            {
                var httpWebRequest = await GetRequestAsync(uri, false);
                string registrationResult = await httpWebRequest.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<SeafarerDocumentAvailabilityContract>(registrationResult);
            }
            catch
            {
                response.SeafarerDocumentAvailability = false;
                return response;
            }

            // A read reply's StatusCode decides: 0 marks the document as available.
            if (response.StatusCode == 0)
                response.SeafarerDocumentAvailability = true;
            else
                response.SeafarerDocumentAvailability = false;

            return response;
        }

        /// <summary>
        /// Fetches a JSON list of per-status entries and wraps it in a contract under Statuses. The
        /// server reply here is an array, not a contract object.
        /// </summary>
        public async Task<SeafarerDocumentByStatusesContract> GetDocumentPerStatusByUsername()
        {
            SeafarerDocumentByStatusesContract response = new SeafarerDocumentByStatusesContract();

            try
            {
                string uri = string.Format("api/GetDocumentPerStatusByUsername");
                var httpWebRequest = await GetRequestAsync(uri, false);

                if (httpWebRequest != null)
                {
                    try
                    {
                        var registrationResult = await httpWebRequest.ReadAsStringAsync();
                        // If the text is not a JSON array, deserialization throws and the inner
                        // catch sets StatusCode -1 with Statuses left unset.
                        List<SeafarerDocumentByStatusContract>  Statuses = JsonConvert.DeserializeObject<List<SeafarerDocumentByStatusContract>>(registrationResult);
                        response.Statuses = Statuses;

                        // Every calls are passed by status code 0 when successful
                        if (registrationResult.Contains("StatusCode"))
                        {
                            response.StatusCode = 0;
                            response.Message = "OK";
                        }
                            
                    }
                    catch
                    {
                        response.StatusCode = -1;
                    }
                }
            }
            catch (Exception)
            {
            }
            return response;
        }

        /// <summary>
        /// The document type id, possibly null, is wrapped in TestRequestKeyValuePair before
        /// posting.
        /// </summary>
        public async Task<DocumentsContract> GetListDocuments(int? DocumentTypeId)
        {
            DocumentsContract response = new DocumentsContract();
            try
            {
                string uri = string.Format("api/GetDocumentsList");

                TestRequestKeyValuePair<Nullable<System.Int32>> OBJ = new TestRequestKeyValuePair<Nullable<System.Int32>>(DocumentTypeId);

                var httpWebRequest = await PostRequestAsync(uri, OBJ);

                if (httpWebRequest != null)
                {
                    try
                    {
                        var registrationResult = await httpWebRequest.ReadAsStringAsync();
                        // This call and GetListDocumentTypesForApplicant parse with the serializer
                        // settings from JsonSettings. The other calls use Json.NET defaults, so a
                        // change to those settings affects only these two.
                        JsonSettings js = new JsonSettings();
                        response = JsonConvert.DeserializeObject<DocumentsContract>(registrationResult, js.jsonSerializerSettings());
                    }
                    catch
                    {
                        response.StatusCode = -1;
                    }
                }
            }
            catch (Exception)
            {
            }
            return response;
        }

        public async Task<DocumentsContract> GetListDocumentTypesForApplicant()
        {
            DocumentsContract response = new DocumentsContract();
            try
            {
                string uri = string.Format("api/GetDocumentTypesForApplicant");

                // An empty string is posted as the body, since this endpoint takes no parameters.
                var httpWebRequest = await PostRequestAsync(uri, string.Empty);

                if (httpWebRequest != null)
                {
                    try
                    {
                        var registrationResult = await httpWebRequest.ReadAsStringAsync();
                        JsonSettings js = new JsonSettings();
                        response = JsonConvert.DeserializeObject<DocumentsContract>(registrationResult, js.jsonSerializerSettings());
                    }
                    catch
                    {
                        response.StatusCode = -1;
                    }
                }
            }
            catch (Exception)
            {

            }
            return response;
        }

        /// <summary>
        /// Posts a new document built from the given model and returns the server's contract. Both
        /// inner and outer failures give StatusCode -1.
        /// </summary>
        public async Task<DocumentsContract> SaveDocument(DocumentsAddModel model)
        {
            DocumentsContract response = new DocumentsContract();
            try
            {
                string uri = string.Format("api/SaveDocument");

                // Only the listed fields are copied into the body. ApplicantDocumentId and
                // PreviousValue, which UpdateDocument sends, are left at their defaults here. A
                // null model throws at this step and yields -1.
                var OBJ = new DocumentsAddModel()
                {
                    Filename = model.Filename,
                    DocumentTypeID = model.DocumentTypeID,
                    DocumentID = model.DocumentID,
                    DocumentCountryId = model.DocumentCountryId,
                    ValidityDateFrom = model.ValidityDateFrom,
                    ValidityDateTo = model.ValidityDateTo,
                    ApplicantId = model.ApplicantId,
                    FileData = model.FileData,
                    OfficeID = model.OfficeID,
                    InstitutionID = model.InstitutionID,
                    RankId = model.RankId,
                    Result = model.Result,
                    Status = model.Status,
                    IdentificationNumber = model.IdentificationNumber,
                    CurrentValue = model.CurrentValue
                };

                var httpWebRequest = await PostRequestAsync(uri, OBJ);

                if (httpWebRequest != null)
                {
                    try
                    {
                        var registrationResult = await httpWebRequest.ReadAsStringAsync();
                        response = JsonConvert.DeserializeObject<DocumentsContract>(registrationResult);
                    }
                    catch
                    {
                        response.StatusCode = -1;
                    }
                }
            }
            catch (Exception)
            {
                response.StatusCode = -1;
            }
            return response;
        }

        /// <summary>
        /// Same flow as SaveDocument, but aimed at the update endpoint, and it also sends
        /// PreviousValue.
        /// </summary>
        public async Task<DocumentsContract> UpdateDocument(DocumentsAddModel model, Nullable<Int32> ApplicantDocumentId)
        {
            DocumentsContract response = new DocumentsContract();
            try
            {
                string uri = string.Format("api/UpdateDocument");

                var OBJ = new DocumentsAddModel()
                {
                    ApplicantId = model.ApplicantId,
                    ApplicantDocumentId = ApplicantDocumentId,
                    Filename = model.Filename,
                    DocumentTypeID = model.DocumentTypeID,
                    DocumentID = model.DocumentID,
                    DocumentCountryId = model.DocumentCountryId,
                    ValidityDateFrom = model.ValidityDateFrom,
                    ValidityDateTo = model.ValidityDateTo,
                    FileData = model.FileData,
                    OfficeID = model.OfficeID,
                    InstitutionID = model.InstitutionID,
                    RankId = model.RankId,
                    Result = model.Result,
                    Status = model.Status,
                    IdentificationNumber = model.IdentificationNumber,
                    PreviousValue = model.PreviousValue,
                    CurrentValue = model.CurrentValue
                };

                var httpWebRequest = await PostRequestAsync(uri, OBJ);

                if (httpWebRequest != null)
                {
                    try
                    {
                        var registrationResult = await httpWebRequest.ReadAsStringAsync();
                        response = JsonConvert.DeserializeObject<DocumentsContract>(registrationResult);
                    }
                    catch
                    {
                        response.StatusCode = -1;
                    }
                }
            }
            catch (Exception)
            {
                response.StatusCode = -1;
            }
            return response;
        }

        /// <summary>
        /// Only ApplicantId is taken from the model, so the server filters by applicant alone.
        /// Outer failures are swallowed and return the fresh contract.
        /// </summary>
        public async Task<DocumentsContract> GetDocumentsPerApplicant(DocumentsAddModel model)
        {
            DocumentsContract response = new DocumentsContract();
            try
            {
                string uri = string.Format("api/GetDocumentsPerApplicant");

                var OBJ = new DocumentsAddModel()
                {
                    ApplicantId = model.ApplicantId
                };

                var httpWebRequest = await PostRequestAsync(uri, OBJ);

                if (httpWebRequest != null)
                {
                    try
                    {
                        var registrationResult = await httpWebRequest.ReadAsStringAsync();
                        response = JsonConvert.DeserializeObject<DocumentsContract>(registrationResult);
                    }
                    catch
                    {
                        response.StatusCode = -1;
                    }
                }
            }
            catch (Exception)
            {

            }
            return response;
        }

        /// <summary>
        /// Sends only ApplicantDocumentId to fetch one applicant document, parsed into a single
        /// DocumentContract rather than the list contract.
        /// </summary>
        public async Task<DocumentContract> GetApplicantDocument(DocumentsAddModel model)
        {
            DocumentContract response = new DocumentContract();
            try
            {
                string uri = string.Format("api/GetApplicantDocument");

                var OBJ = new DocumentsAddModel()
                {
                    ApplicantDocumentId = model.ApplicantDocumentId
                };

                var httpWebRequest = await PostRequestAsync(uri, OBJ);

                if (httpWebRequest != null)
                {
                    try
                    {
                        var registrationResult = await httpWebRequest.ReadAsStringAsync();
                        response = JsonConvert.DeserializeObject<DocumentContract>(registrationResult);
                    }
                    catch
                    {
                        response.StatusCode = -1;
                    }
                }
            }
            catch (Exception)
            {

            }
            return response;
        }

        /// <summary>
        /// The id argument and the model's CurrentValue form the whole delete request. Failures at
        /// either level give StatusCode -1.
        /// </summary>
        public async Task<DocumentContract> DeleteDocument(Nullable<Int32> ApplicantDocumentId, DocumentsAddModel model)
        {
            DocumentContract response = new DocumentContract();
            try
            {
                string uri = string.Format("api/DeleteDocument");

                // An anonymous object keeps the body to the id and CurrentValue. model must not be
                // null, or the resulting exception yields a contract with StatusCode -1.
                var OBJ = new { ApplicantDocumentId = ApplicantDocumentId, CurrentValue = model.CurrentValue };

                var httpWebRequest = await PostRequestAsync(uri, OBJ);

                if (httpWebRequest != null)
                {
                    try
                    {
                        var registrationResult = await httpWebRequest.ReadAsStringAsync();
                        response = JsonConvert.DeserializeObject<DocumentContract>(registrationResult);
                    }
                    catch
                    {
                        response.StatusCode = -1;
                    }
                }
            }
            catch (Exception)
            {
                response.StatusCode = -1;
            }
            return response;
        }

        /// <summary>
        /// Builds the applicant file URL synchronously and reports StatusCode 0 without contacting
        /// the server. Whether the file exists is left to CheckApplicantDocumentAvailability.
        /// </summary>
        public ApplicantDocumentContract GetApplicantDocumentUrl(string applicantDocumentId)
        {
            ApplicantDocumentContract _response = new ApplicantDocumentContract();

            // Both the base address and AccessToken are read through the ApiServiceBase type name.
            // The token is embedded in the URL in plain text, for example
            // ApplicantDocumentID=15&token= followed by the token value.
            _response.URL = MelviRix.APIService.Base.ApiServiceBase.SOLTAZOAppBaseDocumentsAddress + "api/GetApplicantDocumentFile?ApplicantDocumentID=" + applicantDocumentId + "&token=" + MelviRix.APIService.Base.ApiServiceBase.AccessToken;

            _response.StatusCode = 0;

            return _response;
        }

        /// <summary>
        /// Mirrors CheckDocumentAvailability for applicant files, with the same brace-in-url
        /// behavior from string.Format before the try.
        /// </summary>
        public async Task<ApplicantDocumentAvailabilityContract> CheckApplicantDocumentAvailability(string url)
        {
            ApplicantDocumentAvailabilityContract response = new ApplicantDocumentAvailabilityContract();
            string uri = string.Format(url);
            try
            {
                var httpWebRequest = await GetRequestAsync(uri, false);
                string registrationResult = await httpWebRequest.ReadAsStringAsync();
                response = JsonConvert.DeserializeObject<ApplicantDocumentAvailabilityContract>(registrationResult);
            }
            catch
            {
                response.ApplicantDocumentAvailability = false;
                return response;
            }

            // Same rule as the seafarer check: a read reply's StatusCode decides.
            if (response.StatusCode == 0)
                response.ApplicantDocumentAvailability = true;
            else
                response.ApplicantDocumentAvailability = false;

            return response;
        }
    }
}
