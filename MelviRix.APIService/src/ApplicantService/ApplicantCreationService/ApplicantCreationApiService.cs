/*
 * Handles applicant sign-up against the remote API: checking name, birth date and country,
 * checking whether a username exists, and saving the applicant. Each call posts or gets through
 * the ApiServiceBase helpers and deserializes the reply into an ApplicantCreationResultContract.
 * It starts from a default contract, so a null response returns that default. A read or parse
 * failure sets StatusCode to -1. Save and the basic check copy any returned GUID into the static
 * ApiServiceBase.AccessToken, which other services share; save also copies it into
 * BaseService.AccessToken.
 */
using Newtonsoft.Json;
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts.Applicant.ApplicantCreation;
using MelviRix.APIService.JsonSetting;
using MelviRix.Entities.Applicant.ApplicantCreation;
using MelviRix.PushNotification.Base;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace MelviRix.APIService.ApplicantService.ApplicantCreationService
{
    public class ApplicantCreationApiService : ApiServiceBase, IApplicantCreationApiService
    {
        public ApplicantCreationApiService() { }

        public async Task<ApplicantCreationResultContract> SaveApplicant(ApplicantCreationEntity entity)
        {
            ApplicantCreationResultContract result = new ApplicantCreationResultContract();

            string _url = string.Format("api/SaveApplicant");

            // The anonymous object's property names become the JSON field names, so renaming one
            // changes what the server receives.
            var _data = new
            {
                FirstName = entity.FirstName,
                MiddleName = entity.MiddleName,
                LastName = entity.LastName,
                BirthDate = entity.BirthDate,
                CountryId = entity.CountryId,
                MobilePhone = entity.MobilePhone,
                MobilePhoneCountryId = entity.MobilePhoneCountryId,
                Email = entity.Email,
                Password = entity.Password,
                MaritalStatusId = entity.MaritalStatusId,
                Sex = entity.Sex,
                CertificateDocumentId = entity.CertificateDocumentId,
            };

            HttpContent msg = await PostRequestAsync(_url, _data);

            if (msg != null)
            {
                try
                {
                    string obj = await msg.ReadAsStringAsync();

                    // If the reply text is "null", result becomes null here; the GUID check below
                    // guards against that.
                    result = JsonConvert.DeserializeObject<ApplicantCreationResultContract>(obj);
                }
                catch
                {
                    // Reached only if reading or parsing threw, so result is still the default
                    // object created at the top.
                    result.StatusCode = -1;
                }
            }

            //set token from api to all project
            if (result != null && result.GUID != null)
            {
                ApiServiceBase.AccessToken = result.GUID;
                // Both token holders are set only when the reply carries a token, so an earlier
                // token is kept when the save fails or returns nothing.
                BaseService.AccessToken = result.GUID;
            }

            return result;
        }

        public async Task<ApplicantCreationResultContract> ValidateApplicantBasicInformation(ApplicantCreationEntity entity)
        {
            ApplicantCreationResultContract result = new ApplicantCreationResultContract();

            string _url = string.Format("api/CheckApplicantIfExist");

            var _data = new
            {
                FirstName = entity.FirstName,
                MiddleName = entity.MiddleName,
                LastName = entity.LastName,
                BirthDate = entity.BirthDate.Value.ToString("yyyy-MM-dd"),
                CountryId = entity.CountryId,
            };

            HttpContent msg = await PostRequestAsync(_url, _data);

            JsonSettings settings = new JsonSettings();

            if (msg != null)
            {
                try
                {
                    string obj = await msg.ReadAsStringAsync();

                    // Unlike the other two calls, this parse uses the settings from JsonSettings.
                    result = JsonConvert.DeserializeObject<ApplicantCreationResultContract>(obj, settings.jsonSerializerSettings());
                }
                catch
                {
                    result.StatusCode = -1;
                }

                //set token from api to all project
                if (result != null && result.GUID != null)
                    ApiServiceBase.AccessToken = result.GUID;
            }
            return result;
        }

        public async Task<ApplicantCreationResultContract> ValidateApplicantUsernameInformation(ApplicantCreationEntity entity)
        {
            ApplicantCreationResultContract result = new ApplicantCreationResultContract();

            string _url = string.Format("api/CheckUsernameIfExist?username=" + Uri.EscapeDataString(entity.Email ?? string.Empty));
            HttpContent msg = await GetRequestAsync(_url);

            if (msg != null)
            {
                try
                {
                    string obj = await msg.ReadAsStringAsync();

                    result = JsonConvert.DeserializeObject<ApplicantCreationResultContract>(obj);
                }
                catch
                {
                    result.StatusCode = -1;
                }
            }
            return result;
        }


    }
}
