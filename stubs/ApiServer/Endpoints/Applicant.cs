// Stands in for the company's back end: applicant sign-in and creation, job board, experience and profile strength.
using System;
using System.Collections.Generic;
using System.Linq;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.Applicant.ApplicantCreation;
using MelviRix.APIService.Contracts.Applicant.ApplicantExperience;
using MelviRix.APIService.Contracts.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.APIService.Contracts.Applicant.ApplicantJob;
using MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantProfileStrength;
using MelviRix.APIService.Contracts.CommonContracts.VesselTypes;
using MelviRix.Entities.Applicant.ApplicantAuthorization;
using MelviRix.Entities.Applicant.ApplicantCreation;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantSeaService;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>An opening on the job board (a manpower requirement in a recruitment process).</summary>
    public class Job
    {
        public int ID { get; set; }
        public int RecruitmentProcessId { get; set; }
        public int ManPowerRequirementId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? RankId { get; set; }
        public int? NoRequired { get; set; }
        public List<int> VesselTypeIds { get; set; } = new List<int>();
        public int? ExperienceId { get; set; }
        /// <summary>The crew nationality wanted.</summary>
        public int? CountryId { get; set; }
        /// <summary>The crew nationalities the job takes.</summary>
        public List<int> CountryIds { get; set; } = new List<int>();
        public List<int> RequiredDocumentIds { get; set; } = new List<int>();
    }

    /// <summary>An application; StatusId as ApplicantJobStatusEnum (1 sent ... 7 cancelled).</summary>
    public class JobApplication
    {
        public int ApplicationId { get; set; }
        public string Username { get; set; }
        public int JobId { get; set; }
        public DateTime AppliedDate { get; set; }
        public int StatusId { get; set; }
    }

    public class JobStatus
    {
        public int StatusId { get; set; }
        public string Status { get; set; }
    }

    public partial class Store
    {
        public List<Job> Jobs { get; set; } = new List<Job>();
        public List<JobApplication> JobApplications { get; set; } = new List<JobApplication>();
        public List<JobStatus> JobStatuses { get; set; } = new List<JobStatus>();
        /// <summary>Applicants' sea services (ApplicantId is the applicant number).</summary>
        public List<ApplicantModifySeaServiceEntity> ApplicantSeaServices { get; set; } = new List<ApplicantModifySeaServiceEntity>();
        public List<ApplicantModifyOnShoreExperienceEntity> ApplicantOnShoreServices { get; set; } = new List<ApplicantModifyOnShoreExperienceEntity>();
    }

    public static class Applicant
    {
        /// <summary>ApplicantJobStatusEnum.ApplicationSent and Cancelled.</summary>
        const int Sent = 1, Cancelled = 7;

        public static void Map(WebApplication app, Store store)
        {
            // The token's applicant, whatever name the body carries.
            app.Serve(store, "api/GetApplicantInfo", true, c =>
            {
                var user = c.User;
                if (user.Position != "Applicant")
                {
                    return new ApplicantInfoEntity { StatusCode = 1, Message = "Not an applicant" };
                }
                return new ApplicantInfoEntity
                {
                    FirstName = user.FirstName,
                    LastName = user.LastName,
                    ApplicantNo = user.ApplicantNo,
                    Email = user.Email,
                    MobilePhone = user.MobileNumber,
                    CountryCode = store.Country(user.CountryId)?.CountryCode,
                    MobileNumberCountryId = user.MobileNumberCountryId,
                    Birthdate = user.Birthdate,
                    StatusCode = 0,
                    Message = "OK"
                };
            });

            // Body {FirstName, MiddleName, LastName, BirthDate "yyyy-MM-dd", CountryId}: 0 when no
            // applicant or seafarer has that name, birth date and nationality, 17 (the code the client passes on as "already registered") when one has.
            app.Serve(store, "api/CheckApplicantIfExist", false, c =>
            {
                var first = c.Str("FirstName")?.Trim();
                var last = c.Str("LastName")?.Trim();
                DateTime.TryParse(c.Str("BirthDate"), out var birth);
                if (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(last) || birth == default || store.Country(c.Int("CountryId")) == null)
                {
                    return Created(1, "Name, birth date and nationality are needed", null, null);
                }
                bool exists = store.Users.Any(u => string.Equals(u.FirstName, first, StringComparison.OrdinalIgnoreCase) && string.Equals(u.LastName, last, StringComparison.OrdinalIgnoreCase)
                    && u.Birthdate?.Date == birth.Date && u.CountryId == c.Int("CountryId"));
                return exists ? Created(17, "Applicant already exists", null, null) : Created(0, "OK", null, null);
            });

            // Query username: 13 when an account has that e-mail.
            app.Serve(store, "api/CheckUsernameIfExist", false, c =>
            {
                var email = c.Query("username")?.Trim();
                if (string.IsNullOrEmpty(email))
                {
                    return Created(1, "No e-mail", null, null);
                }
                return store.Find(email) != null ? Created(13, "E-mail already in use", null, null) : Created(0, "OK", null, null);
            });

            // Body ApplicantCreationEntity: a new applicant, signed in (GUID is its token).
            app.Serve(store, "api/SaveApplicant", false, c =>
            {
                var entity = c.As<ApplicantCreationEntity>();
                if (string.IsNullOrWhiteSpace(entity.FirstName) || string.IsNullOrWhiteSpace(entity.LastName) || string.IsNullOrWhiteSpace(entity.Email)
                    || string.IsNullOrEmpty(entity.Password) || entity.BirthDate == null || store.Country(entity.CountryId) == null)
                {
                    return Created(1, "Name, birth date, nationality, e-mail and password are needed", null, null);
                }
                if (store.Find(entity.Email) != null)
                {
                    return Created(13, "E-mail already in use", null, null);
                }
                var user = new User
                {
                    Id = store.Users.Select(u => u.Id).DefaultIfEmpty().Max() + 1,
                    Username = entity.Email.Trim(),
                    Email = entity.Email.Trim(),
                    Password = entity.Password,
                    Position = "Applicant",
                    ApplicantNo = store.Users.Select(u => u.ApplicantNo ?? 5000).DefaultIfEmpty(5000).Max() + 1,
                    FirstName = entity.FirstName.Trim(),
                    MiddleName = entity.MiddleName?.Trim(),
                    LastName = entity.LastName.Trim(),
                    Birthdate = entity.BirthDate,
                    CountryId = entity.CountryId,
                    MobileNumber = entity.MobilePhone?.Trim().TrimStart('+'),
                    MobileNumberCountryId = entity.MobilePhoneCountryId,
                    MaritalStatusId = entity.MaritalStatusId,
                    Sex = entity.Sex,
                    Activated = true
                };
                user.Other.CertificateDocumentId = entity.CertificateDocumentId;
                store.Users.Add(user);
                return Created(0, "OK", user.ApplicantNo, store.NewToken(user));
            });

            // Body {UserId}: the open jobs; 25 when there are none.
            app.Serve(store, "api/ManPowerRequirement", true, c =>
            {
                var jobs = Open(store).Select(j => Summary(store, c.User, j)).ToList();
                return Board(new JobListBoardContract { ListJobSummary = jobs }, jobs.Count);
            });

            // The open jobs for the applicant's target ranks.
            app.Serve(store, "api/GetRecommendedJobs", true, c =>
            {
                var ranks = new[] { c.User.Other.TargetRankId1, c.User.Other.TargetRankId2 };
                var jobs = Open(store).Where(j => ranks.Contains(j.RankId)).Select(j => Summary(store, c.User, j)).ToList();
                return Board(new RecommendedJobListBoardContract { ListJobSummary = jobs }, jobs.Count);
            });

            app.Serve(store, "api/GetAppliedJobsPerApplicant", true, c =>
            {
                var jobs = store.JobApplications.Where(a => a.Username == c.User.Username).OrderByDescending(a => a.AppliedDate).Select(a =>
                {
                    var job = store.Jobs.First(j => j.ID == a.JobId);
                    return new AppliedJobsSummaryContract
                    {
                        ID = a.ApplicationId,
                        ManPowerRequirementId = job.ManPowerRequirementId,
                        RecruitmentProcessId = job.RecruitmentProcessId,
                        Name = job.Name,
                        Description = job.Description,
                        AppliedDate = a.AppliedDate,
                        StatusId = a.StatusId,
                        Status = store.JobStatuses.FirstOrDefault(s => s.StatusId == a.StatusId)?.Status,
                        StatusCode = 0
                    };
                }).ToList();
                return Board(new ApplicationJobListBoardContract { ListJobSummary = jobs }, jobs.Count);
            });

            // Body {id, applicantID}: a job.
            app.Serve(store, "api/GetJobDetails", true, c =>
            {
                var job = store.Jobs.FirstOrDefault(j => j.ID == c.Int("id"));
                return job == null ? new JobDetailContract { StatusCode = 102, Message = "No such job" } : Detail(store, job, null);
            });

            // Body {id}: an application's job, with the application's status.
            app.Serve(store, "api/GetAppliedJob", true, c =>
            {
                var application = store.JobApplications.FirstOrDefault(a => a.Username == c.User.Username && a.ApplicationId == c.Int("id"));
                return application == null ? new JobDetailContract { StatusCode = 102, Message = "No such application" } : Detail(store, store.Jobs.First(j => j.ID == application.JobId), application);
            });

            // Body {userId, recruitmentProcessId, rankID, JobTitle}: 26 when already applied.
            app.Serve(store, "api/ApplyJob", true, c =>
            {
                var job = Open(store).FirstOrDefault(j => j.RecruitmentProcessId == c.Int("recruitmentProcessId") && (c.Int("rankID") == null || j.RankId == c.Int("rankID")));
                if (job == null || c.User.Position != "Applicant")
                {
                    return new AppliedJobResultContract { StatusCode = 1, Message = "No such open job" };
                }
                if (store.JobApplications.Any(a => a.Username == c.User.Username && a.JobId == job.ID && a.StatusId != Cancelled))
                {
                    return new AppliedJobResultContract { StatusCode = 26, Message = "Already applied" };
                }
                store.JobApplications.Add(new JobApplication
                {
                    ApplicationId = store.JobApplications.Select(a => a.ApplicationId).DefaultIfEmpty().Max() + 1,
                    Username = c.User.Username,
                    JobId = job.ID,
                    AppliedDate = DateTime.Now,
                    StatusId = Sent
                });
                return Api.Ok(new AppliedJobResultContract());
            });

            // Body {ApplicationId, JobTitle}.
            app.Serve(store, "api/WithdrawJobApplication", true, c =>
            {
                var application = store.JobApplications.FirstOrDefault(a => a.Username == c.User.Username && a.ApplicationId == c.Int("ApplicationId") && a.StatusId != Cancelled);
                if (application == null)
                {
                    return new AppliedJobWithdrawResultContract { StatusCode = 102, Message = "No such application" };
                }
                application.StatusId = Cancelled;
                return Api.Ok(new AppliedJobWithdrawResultContract());
            });

            // Body {id}: the documents the job asks for.
            app.Serve(store, "api/GetJobDocumentsRequirement", true, c =>
            {
                var job = store.Jobs.FirstOrDefault(j => j.ID == c.Int("id"));
                return Api.Ok(new ApplicantRequiredJobDocumentsContract
                {
                    response = Api.Status(job == null ? 102 : 0, job == null ? "No such job" : "OK"),
                    DocumentList = (job?.RequiredDocumentIds ?? new List<int>()).Select(id => new ApplicantRequiredJobDocumentContract
                    {
                        DocumentId = id,
                        DocumentName = store.Documents.FirstOrDefault(d => d.DocumentId == id)?.DocumentTitle
                    }).ToList()
                });
            });

            // Body {rowId, recordCount}: a page of the applicant's sea services, the latest first.
            app.Serve(store, "api/GetServiceListPerApplicant", true, c =>
            {
                var services = SeaServices(store, c.User).OrderByDescending(s => s.ServiceDateFrom).ToList();
                var list = SeaService.Page(services, c.Int("rowId"), c.Int("recordCount")).Select(s => new ApplicantSeaServiceContract
                {
                    ServiceId = s.ServiceId,
                    RankId = s.RankId,
                    Rank = store.Ranks.FirstOrDefault(r => r.RankId == s.RankId)?.RankName,
                    VesselName = s.VesselName,
                    CompanyName = s.CompanyName,
                    ServiceDateFrom = s.ServiceDateFrom,
                    ServiceDateTo = s.ServiceDateTo,
                    StatusCode = 0
                }).ToList();
                return Listed(new ApplicantRootSeaServicesContract { TotalServices = services.Count, SeaServices = list }, 0);
            });

            // Body {id}.
            app.Serve(store, "api/GetApplicantService", true, c =>
            {
                var s = SeaServices(store, c.User).FirstOrDefault(x => x.ServiceId == c.Int("id"));
                if (s == null)
                {
                    return Listed(new ApplicantSeaServiceDetailContract(), 102);
                }
                return Listed(new ApplicantSeaServiceDetailContract
                {
                    ApplicantService = new ApplicantSeaServiceDetailContentContract
                    {
                        RankId = s.RankId,
                        VesselTypes = s.VesselTypeCode,
                        ServiceDateFrom = s.ServiceDateFrom,
                        ServiceDateTo = s.ServiceDateTo,
                        VesselName = s.VesselName,
                        CompanyName = s.CompanyName,
                        FlagId = s.FlagId,
                        VesselEngineCode = s.VesselEngineCode,
                        Built = s.Built,
                        DWT = s.DWT,
                        GRT = s.GRT,
                        KW = s.KW
                    }
                }, 0);
            });

            app.Serve(store, "api/SaveApplicantService", true, c => SaveSeaService(store, c, false, new ApplicantAddSeaServiceResultContract()));
            app.Serve(store, "api/UpdateApplicantService", true, c => SaveSeaService(store, c, true, new ApplicantEditSeaServiceResultContract()));

            // Body {id, CurrentValue}.
            app.Serve(store, "api/DeleteApplicantService", true, c =>
            {
                var removed = store.ApplicantSeaServices.RemoveAll(s => s.ApplicantId == c.User.ApplicantNo?.ToString() && s.ServiceId == c.Int("id"));
                return Listed(new ApplicantDeleteSeaServiceResultContract(), removed == 0 ? 102 : 0);
            });

            // Body {RowId, RecordCount}: a page of the on-shore services; 20 when there are none.
            app.Serve(store, "api/GetOnshoreServiceListPerApplicant", true, c =>
            {
                var services = OnShore(store, c.User).OrderByDescending(s => s.ServiceDateFrom).ToList();
                var list = SeaService.Page(services, c.Int("RowId"), c.Int("RecordCount")).Select(s => new ApplicantOnShoreContract
                {
                    OnShoreServiceId = s.OnShoreServiceId,
                    Position = s.Position,
                    Company = s.Company,
                    ServiceDateFrom = s.ServiceDateFrom,
                    ServiceDateTo = s.ServiceDateTo,
                    StatusCode = 0
                }).ToList();
                return Listed(new ApplicantRootOnShoreExperiencesContract { TotalServices = services.Count, OnShoreExperiences = list }, services.Count == 0 ? 20 : 0);
            });

            // Body {id}.
            app.Serve(store, "api/GetOnshoreService", true, c =>
            {
                var s = OnShore(store, c.User).FirstOrDefault(x => x.OnShoreServiceId == c.Int("id"));
                if (s == null)
                {
                    return Listed(new ApplicantOnShoreDetailContract(), 102);
                }
                return Listed(new ApplicantOnShoreDetailContract
                {
                    ApplicantOnShoreExperience = new ApplicantOnShoreDetailContentContract
                    {
                        Position = s.Position,
                        Company = s.Company,
                        ServiceDateFrom = s.ServiceDateFrom,
                        ServiceDateTo = s.ServiceDateTo,
                        OnShoreCategoryId = s.OnShoreCategoryId
                    }
                }, 0);
            });

            app.Serve(store, "api/SaveOnShoreService", true, c => SaveOnShore(store, c, false, new ApplicantAddOnShoreExperienceResultContract()));
            app.Serve(store, "api/UpdateOnshoreService", true, c => SaveOnShore(store, c, true, new ApplicantEditOnShoreExperienceResultContract()));

            // Body {id, CurrentValue}.
            app.Serve(store, "api/DeleteOnshoreService", true, c =>
            {
                var removed = store.ApplicantOnShoreServices.RemoveAll(s => s.ApplicantId == c.User.ApplicantNo?.ToString() && s.OnShoreServiceId == c.Int("id"));
                return Listed(new ApplicantDeleteOnShoreExperienceResultContract(), removed == 0 ? 102 : 0);
            });

            // What the applicant's profile holds so far.
            app.Serve(store, "api/ValidateProfileStrength", true, c =>
            {
                var u = c.User;
                var documents = Documents.Own(store, u).ToList();
                var days = SeaServices(store, u).Sum(s => Math.Max(0, (s.ServiceDateTo - s.ServiceDateFrom).TotalDays));
                return Api.Ok(new ApplicantProfileStrengthContract
                {
                    isCompleteBasicInfo = !string.IsNullOrEmpty(u.FirstName) && !string.IsNullOrEmpty(u.LastName) && u.Birthdate != null && u.CountryId != null && u.MaritalStatusId != null && !string.IsNullOrEmpty(u.Sex),
                    isCompleteContactInfo = !string.IsNullOrEmpty(u.Email) && !string.IsNullOrEmpty(u.MobileNumber) && !string.IsNullOrEmpty(u.Address.City),
                    hasCV = documents.Any(d => d.DocumentTypeID == CvType),
                    isCompleteotherinfo = u.Other.TargetRankId1 != null && u.Other.ExperienceId != null && u.Other.AvailableFrom != null,
                    hasCertificates = documents.Any(d => d.DocumentTypeID == 4),
                    hasCourses = documents.Any(d => d.DocumentTypeID == CourseType),
                    hasEnoughExp = days >= 180
                });
            });
        }

        /// <summary>The document types of a CV and of a training course.</summary>
        const int CvType = 17, CourseType = 12;

        static ApplicantCreationResultContract Created(int code, string message, int? applicantId, string token) => new ApplicantCreationResultContract
        {
            StatusCode = code,
            Message = message,
            responseStatusCode = code,
            message = message,
            ApplicantID = applicantId,
            GUID = token
        };

        static IEnumerable<Job> Open(Store store) => store.Jobs.Where(j => j.EndDate == null || j.EndDate.Value.Date >= DateTime.Today);

        static JobSummaryContract Summary(Store store, User user, Job j) => new JobSummaryContract
        {
            ID = j.ID,
            Name = j.Name,
            Description = j.Description,
            StartDate = j.StartDate,
            EndDate = j.EndDate,
            NoRequired = j.NoRequired,
            RankId = j.RankId,
            RecruitmentProcessId = j.RecruitmentProcessId,
            VesselType = string.Join(", ", store.VesselTypes.Where(v => j.VesselTypeIds.Contains(v.VesselTypeId ?? 0)).Select(v => v.VesselTypeDescription)),
            CanApply = !store.JobApplications.Any(a => a.Username == user.Username && a.JobId == j.ID && a.StatusId != Cancelled),
            StatusCode = 0
        };

        // An application's detail carries the application's id, which a withdrawal names.
        static JobDetailContract Detail(Store store, Job j, JobApplication application) => Api.Ok(new JobDetailContract
        {
            ID = application?.ApplicationId ?? j.ID,
            RecruitmentProcessId = j.RecruitmentProcessId,
            ManPowerRequirementId = j.ManPowerRequirementId,
            Name = j.Name,
            Description = j.Description,
            StartDate = j.StartDate,
            EndDate = j.EndDate,
            RankId = j.RankId,
            RankName = store.Ranks.FirstOrDefault(r => r.RankId == j.RankId)?.RankName,
            NoRequired = j.NoRequired,
            VesselTypes = store.VesselTypes.Where(v => j.VesselTypeIds.Contains(v.VesselTypeId ?? 0)).ToList(),
            ExperienceId = j.ExperienceId,
            Experience = store.Experiences.FirstOrDefault(e => e.ExperienceId == j.ExperienceId)?.ExperienceName,
            CountryId = j.CountryId,
            CrewNationality = store.Country(j.CountryId)?.CountryName,
            Countries = store.Countries.Where(x => j.CountryIds.Contains(x.CountryId ?? 0)).ToList(),
            StatusId = application?.StatusId,
            Status = application == null ? null : store.JobStatuses.FirstOrDefault(s => s.StatusId == application.StatusId)?.Status
        });

        /// <summary>A job list with its status at the top and in response: 25 when it is empty.</summary>
        static T Board<T>(T board, int count) where T : BaseContract =>
            Api.Reply(board, count == 0 ? 25 : 0, count == 0 ? "No jobs found" : "OK");

        /// <summary>An experience reply with its status at the top and in response.</summary>
        static T Listed<T>(T contract, int code) where T : BaseContract =>
            Api.Reply(contract, code, code == 0 ? "OK" : code == 20 ? "No records" : code == 102 ? "Record not found" : "Not saved");

        static IEnumerable<ApplicantModifySeaServiceEntity> SeaServices(Store store, User user) =>
            store.ApplicantSeaServices.Where(s => user.ApplicantNo != null && s.ApplicantId == user.ApplicantNo.ToString());

        static IEnumerable<ApplicantModifyOnShoreExperienceEntity> OnShore(Store store, User user) =>
            store.ApplicantOnShoreServices.Where(s => user.ApplicantNo != null && s.ApplicantId == user.ApplicantNo.ToString());

        static T SaveSeaService<T>(Store store, Call c, bool update, T result) where T : BaseContract
        {
            var service = c.As<ApplicantModifySeaServiceEntity>();
            if (c.User.ApplicantNo == null || string.IsNullOrWhiteSpace(service.VesselName) || !store.Ranks.Any(r => r.RankId == service.RankId) || service.ServiceDateTo < service.ServiceDateFrom)
            {
                return Listed(result, 1);
            }
            service.ApplicantId = c.User.ApplicantNo.ToString();
            if (update)
            {
                int index = store.ApplicantSeaServices.FindIndex(s => s.ApplicantId == service.ApplicantId && s.ServiceId == service.ServiceId);
                if (index < 0)
                {
                    return Listed(result, 102);
                }
                store.ApplicantSeaServices[index] = service;
            }
            else
            {
                service.ServiceId = store.ApplicantSeaServices.Select(s => s.ServiceId ?? 0).DefaultIfEmpty().Max() + 1;
                store.ApplicantSeaServices.Add(service);
            }
            return Listed(result, 0);
        }

        static T SaveOnShore<T>(Store store, Call c, bool update, T result) where T : BaseContract
        {
            var service = c.As<ApplicantModifyOnShoreExperienceEntity>();
            if (c.User.ApplicantNo == null || string.IsNullOrWhiteSpace(service.Position) || string.IsNullOrWhiteSpace(service.Company)
                || !store.OnShoreCategories.Any(x => x.OnShoreCategoryId == service.OnShoreCategoryId) || service.ServiceDateTo < service.ServiceDateFrom)
            {
                return Listed(result, 1);
            }
            service.ApplicantId = c.User.ApplicantNo.ToString();
            service.StatusCode = 0;
            if (update)
            {
                int index = store.ApplicantOnShoreServices.FindIndex(s => s.ApplicantId == service.ApplicantId && s.OnShoreServiceId == service.OnShoreServiceId);
                if (index < 0)
                {
                    return Listed(result, 102);
                }
                store.ApplicantOnShoreServices[index] = service;
            }
            else
            {
                service.OnShoreServiceId = store.ApplicantOnShoreServices.Select(s => s.OnShoreServiceId ?? 0).DefaultIfEmpty().Max() + 1;
                store.ApplicantOnShoreServices.Add(service);
            }
            return Listed(result, 0);
        }
    }
}
