/*
 * Wraps the applicant job-board API calls so that screens get mapped entity objects instead of raw
 * service responses. Each public method first asks the base class whether the network is
 * available. If it is, the method awaits the matching call on the injected API service and
 * converts the response with the shared Mapper. If it is not, the method returns a new entity with
 * StatusCode 2 and never calls the service. Most methods then adjust the result: a null mapping
 * becomes status 4, a 401 status is reduced to an empty entity carrying only 401, and the document
 * methods make sure their response objects are not null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MelviRix.Common.Mapper;
using MelviRix.APIService.ApplicantService.ApplicantJobBoardService;
using MelviRix.Common.Network;
using MelviRix.Entities.Applicant.ApplicantJob;

namespace MelviRix.Managers.Applicant.ApplicantJobBoard
{
    public class ApplicantJobBoardManager : ManagerBase, IApplicantJobBoardManager
    {
        #region "Properties"
        /// <summary>
        /// Assigned once in the constructor and used by every method to reach the remote API; this
        /// class declares no other field.
        /// </summary>
        private IApplicantJobBoardApiService _ApplicantJobBoardApiService;
        #endregion
        /// <summary>
        /// ApplicantJobBoardManager
        /// </summary>
        #region "Constructor"
        public ApplicantJobBoardManager(INetworkConnectivity networkConnectivity, IServiceEntityMapper mapper, IApplicantJobBoardApiService ApplicantJobBoardApiService)
            : base(networkConnectivity, mapper)
        {
            // Stored without a null check, so a missing service fails only when a method takes the
            // online branch.
            _ApplicantJobBoardApiService = ApplicantJobBoardApiService;
        }
        #endregion

        /// <summary>
        /// ApplyJob
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="recruitmentProcessId"></param>
        /// <param name="rankID"></param>
        /// <param name="JobTitle"></param>
        /// <returns></returns>
        #region "ApplyJob"        
        public async Task<AppliedJobResultEntity> ApplyJob(string userId, int? recruitmentProcessId, int? rankID, string JobTitle)
        {
            // Default value, returned as is only when offline; when online it is replaced entirely
            // by the mapped object.
            var result = new AppliedJobResultEntity();
            if (IsInternetAvailable())
            {
                var response = await _ApplicantJobBoardApiService.ApplyJob(userId, recruitmentProcessId, rankID, JobTitle);

                // The mapped value goes straight back to the caller, with none of the null or
                // Unauthorized handling that GetJobDetail applies.
                result = Mapper.Map<AppliedJobResultEntity>(response);
            }
            else
            {
                // In this branch the service is never called, so StatusCode is the only field that
                // is set.
                result.StatusCode = 2;
            }
            return result;
        }
        #endregion

        #region GetJobDetail
        /// <summary>
        /// Gets the job detail.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="applicantID">Applicant I.</param>
        /// <param name="IsFromAppliedJobs">If set to <c>true</c> is from applied jobs.</param>
        public async Task<JobDetailEntity> GetJobDetail(int? id, string applicantID, bool IsFromAppliedJobs = false)
        {
            // Starts as an empty entity so that the offline path has an object to put its status
            // on.
            var result = new JobDetailEntity();
            if (IsInternetAvailable())
            {
                var response = await _ApplicantJobBoardApiService.GetJobDetail(id, applicantID, IsFromAppliedJobs);

                result = Mapper.Map<JobDetailEntity>(response);
            }
            else
            {
                result.StatusCode = 2;
            }

            // Runs after both branches. Offline, result is never null and its status is 2, so it
            // passes through unchanged. Online, a null mapping becomes a new entity with status 4.
            if (result == null)
            { /* Error Handling*/
                result = new JobDetailEntity();
                result.StatusCode = 4;
            }
            else if (result.StatusCode == (int)System.Net.HttpStatusCode.Unauthorized)
            {
                // Builds a fresh entity so that any job data mapped with a 401 response is
                // dropped; the caller sees only StatusCode 401.
                result = new JobDetailEntity();
                result.StatusCode = (int)System.Net.HttpStatusCode.Unauthorized;
            }

            return result;
        }
        #endregion

        #region GetJobDocumentsRequirement
        public async Task<ApplicantRequiredJobDocumentsEntity> GetJobDocumentsRequirement(int? id)
        {
            var result = new ApplicantRequiredJobDocumentsEntity();

            if (IsInternetAvailable())
            {
                var response = await _ApplicantJobBoardApiService.GetJobDocumentsRequirement(id);

                result = Mapper.Map<ApplicantRequiredJobDocumentsEntity>(response);

                // A mapped list with zero entries gets a new empty list, and StatusCode is set to
                // 4, overwriting whatever status the mapper copied.
                if (result.DocumentList.Count.Equals(0))
                {
                    result.DocumentList = new List<ApplicantRequiredJobDocumentEntity>();
                    result.StatusCode = 4;
                }

                // Lets callers read result.response without a null check. This step also resets
                // DocumentList to an empty list, which drops any documents that were mapped.
                if (result.response == null)
                {
                    result.DocumentList = new List<ApplicantRequiredJobDocumentEntity>();
                    result.response = new Entities.BaseEntity();
                }
            }
            else
            {
                // Offline path; DocumentList keeps whatever the new entity starts with.
                result.StatusCode = 2;
            }

            return result;
        }
        #endregion

        #region GetRecommendedListOfJobs
        public async Task<RecommendedJobListBoardEntity> GetRecommendedListOfJobs(string UserId)
        {
            var result = new RecommendedJobListBoardEntity();

            if (IsInternetAvailable())
            {
                var response = await _ApplicantJobBoardApiService.GetRecommendedListOfJobs(UserId);

                result = Mapper.Map<RecommendedJobListBoardEntity>(response);
            }
            else
            {
                result.StatusCode = 2;
            }

            // Same normalization as GetJobDetail: a null mapping becomes status 4, and a 401 keeps
            // only its status code.
            if (result == null)
            { /* Error Handling*/
                result = new RecommendedJobListBoardEntity();
                result.StatusCode = 4;
            }
            else if (result.StatusCode == (int)System.Net.HttpStatusCode.Unauthorized)
            {
                // The replacement discards any recommended jobs that came with the Unauthorized
                // response.
                result = new RecommendedJobListBoardEntity();
                result.StatusCode = (int)System.Net.HttpStatusCode.Unauthorized;
            }

            return result;
        }
        #endregion

        #region GetCompleteListOfJobs
        public async Task<JobListBoardEntity> GetCompleteListOfJobs(string UserId)
        {
            var result = new JobListBoardEntity();
            if (IsInternetAvailable())
            {
                var response = await _ApplicantJobBoardApiService.GetCompleteListOfJobs(UserId);
                result = Mapper.Map<JobListBoardEntity>(response);
            }
            else
            {
                result.StatusCode = 2;
            }

            // Same null and 401 handling as the other list methods, applied after either branch.
            if (result == null)
            { /* Error Handling*/
                result = new JobListBoardEntity();
                result.StatusCode = 4;
            }
            else if (result.StatusCode == (int)System.Net.HttpStatusCode.Unauthorized)
            {
                result = new JobListBoardEntity();
                result.StatusCode = (int)System.Net.HttpStatusCode.Unauthorized;
            }

            return result;
        }
        #endregion

        #region GetApplicationListOfJobs
        /// <summary>
        /// Passes no user or filter to the service; any scoping of the list is left to the service
        /// call.
        /// </summary>
        public async Task<ApplicationJobListBoardEntity> GetApplicationListOfJobs()
        {
            var result = new ApplicationJobListBoardEntity();

            if (IsInternetAvailable())
            {
                var response = await _ApplicantJobBoardApiService.GetApplicationListOfJobs();

                result = Mapper.Map<ApplicationJobListBoardEntity>(response);
            }
            else
            {
                result.StatusCode = 2;
            }

            if (result == null)
            { /* Error Handling*/
                result = new ApplicationJobListBoardEntity();
                result.StatusCode = 4;
            }
            else if (result.StatusCode == (int)System.Net.HttpStatusCode.Unauthorized)
            {
                // The replacement entity carries only the 401 status, not the mapped application
                // list.
                result = new ApplicationJobListBoardEntity();
                result.StatusCode = (int)System.Net.HttpStatusCode.Unauthorized;
            }

            return result;
        }
        #endregion

        #region GetApplicantListOfPassedJobDocuments
        public async Task<ApplicantJobDocumentsEntity> GetApplicantListOfPassedJobDocuments(string id)
        {
            var result = new ApplicantJobDocumentsEntity();
            if (IsInternetAvailable())
            {
                var response = await _ApplicantJobBoardApiService.GetApplicantListOfPassedJobDocuments(id);

                result = Mapper.Map<ApplicantJobDocumentsEntity>(response);

                #region "validation error"
                if (result.ApplicantDocuments.Equals(0))
                {
                    result.StatusCode = 4;
                }

                // Fills in an empty BaseEntity so that callers can read response safely. Unlike
                // GetJobDocumentsRequirement, this step leaves the mapped document collection
                // untouched.
                if (result.response == null)
                {
                    result.response = new Entities.BaseEntity();
                }
                #endregion
            }
            else
            {
                // The offline result carries status 2 and whatever the new entity starts with.
                result.StatusCode = 2;
            }

            return result;
        }
        #endregion

        #region WithdrawJobApplication
        public async Task<AppliedJobWithdrawResultEntity> WithdrawJobApplication(string ApplicationId, string JobTitle)
        {
            var result = new AppliedJobWithdrawResultEntity();
            if (IsInternetAvailable())
            {
                var response = await _ApplicantJobBoardApiService.WithdrawJobApplication(ApplicationId, JobTitle);

                // Returned without null or Unauthorized normalization, the same as ApplyJob.
                result = Mapper.Map<AppliedJobWithdrawResultEntity>(response);
            }
            else
            {
                // Offline marker; no withdrawal request is sent, so the application is left as it
                // was on the server side.
                result.StatusCode = 2;
            }
            return result;
        }
        #endregion
    }
}
