// Stands in for the company's back end: the seafarer's documents and those a service needs, the applicant's documents, and their files.
using System;
using System.Collections.Generic;
using System.Linq;
using MelviRix.APIService;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.Document;
using MelviRix.Entities;
using MelviRix.Entities.Models.Documents;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    /// <summary>
    /// A document the seafarer holds. TypeCode: CER certificate, CBT, CRS course, OCS offshore
    /// course, EMP employment, INT internal, MED medical, PAS passport, SMB seaman's book, SPE
    /// special competency, TST test, VIS visa.
    /// </summary>
    public class SeafarerDocument
    {
        public int SeafarerDocumentId { get; set; }
        public string Username { get; set; }
        public string DocumentName { get; set; }
        public string DocumentIdNumber { get; set; }
        public string DocumentCountry { get; set; }
        public DateTime? ValidityDateFrom { get; set; }
        public DateTime? ValidityDateTo { get; set; }
        public string TypeCode { get; set; }
        public string Total_Score { get; set; }
        public string Total_Completed { get; set; }
        public string TestResult { get; set; }
        public DateTime? CourseStartDate { get; set; }
        public DateTime? CourseEndDate { get; set; }
        public bool Seen { get; set; }

        /// <summary>0 valid, 1 expiring within 90 days, 2 expired.</summary>
        public int Status => ValidityDateTo == null || ValidityDateTo.Value.Date >= DateTime.Today.AddDays(90) ? 0 : ValidityDateTo.Value.Date >= DateTime.Today ? 1 : 2;
    }

    /// <summary>A document a service needs, by name and type.</summary>
    public class RequiredDocument
    {
        public int ServiceId { get; set; }
        public string DocumentName { get; set; }
        public string TypeCode { get; set; }
    }

    public partial class Store
    {
        public List<SeafarerDocument> SeafarerDocuments { get; set; } = new List<SeafarerDocument>();
        public List<RequiredDocument> RequiredDocuments { get; set; } = new List<RequiredDocument>();
        /// <summary>The applicants' documents, as the app sends them (ApplicantId is the applicant number).</summary>
        public List<DocumentsAddModel> ApplicantDocuments { get; set; } = new List<DocumentsAddModel>();
    }

    public static class Documents
    {
        static readonly string[] StatusNames = { "Valid", "SoonToExpire", "Expired", "Missing" };

        public static void Map(WebApplication app, Store store)
        {
            // Body {serviceId, showAll}: the documents a service needs (3 for the missing ones), or
            // all the token's user's documents; either way with the current and planned service.
            app.Serve(store, "api/SeafarerDocuments", true, c => Api.Ok(SeafarerDocuments(store, c.User, c.Int("serviceId"))));

            app.Serve(store, "api/GetDocumentsForCalendar", true, c => Api.Ok(SeafarerDocuments(store, c.User, null)));

            // A bare array counted by status; the client wants the text "StatusCode" in it.
            app.Serve(store, "api/GetDocumentPerStatusByUsername", true, c =>
            {
                var counts = new JArray();
                foreach (var group in store.SeafarerDocuments.Where(d => d.Username == c.User.Username).GroupBy(d => d.Status).OrderBy(g => g.Key))
                {
                    var item = JObject.FromObject(new SeafarerDocumentByStatusContract { Status = StatusNames[group.Key], DocumentCount = group.Count() });
                    item["StatusCode"] = 0;
                    counts.Add(item);
                }
                return counts;
            });

            // The documents not yet opened, counted by type.
            app.Serve(store, "api/GetNewDocumentsByUsername", true, c =>
            {
                var unseen = store.SeafarerDocuments.Where(d => d.Username == c.User.Username && !d.Seen).ToList();
                return Api.Ok(new NewDocumentsCountContract
                {
                    response = unseen.GroupBy(d => d.TypeCode).Select(g => new Response { Type = g.Key, DocumentCOunt = g.Count(), Count = g.Count(), Username = c.User.Username, StatusCode = 0, Message = "OK" }).ToList(),
                    list = unseen.Select(d => new list { ResultID = d.SeafarerDocumentId, ServiceStatusId = d.Status }).ToList()
                });
            });

            app.Serve(store, "api/SeafarerDocumentFile", true, c =>
            {
                var document = store.SeafarerDocuments.FirstOrDefault(d => d.Username == c.User.Username && d.SeafarerDocumentId.ToString() == c.Query("sfdocid"));
                if (document != null && !c.TokenInHeader)
                {
                    document.Seen = true;
                }
                return Api.File(c, new SeafarerDocumentAvailabilityContract { SeafarerDocumentAvailability = document != null }, "document", document == null ? null : (Func<string[]>)(() => new[]
                {
                    document.DocumentName,
                    $"{c.User.FirstName} {c.User.LastName}, seafarer {c.User.SeafarerNo}",
                    "Number: " + document.DocumentIdNumber,
                    "Issued in: " + document.DocumentCountry,
                    $"Valid from {document.ValidityDateFrom:yyyy-MM-dd} to {(document.ValidityDateTo == null ? "no end" : document.ValidityDateTo.Value.ToString("yyyy-MM-dd"))}",
                    "Status: " + StatusNames[document.Status]
                }));
            });

            // The token's applicant's documents (body DocumentsAddModel, or {"id"} from the job
            // board); 28 when there are none.
            app.Serve(store, "api/GetDocumentsPerApplicant", true, c =>
            {
                var documents = Own(store, c.User).Select(d => Contract(store, d, false)).ToList();
                var code = documents.Count == 0 ? 28 : 0;
                var message = code == 0 ? "OK" : "No documents";
                return Api.Reply(new DocumentsContract { result = documents, results = documents }, code, message);
            });

            app.Serve(store, "api/GetApplicantDocument", true, c =>
            {
                var document = Own(store, c.User).FirstOrDefault(d => d.ApplicantDocumentId == c.Int("ApplicantDocumentId"));
                if (document == null)
                {
                    return Api.Reply(new DocumentContract(), 102, "No such document");
                }
                return Contract(store, document, true);
            });

            app.Serve(store, "api/SaveDocument", true, c => Save(store, c, false));
            app.Serve(store, "api/UpdateDocument", true, c => Save(store, c, true));

            // Body {ApplicantDocumentId, CurrentValue}.
            app.Serve(store, "api/DeleteDocument", true, c =>
            {
                var id = c.Int("ApplicantDocumentId");
                var removed = store.ApplicantDocuments.RemoveAll(d => d.ApplicantId == c.User.ApplicantNo?.ToString() && d.ApplicantDocumentId == id);
                var code = removed == 0 ? 102 : 0;
                return Api.Reply(new DocumentContract(), code, code == 0 ? "OK" : "No such document");
            });

            // The file as the applicant sent it (PDF or picture), or a PDF of the record.
            app.Serve(store, "api/GetApplicantDocumentFile", true, c =>
            {
                var document = Own(store, c.User).FirstOrDefault(d => d.ApplicantDocumentId.ToString() == c.Query("ApplicantDocumentID"));
                var check = new ApplicantDocumentAvailabilityContract { ApplicantDocumentAvailability = document != null };
                if (document?.FileData != null && document.FileData.Length > 0 && !c.TokenInHeader)
                {
                    return new Raw { Bytes = document.FileData, ContentType = FileType(document.Filename) };
                }
                return Api.File(c, check, "document", document == null ? null : (Func<string[]>)(() => new[]
                {
                    Contract(store, document, false).DocumentTitle,
                    $"{c.User.FirstName} {c.User.LastName}, applicant {c.User.ApplicantNo}",
                    "Number: " + document.IdentificationNumber,
                    $"Valid from {document.ValidityDateFrom:yyyy-MM-dd} to {document.ValidityDateTo:yyyy-MM-dd}"
                }));
            });
        }

        static SeafarerDocumentContract SeafarerDocuments(Store store, User user, int? serviceId)
        {
            var held = store.SeafarerDocuments.Where(d => d.Username == user.Username).ToList();
            var current = store.SeaServices.FirstOrDefault(s => s.Username == user.Username && s.ServiceType == "C" && s.Vessel != null);
            var planned = store.SeaServices.Where(s => s.Username == user.Username && s.ServiceType == "P" && s.Vessel != null).OrderBy(s => s.ServiceFrom).FirstOrDefault();
            var result = new SeafarerDocumentContract
            {
                ListType = serviceId == null ? "All" : "Service",
                CurrentServiceId = current?.ServiceId,
                CurrentServiceVessel = current?.Vessel,
                PlannedServiceId = planned?.ServiceId,
                PlannedServiceVessel = planned?.Vessel
            };
            if (serviceId == null)
            {
                result.SeafarerDocumentStatuses = held.OrderBy(d => d.ValidityDateTo ?? DateTime.MaxValue).Select(Status).ToList();
                return result;
            }
            foreach (var required in store.RequiredDocuments.Where(r => r.ServiceId == serviceId))
            {
                var document = held.Where(d => d.DocumentName == required.DocumentName).OrderByDescending(d => d.ValidityDateTo ?? DateTime.MaxValue).FirstOrDefault();
                result.SeafarerDocumentStatuses.Add(document != null ? Status(document) : new SeafarerDocumentStatusContract { DocumentName = required.DocumentName, TypeCode = required.TypeCode, DocumentStatus = 3 });
            }
            return result;
        }

        static SeafarerDocumentStatusContract Status(SeafarerDocument d) => new SeafarerDocumentStatusContract
        {
            SeafarerDocumentId = d.SeafarerDocumentId,
            DocumentName = d.DocumentName,
            DocumentIdNumber = d.DocumentIdNumber,
            DocumentCountry = d.DocumentCountry,
            ValidityDateFrom = d.ValidityDateFrom,
            ValidityDateTo = d.ValidityDateTo,
            TypeCode = d.TypeCode,
            DocumentStatus = d.Status,
            Total_Score = d.Total_Score,
            Total_Completed = d.Total_Completed,
            TestResult = d.TestResult,
            CourseStartDate = d.CourseStartDate,
            CourseEndDate = d.CourseEndDate
        };

        internal static IEnumerable<DocumentsAddModel> Own(Store store, User user) =>
            store.ApplicantDocuments.Where(d => user.ApplicantNo != null && d.ApplicantId == user.ApplicantNo.ToString());

        static DocumentContract Contract(Store store, DocumentsAddModel d, bool withFile)
        {
            var type = store.DocumentTypes.FirstOrDefault(t => t.DocumentTypeId == d.DocumentTypeID);
            return new DocumentContract
            {
                ApplicantDocumentId = d.ApplicantDocumentId,
                DocumentId = d.DocumentID,
                DocumentTitle = store.Documents.FirstOrDefault(x => x.DocumentId == d.DocumentID)?.DocumentTitle,
                DocumentTypeId = d.DocumentTypeID,
                DocumentType = type?.DocumentType,
                DocumentTypeCode = type?.DocumentTypeCode,
                DocumentTypeName = type?.DocumentTypeName,
                CountryId = d.DocumentCountryId,
                CountryName = store.Country(d.DocumentCountryId)?.CountryName,
                Filename = d.Filename,
                FileData = withFile ? d.FileData : null,
                ValidityDateFrom = d.ValidityDateFrom,
                ValidityDateTo = d.ValidityDateTo,
                IdentificationNumber = d.IdentificationNumber,
                RankId = d.RankId,
                RankName = store.Ranks.FirstOrDefault(r => r.RankId == d.RankId)?.RankName,
                OfficeID = d.OfficeID,
                Location = store.Offices.FirstOrDefault(o => o.OfficeID == d.OfficeID)?.Location,
                Status = d.Status,
                Result = d.Result,
                InstitutionID = d.InstitutionID,
                InstitutionName = store.Institutions.FirstOrDefault(i => i.InstitutionID == d.InstitutionID)?.InstitutionName,
                response = Api.Status(0, "OK"),
                StatusCode = 0,
                Message = "OK"
            };
        }

        /// <summary>Body DocumentsAddModel: a new document of the token's applicant, or a change to one.</summary>
        static DocumentsContract Save(Store store, Call c, bool update)
        {
            var model = c.As<DocumentsAddModel>();
            if (c.User.ApplicantNo == null)
            {
                return Failed(1, "Not an applicant");
            }
            if (!store.DocumentTypes.Any(t => t.DocumentTypeId == model.DocumentTypeID) || !store.Documents.Any(d => d.DocumentId == model.DocumentID && d.DocumentTypeId == model.DocumentTypeID))
            {
                return Failed(1, "Unknown document");
            }
            if (model.ValidityDateFrom != null && model.ValidityDateTo != null && model.ValidityDateTo < model.ValidityDateFrom)
            {
                return Failed(1, "Expiry before issue");
            }
            model.ApplicantId = c.User.ApplicantNo.ToString();
            if (update)
            {
                int index = store.ApplicantDocuments.FindIndex(d => d.ApplicantId == model.ApplicantId && d.ApplicantDocumentId == model.ApplicantDocumentId);
                if (index < 0)
                {
                    return Failed(102, "No such document");
                }
                if (model.FileData == null || model.FileData.Length == 0)
                {
                    model.FileData = store.ApplicantDocuments[index].FileData;
                    model.Filename = model.Filename ?? store.ApplicantDocuments[index].Filename;
                }
                store.ApplicantDocuments[index] = model;
            }
            else
            {
                model.ApplicantDocumentId = store.ApplicantDocuments.Select(d => d.ApplicantDocumentId ?? 0).DefaultIfEmpty().Max() + 1;
                store.ApplicantDocuments.Add(model);
            }
            return Api.Reply(new DocumentsContract { result = new List<DocumentContract> { Contract(store, model, false) } }, 0, "OK");
        }

        static DocumentsContract Failed(int code, string message) => Api.Reply(new DocumentsContract(), code, message);

        static string FileType(string filename)
        {
            var name = (filename ?? string.Empty).ToLowerInvariant();
            return name.EndsWith(".png") ? "image/png" : name.EndsWith(".jpg") || name.EndsWith(".jpeg") ? "image/jpeg" : "application/pdf";
        }
    }
}
