/*
 * Declares the asynchronous calls behind an applicant job board: full, recommended and applied job
 * lists, a job's detail and document requirements, and applying to or withdrawing from a job. Job
 * ids are nullable ints, but application and applicant ids are strings.
 */
using MelviRix.APIService.Contracts.Applicant.ApplicantJob;
using System;
using System.Threading.Tasks;

namespace MelviRix.APIService.ApplicantService.ApplicantJobBoardService
{
    public interface IApplicantJobBoardApiService
    {
        Task<JobListBoardContract> GetCompleteListOfJobs(string UserId);

        Task<RecommendedJobListBoardContract> GetRecommendedListOfJobs(string UserId);

        Task<ApplicationJobListBoardContract> GetApplicationListOfJobs();

        /// <summary>
        /// IsFromAppliedJobs defaults to false; when called through this interface, omitting it
        /// passes false.
        /// </summary>
        Task<JobDetailContract> GetJobDetail(int? id, string applicantID, bool IsFromAppliedJobs = false);

        Task<AppliedJobResultContract> ApplyJob(string userId, int? recruitmentProcessId, int? rankID, string JobTitle);

        Task<AppliedJobWithdrawResultContract> WithdrawJobApplication(string ApplicationId, string JobTitle);

        Task<ApplicantRequiredJobDocumentsContract> GetJobDocumentsRequirement(int? id);

        Task<ApplicantJobDocumentsContract> GetApplicantListOfPassedJobDocuments(string id);
    }
}
