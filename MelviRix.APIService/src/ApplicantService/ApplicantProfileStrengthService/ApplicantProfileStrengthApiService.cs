/*
 * Posts an empty body to the profile strength endpoint and reads the JSON reply into a contract;
 * with no reply it returns a default contract, and if reading or parsing fails it returns one with
 * StatusCode -1.
 */
using System;
using Newtonsoft.Json;
using System.Threading.Tasks;
using MelviRix.APIService.Base;
using System.Net.Http;
using MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantProfileStrength;
using MelviRix.APIService.ApplicantService;

namespace MelviRix.APIService.ApplicantService.ApplicantProfileStrengthService
{
    public class ApplicantProfileStrengthApiService : ApiServiceBase, IApplicantProfileStrengthApiService
    {
        public async Task<ApplicantProfileStrengthContract> GetProfileStrength()
        {
            // Created up front so a null reply still gives the caller a non-null contract.
            var applicantProfileStrengthContract = new ApplicantProfileStrengthContract();
            var URL = string.Format("api/ValidateProfileStrength");

            var strView = await PostRequestAsync<string>(URL, string.Empty, null);

            if (strView != null)
            {
                try
                {
                    var strViewResult = await strView.ReadAsStringAsync();

                    applicantProfileStrengthContract = JsonConvert.DeserializeObject<ApplicantProfileStrengthContract>(strViewResult);
                }
                catch (Exception)
                {
                    // Covers failures in both reading the content and deserializing it, keeping
                    // the default instance.
                    applicantProfileStrengthContract.StatusCode = -1;
                }
            }

            return applicantProfileStrengthContract;
        }
    }
}
