/*
 * Declares the asynchronous job-board calls: full and recommended job lists by user id, the
 * applicant's applications, job detail, applying, withdrawing, and required versus passed job
 * documents.
 */
using MelviRix.APIService.ApplicantService.ApplicantJobBoardService;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities.Applicant.ApplicantJob;
using System;
using System.Threading.Tasks;

namespace MelviRix.Managers.Applicant.ApplicantJobBoard
{
    public interface IApplicantJobBoardManager
    {
        Task<JobListBoardEntity> GetCompleteListOfJobs(string UserId);

        Task<RecommendedJobListBoardEntity> GetRecommendedListOfJobs(string UserId);

        Task<ApplicationJobListBoardEntity> GetApplicationListOfJobs();

        /// <summary>
        /// IsFromAppliedJobs defaults to false, so callers that leave it out get the ordinary
        /// detail request.
        /// </summary>
        Task<JobDetailEntity> GetJobDetail(int? id, string applicantID, bool IsFromAppliedJobs = false);

        Task<AppliedJobResultEntity> ApplyJob(string userId, int? recruitmentProcessId, int? rankID, string JobTitle);

        /// <summary>
        /// Withdrawal is keyed by a string application id plus the job title, not by the
        /// recruitment process id used in ApplyJob.
        /// </summary>
        Task<AppliedJobWithdrawResultEntity> WithdrawJobApplication(string ApplicationId, string JobTitle);

        Task<ApplicantRequiredJobDocumentsEntity> GetJobDocumentsRequirement(int? id);

        Task<ApplicantJobDocumentsEntity> GetApplicantListOfPassedJobDocuments(string id);
    }
}
