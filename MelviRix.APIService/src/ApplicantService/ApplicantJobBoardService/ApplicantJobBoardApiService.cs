/*
 * Wraps the applicant job-board HTTP endpoints, one method per endpoint, each posting a small
 * request body through the inherited PostRequestAsync and turning the returned HttpContent into a
 * typed contract. Every method follows the same path: build a default contract, post, read the
 * body as text if content came back, and deserialize it with Json.NET. No state is kept between
 * calls, so the methods can be called in any order.
 */
using Newtonsoft.Json;
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts.Applicant.ApplicantJob;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace MelviRix.APIService.ApplicantService.ApplicantJobBoardService
{
    /// <summary>
    /// Relies on ApiServiceBase for PostRequestAsync and on IApplicantJobBoardApiService for the
    /// public shape of these calls.
    /// </summary>
    public class ApplicantJobBoardApiService : ApiServiceBase, IApplicantJobBoardApiService
    {
        /// <summary>
        /// Submits an application for one recruitment process and returns the server's result
        /// contract.
        /// </summary>
        public async Task<AppliedJobResultContract> ApplyJob(string userId, int? recruitmentProcessId, int? rankID, string JobTitle)
        {

            // Returned as is when PostRequestAsync yields null, so callers get an empty contract
            // rather than null in that case.
            var apiResult = new AppliedJobResultContract();
            var url = string.Format("api/ApplyJob");
            // The anonymous object carries the four arguments under their parameter names,
            // including any null process or rank IDs.
            var result = await PostRequestAsync(url, new { userId, recruitmentProcessId, rankID, JobTitle });

            if (result != null)
            {
                try
                {
                    var json = await result.ReadAsStringAsync();
                    // If the body is the JSON literal null, DeserializeObject returns null and
                    // that null replaces the default contract.
                    apiResult = JsonConvert.DeserializeObject<AppliedJobResultContract>(json);
                }
                catch (Exception)
                {
                    // A failed read or parse leaves apiResult as the freshly built contract, so -1
                    // is the only data a caller sees for that failure.
                    apiResult.StatusCode = -1;
                }
            }

            return apiResult;
        }

        /// <summary>
        /// Fetches the documents an applicant has passed, keyed by the given id, with the same
        /// fallback rules as ApplyJob.
        /// </summary>
        public async Task<ApplicantJobDocumentsContract> GetApplicantListOfPassedJobDocuments(string id)
        {
            var apiResult = new ApplicantJobDocumentsContract();
            var url = string.Format("api/GetDocumentsPerApplicant");
            var result = await PostRequestAsync(url, new { id });

            if (result != null)
            {
                try
                {
                    var json = await result.ReadAsStringAsync();
                    apiResult = JsonConvert.DeserializeObject<ApplicantJobDocumentsContract>(json);
                }
                catch (Exception)
                {
                    apiResult.StatusCode = -1;
                }
            }

            return apiResult;
        }

        //GetAppliedJobsPerApplicant
        public async Task<ApplicationJobListBoardContract> GetApplicationListOfJobs()
        {
            var apiResult = new ApplicationJobListBoardContract();
            var url = string.Format("api/GetAppliedJobsPerApplicant");
            // Posts an empty string instead of an object, so no applicant id travels in the body
            // of this request.
            var result = await PostRequestAsync(url, string.Empty);

            if (result != null)
            {
                try
                {
                    var json = await result.ReadAsStringAsync();
                    apiResult = JsonConvert.DeserializeObject<ApplicationJobListBoardContract>(json);
                }
                catch (Exception)
                {
                    apiResult.StatusCode = -1;
                }
            }

            return apiResult;
        }

        /// <summary>
        /// Asks the ManPowerRequirement endpoint for the full job list for one user.
        /// </summary>
        public async Task<JobListBoardContract> GetCompleteListOfJobs(string UserId)
        {
            var apiResult = new JobListBoardContract();
            var url = string.Format("api/ManPowerRequirement");
            var result = await PostRequestAsync(url, new { UserId });

            if (result != null)
            {
                try
                {
                    var json = await result.ReadAsStringAsync();
                    apiResult = JsonConvert.DeserializeObject<JobListBoardContract>(json);
                }
                catch (Exception)
                {
                    apiResult.StatusCode = -1;
                }
            }

            return apiResult;
        }

        /// <summary>
        /// Chooses the endpoint by IsFromAppliedJobs: true sends only id to GetAppliedJob, false
        /// sends id and applicantID to GetJobDetails.
        /// </summary>
        public async Task<JobDetailContract> GetJobDetail(int? id, string applicantID, bool IsFromAppliedJobs = false)
        {
            var apiResult = new JobDetailContract();
            string url = string.Empty;
            // Stays null only if the chosen post returns null, which skips parsing below.
            HttpContent result = null;
            if (IsFromAppliedJobs)
            {
                url = string.Format("api/GetAppliedJob");
                result = await PostRequestAsync(url, new { id });
            }
            else
            {
                url = string.Format("api/GetJobDetails");
                // With IsFromAppliedJobs left at its default of false, this branch runs, so
                // applicantID is sent here.
                result = await PostRequestAsync(url, new { id, applicantID });
            }

            if (result != null)
            {
                try
                {
                    var json = await result.ReadAsStringAsync();
                    apiResult = JsonConvert.DeserializeObject<JobDetailContract>(json);
                }
                catch (Exception)
                {
                    apiResult.StatusCode = -1;
                }
            }

            return apiResult;
        }

        /// <summary>
        /// Fetches the document requirements for the job whose id is given; a null id is still
        /// posted.
        /// </summary>
        public async Task<ApplicantRequiredJobDocumentsContract> GetJobDocumentsRequirement(int? id)
        {

            var apiResult = new ApplicantRequiredJobDocumentsContract();
            var url = string.Format("api/GetJobDocumentsRequirement");
            var result = await PostRequestAsync(url, new { id});

            if (result != null)
            {
                try
                {
                    var json = await result.ReadAsStringAsync();
                    apiResult = JsonConvert.DeserializeObject<ApplicantRequiredJobDocumentsContract>(json);
                }
                catch (Exception)
                {
                    apiResult.StatusCode = -1;
                }
            }

            return apiResult;
        }

        /// <summary>
        /// Requests recommended jobs for one user and falls back the same way as the other calls.
        /// </summary>
        public async Task<RecommendedJobListBoardContract> GetRecommendedListOfJobs(string UserId)
        {
            var apiResult = new RecommendedJobListBoardContract();
            var url = string.Format("api/GetRecommendedJobs");
            var result = await PostRequestAsync(url, new { UserId });

            if (result != null)
            {
                try
                {
                    var json = await result.ReadAsStringAsync();
                    apiResult = JsonConvert.DeserializeObject<RecommendedJobListBoardContract>(json);
                }
                catch (Exception)
                {
                    apiResult.StatusCode = -1;
                }
            }

            return apiResult;
        }

        /// <summary>
        /// Withdraws one application, sending its id together with the job title.
        /// </summary>
        public async Task<AppliedJobWithdrawResultContract> WithdrawJobApplication(string ApplicationId, string JobTitle)
        {

            var apiResult = new AppliedJobWithdrawResultContract();
            var url = string.Format("api/WithdrawJobApplication");
            var result = await PostRequestAsync(url, new { ApplicationId, JobTitle });
            if (result != null)
            {
                try
                {
                    var json = await result.ReadAsStringAsync();
                    apiResult = JsonConvert.DeserializeObject<AppliedJobWithdrawResultContract>(json);
                }
                catch (Exception)
                {
                    apiResult.StatusCode = -1;
                }
            }
            // Either the parsed server contract, the default contract, or the default contract
            // marked -1.
            return apiResult;
        }
    }
}
