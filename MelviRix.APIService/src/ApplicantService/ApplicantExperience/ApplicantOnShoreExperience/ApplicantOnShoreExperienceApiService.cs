/*
 * Sends applicant on-shore experience operations (add, delete, edit, fetch one, fetch a list) to a
 * remote API and turns each JSON reply into a result contract. Every method follows the same path:
 * create a default contract, post a payload to a fixed relative route through the base class's
 * PostRequestAsync, and, only if content comes back, read it as a string and deserialize it. If no
 * content comes back, the default contract is returned untouched. If reading or parsing throws,
 * the default contract is returned with StatusCode set to -1.
 */
using Newtonsoft.Json;
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Entities.Models.Logging.Applicant;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace MelviRix.APIService.ApplicantService.ApplicantExperience.ApplicantOnShoreExperience
{
    public  class ApplicantOnShoreExperienceApiService : ApiServiceBase, IApplicantOnShoreExperienceApiService
    {
        public async Task<ApplicantAddOnShoreExperienceResultContract> AddApplicantOnShoreExperience(ApplicantModifyOnShoreExperienceEntity content)

        {
            // The default contract is what callers get when no content comes back. It is also the
            // object that receives StatusCode -1 if parsing throws, because the assignment inside
            // the try never completes in that case.
            var result = new ApplicantAddOnShoreExperienceResultContract();
            // With no format arguments, string.Format returns the route text as it is.
            string requestUri = string.Format("api/SaveOnShoreService");

            // The entity itself is the request body, so its serialized properties form the
            // payload.
            HttpContent apiResult = await this.PostRequestAsync<ApplicantModifyOnShoreExperienceEntity>(requestUri, content);
            if (apiResult != null)
            {
                try
                {
                    var apiResultContentString = await apiResult.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<ApplicantAddOnShoreExperienceResultContract>(apiResultContentString);

                   
                }
                catch
                {
                    // Any exception from reading or deserializing lands here, and every other
                    // field keeps its default value.
                    result.StatusCode = -1;
                }
            }

            return result;
        }

        public async Task<ApplicantDeleteOnShoreExperienceResultContract> DeleteApplicantOnShoreExperience(int? id, ApplicantOnShoreServiceValue CurrentValue)

        {
            var result = new ApplicantDeleteOnShoreExperienceResultContract();
           
            string requestUri = string.Format("api/DeleteOnshoreService");
            // The property names of this anonymous object become the JSON keys of the body. A null
            // id is sent as given, with no check.
            var value = new {
                id = id,
                CurrentValue = CurrentValue
            };
            HttpContent apiResult = await this.PostRequestAsync(requestUri, value);
            if (apiResult != null)
            {
                try
                {
                    var apiResultContentString = await apiResult.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<ApplicantDeleteOnShoreExperienceResultContract>(apiResultContentString);


                }
                catch
                {
                    // As in the other methods, -1 marks a reply that could not be read or parsed,
                    // not a reply that was missing.
                    result.StatusCode = -1;
                }
            }

            return result;
        }

        public async Task<ApplicantEditOnShoreExperienceResultContract> EditApplicantOnShoreExperience(ApplicantModifyOnShoreExperienceEntity content)

        {
            var result = new ApplicantEditOnShoreExperienceResultContract();
            string requestUri = string.Format("api/UpdateOnshoreService");
            // Edit sends the same entity type as add, and only the route differs.
            HttpContent apiResult = await this.PostRequestAsync<ApplicantModifyOnShoreExperienceEntity>(requestUri, content);
            if (apiResult != null)
            {
                try
                {
                    var apiResultContentString = await apiResult.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<ApplicantEditOnShoreExperienceResultContract>(apiResultContentString);


                }
                catch
                {
                    result.StatusCode = -1;
                }
            }

            return result;
        }

        public async Task<ApplicantOnShoreDetailContract> GetApplicantOnShoreExperienceDetail(int? id)
        {
            var result = new ApplicantOnShoreDetailContract();
            string requestUri = string.Format("api/GetOnshoreService");
            // id may be null and is posted as given.
            var value = new {
                id = id
            };
            HttpContent apiResult = await this.PostRequestAsync(requestUri, value);
            if (apiResult != null)
            {
                try
                {
                    var apiResultContentString = await apiResult.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<ApplicantOnShoreDetailContract>(apiResultContentString);


                }
                catch
                {
                    result.StatusCode = -1;
                }
            }

            return result;
        }

        public async Task<ApplicantRootOnShoreExperiencesContract> GetApplicantOnShoreExperiences(int RowId,int RecordCount)
        {
            var result = new ApplicantRootOnShoreExperiencesContract();
            string requestUri = string.Format("api/GetOnshoreServiceListPerApplicant");
            // RowId and RecordCount go into the body without validation, so zero or negative
            // values are sent as they are.
            var value = new {
                RowId = RowId,
                RecordCount = RecordCount
            };
            HttpContent apiResult = await this.PostRequestAsync(requestUri, value);
            if (apiResult != null)
            {
                try
                {
                    var apiResultContentString = await apiResult.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<ApplicantRootOnShoreExperiencesContract>(apiResultContentString);


                }
                catch
                {
                    result.StatusCode = -1;
                }
            }
            // The result is the deserialized contract, the untouched default when no content came
            // back, or the default with StatusCode -1 after a failure.
            return result;

        }

    }
}
