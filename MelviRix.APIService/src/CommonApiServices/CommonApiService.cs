/*
 * Wraps remote API endpoints, mostly lookup lists for seafarer profiles, in async methods that
 * post to a relative route through the inherited PostRequestAsync and turn the JSON reply into
 * contract objects. Every method follows one path: build an empty result, post either an anonymous
 * object or an empty string, and only if content comes back read it as a string and deserialize
 * it. Most methods parse with the options from JsonSettings, while the office and institution
 * lookups use Json.NET defaults. The bare-list methods swallow errors and return an empty list,
 * and the wrapper-contract methods report a caught exception as StatusCode -1. No state is kept
 * between calls, so they can run in any order.
 */
using Newtonsoft.Json;
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts.CommonContracts;
using MelviRix.APIService.Contracts.CommonContracts.Companies;
using MelviRix.APIService.Contracts.CommonContracts.Flags;
using MelviRix.APIService.Contracts.CommonContracts.OnShoreExperienceCategory;
using MelviRix.APIService.Contracts.CommonContracts.PersonalIDTypes;
using MelviRix.APIService.Contracts.CommonContracts.Rank;
using MelviRix.APIService.Contracts.CommonContracts.VesselEngines;
using MelviRix.APIService.Contracts.CommonContracts.Vessels;
using MelviRix.APIService.Contracts.CommonContracts.VesselTypes;
using MelviRix.APIService.Contracts.Document;
using MelviRix.APIService.Contracts.Institution;
using MelviRix.APIService.Contracts.Office;
using MelviRix.APIService.Contracts.SeafarerProfile;
using MelviRix.APIService.JsonSetting;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace MelviRix.APIService.CommonApiServices
{
    /// <summary>
    /// Declares no fields of its own, so each result depends only on the method's arguments and on
    /// what ApiServiceBase does when posting.
    /// </summary>
    public class CommonApiService : ApiServiceBase, ICommonApiService
    {
        public CommonApiService()
        {
        }

        /// <summary>
        /// Returns countries as a bare list, sending CountryId in an anonymous body object. A null
        /// response or any exception while reading or parsing leaves the empty list created up
        /// front, so the caller cannot tell an empty result from an error. A JSON null body makes
        /// Json.NET return null, and that null is what the caller receives.
        /// </summary>
        public async Task<List<CountryContract>> GetCountries(string Username, int? CountryId)
        {
            List<CountryContract> countries = new List<CountryContract>();
            // string.Format with no placeholders returns the route text unchanged.
            HttpContent content = await PostRequestAsync(string.Format("api/Countries")
                , new
                {
                    CountryId = CountryId
                });
            // With null content there is nothing to read, so parsing is skipped and the initial
            // empty list is returned.
            if (content != null)
            {
                try
                {
                    var resultJson = await content.ReadAsStringAsync();
                    // A fresh JsonSettings is built on every call, and its
                    // jsonSerializerSettings() supplies the options used for parsing.
                    var jsonSettings = new JsonSettings();
                    // Any exception here is caught by the empty handler below, leaving countries
                    // as the empty list.
                    countries = JsonConvert.DeserializeObject<List<CountryContract>>(resultJson, jsonSettings.jsonSerializerSettings());
                }
                catch (Exception)
                {
                }
            }
            return countries;
        }

        /// <summary>
        /// Same flow as GetCountries with an empty-string body, and errors likewise give an empty
        /// list with no status flag.
        /// </summary>
        public async Task<List<DocumentContract>> GetDocuments()
        {
            List<DocumentContract> documents = new List<DocumentContract>();
            HttpContent content = await PostRequestAsync(string.Format("api/DocumentsList")
                , string.Empty);
            if (content != null)
            {
                try
                {
                    var resultJson = await content.ReadAsStringAsync();
                    var jsonSettings = new JsonSettings();
                    documents = JsonConvert.DeserializeObject<List<DocumentContract>>(resultJson, jsonSettings.jsonSerializerSettings());
                }
                catch (Exception)
                {
                }
            }
            return documents;
        }

        /// <summary>
        /// Wraps the list in CompaniesContract so failure can be flagged. A parse or read exception
        /// sets StatusCode to -1, while a null response leaves the contract exactly as constructed.
        /// </summary>
        public async Task<CompaniesContract> GetListCompanies()
        {
            CompaniesContract result = new CompaniesContract();
            HttpContent content = await PostRequestAsync(string.Format("api/GetCompanyList")
                , string.Empty);
            if (content != null)
            {
                try
                {
                    var resultJson = await content.ReadAsStringAsync();
                    var jsonSettings = new JsonSettings();
                    // The reply is a JSON array, so it fills only the Companies property, and
                    // other fields keep their constructed values.
                    result.Companies = JsonConvert.DeserializeObject<List<CompanyContract>>(resultJson, jsonSettings.jsonSerializerSettings());
                }
                catch
                {
                    // Only exceptions reach here, because a null response skips the try block and
                    // StatusCode is never changed.
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        /// <summary>
        /// Same request as GetCountries, but failure is reported through StatusCode -1 on the
        /// wrapper instead of being hidden behind an empty list.
        /// </summary>
        public async Task<CountriesContract> GetListCountries(string Username, int? CountryId)
        {
            CountriesContract result = new CountriesContract();
            HttpContent content = await PostRequestAsync(string.Format("api/Countries")
                , new
                {
                    CountryId = CountryId
                });
            if (content != null)
            {
                try
                {
                    var resultJson = await content.ReadAsStringAsync();
                    var jsonSettings = new JsonSettings();
                    result.Countries = JsonConvert.DeserializeObject<List<CountryContract>>(resultJson, jsonSettings.jsonSerializerSettings());
                }
                catch
                {
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike the ranks or vessel lookups, this sets StatusCode to 0 after a parse that does
        /// not throw, so 0 means parsed and -1 means a read or parse error. A null response keeps
        /// the constructed value.
        /// </summary>
        public async Task<FlagsContract> GetListFlags()
        {
            FlagsContract result = new FlagsContract();
            var content = await PostRequestAsync(string.Format("api/GetFlagList")
                , string.Empty);
            if (content != null)
            {
                try
                {
                    var resultJson = await content.ReadAsStringAsync();
                    var jsonSettings = new JsonSettings();
                    result.Flags = JsonConvert.DeserializeObject<List<FlagContract>>(resultJson, jsonSettings.jsonSerializerSettings());
                    // A JSON null body still reaches this line, leaving Flags null while
                    // StatusCode reads 0.
                    result.StatusCode = 0;
                }
                catch
                {
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        public async Task<OnShoreCategoriesContract> GetListOnShoreCategory()
        {
            OnShoreCategoriesContract result = new OnShoreCategoriesContract();
            var content = await PostRequestAsync(string.Format("api/GetOnshoreCategoryList")
                , string.Empty);
            if (content != null)
            {
                try
                {
                    var resultJson = await content.ReadAsStringAsync();
                    var jsonSettings = new JsonSettings();
                    result.OnShoreCategories = JsonConvert.DeserializeObject<List<OnShoreCategoryContract>>(resultJson, jsonSettings.jsonSerializerSettings());
                }
                catch
                {
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        /// <summary>
        /// The whole contract is deserialized rather than a list property, so the reply must match
        /// the PersonalIDTypesContract shape itself.
        /// </summary>
        public async Task<PersonalIDTypesContract> GetListPersonalIDTypes()
        {
            PersonalIDTypesContract result = new PersonalIDTypesContract();
            HttpContent content = await PostRequestAsync(string.Format("api/SeafarerIdTypes")
                , string.Empty);
            if (content != null)
            {
                try
                {
                    var resultJson = await content.ReadAsStringAsync();
                    var jsonSettings = new JsonSettings();
                    // Replaces the initial object. If the body is JSON null, result becomes null,
                    // the next line throws NullReferenceException, and the handler swaps in a
                    // fresh contract marked -1.
                    result = JsonConvert.DeserializeObject<PersonalIDTypesContract>(resultJson, jsonSettings.jsonSerializerSettings());
                    result.StatusCode = 0;
                }
                catch
                {
                    // Covers the JSON null case traced above. If the exception came from reading
                    // or parsing instead, result is still the object made at the start and is
                    // kept.
                    result = result ?? new PersonalIDTypesContract();
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        /// <summary>
        /// Same list-into-wrapper pattern as GetListCompanies, with StatusCode touched only on an
        /// exception.
        /// </summary>
        public async Task<RanksContract> GetListRanks()
        {
            RanksContract result = new RanksContract();
            HttpContent content = await PostRequestAsync(string.Format("api/GetRankList")
                 , string.Empty);
            if (content != null)
            {
                try
                {
                    var resultJson = await content.ReadAsStringAsync();
                    var jsonSettings = new JsonSettings();
                    result.Ranks = JsonConvert.DeserializeObject<List<RankContract>>(resultJson, jsonSettings.jsonSerializerSettings());
                }
                catch
                {
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        public async Task<VesselEnginesContract> GetListVesselEngines()
        {
            // Vessel engines, vessels and vessel types below repeat the GetListRanks flow, each
            // filling one list property from a JSON array.
            var result = new VesselEnginesContract();
            var content = await PostRequestAsync(string.Format("api/GetVesselEngineList")
                 , string.Empty);
            if (content != null)
            {
                try
                {
                    var resultJson = await content.ReadAsStringAsync();
                    var jsonSettings = new JsonSettings();
                    result.VesselEngines = JsonConvert.DeserializeObject<List<VesselEngineContract>>(resultJson, jsonSettings.jsonSerializerSettings());
                }
                catch
                {
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        public async Task<VesselsContract> GetListVessels()
        {
            var result = new VesselsContract();
            HttpContent content = await PostRequestAsync(string.Format("api/GetVesselList")
                 , string.Empty);
            if (content != null)
            {
                try
                {
                    var resultJson = await content.ReadAsStringAsync();
                    var jsonSettings = new JsonSettings();
                    result.Vessels = JsonConvert.DeserializeObject<List<VesselContract>>(resultJson, jsonSettings.jsonSerializerSettings());
                }
                catch
                {
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        public async Task<VesselTypesContract> GetListVesselTypes()
        {
            var result = new VesselTypesContract();
            // A null response here returns the wrapper untouched, and only a thrown exception sets
            // -1.
            var content = await PostRequestAsync(string.Format("api/GetVesselTypeList")
                , string.Empty);
            if (content != null)
            {
                try
                {
                    var resultJson = await content.ReadAsStringAsync();
                    var jsonSettings = new JsonSettings();
                    result.VesselTypes = JsonConvert.DeserializeObject<List<VesselTypeContract>>(resultJson, jsonSettings.jsonSerializerSettings());
                }
                catch
                {
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        /// <summary>
        /// Sends the filename and raw image bytes together as one anonymous object, and how the
        /// bytes are encoded depends on the serializer inside PostRequestAsync. The reply is parsed
        /// as a whole ProfilePictureContract, with the same JSON null handling as
        /// GetListPersonalIDTypes.
        /// </summary>
        public async Task<ProfilePictureContract> UploadProfilePicture(string ImageFilename, byte[] ImageData)
        {
            var result = new ProfilePictureContract();
            var content = await PostRequestAsync(string.Format("api/UploadProfilePicture")
                , new
                {
                    ImageFilename = ImageFilename,
                    ImageData = ImageData
                });
            if (content != null)
            {
                try
                {
                    var resultJson = await content.ReadAsStringAsync();
                    var jsonSettings = new JsonSettings();
                    result = JsonConvert.DeserializeObject<ProfilePictureContract>(resultJson, jsonSettings.jsonSerializerSettings());
                    result.StatusCode = 0;
                }
                catch
                {
                    // Keeps the object created at the start when parsing itself threw, and builds
                    // a new one only when result was set to null.
                    result = result ?? new ProfilePictureContract();
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        /// <summary>
        /// No identifying value is sent in the body, and the reply is handled exactly as in
        /// UploadProfilePicture: StatusCode 0 on a parse that does not throw, -1 after an
        /// exception.
        /// </summary>
        public async Task<ProfilePictureContract> GetProfilePicture()
        {
            var result = new ProfilePictureContract();
            var content = await PostRequestAsync(string.Format("api/GetProfilePicture")
                , string.Empty);
            if (content != null)
            {
                try
                {
                    var resultJson = await content.ReadAsStringAsync();
                    var jsonSettings = new JsonSettings();
                    result = JsonConvert.DeserializeObject<ProfilePictureContract>(resultJson, jsonSettings.jsonSerializerSettings());
                    result.StatusCode = 0;
                }
                catch
                {
                    result = result ?? new ProfilePictureContract();
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        public async Task<MaritalStatusesContract> GetMaritalStatuses()
        {
            MaritalStatusesContract result = new MaritalStatusesContract();
            // The JSON array fills only MaritalStatuses, and StatusCode is set only when an
            // exception is caught.
            HttpContent content = await PostRequestAsync(string.Format("api/GetMaritalStatus")
                       , string.Empty);
            if (content != null)
            {
                try
                {
                    var resultJson = await content.ReadAsStringAsync();
                    var jsonSettings = new JsonSettings();
                    result.MaritalStatuses = JsonConvert.DeserializeObject<List<MaritalStatusContract>>(resultJson, jsonSettings.jsonSerializerSettings());
                }
                catch
                {
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        /// <summary>
        /// Deserializes the whole OfficesContract without the JsonSettings options, so Json.NET
        /// defaults apply. A JSON null body makes result null, and since nothing touches it
        /// afterwards the method returns null instead of throwing.
        /// </summary>
        public async Task<OfficesContract> GetListOffices()
        {
            OfficesContract result = new OfficesContract();
            HttpContent content = await PostRequestAsync(string.Format("api/GetOfficeListForApplicant")
                , string.Empty);
            if (content != null)
            {
                try
                {
                    var resultJson = await content.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<OfficesContract>(resultJson);
                }
                catch
                {
                    // Reached only when reading or parsing throws, at which point result is still
                    // the object created at the start, so this assignment cannot hit a null.
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        /// <summary>
        /// Same flow as GetListOffices, including default serializer settings and a null return for
        /// a JSON null body.
        /// </summary>
        public async Task<InstitutionsContract> GetListInstitutions()
        {
            InstitutionsContract result = new InstitutionsContract();
            HttpContent content = await PostRequestAsync(string.Format("api/GetInstitutionList")
                , string.Empty);
            if (content != null)
            {
                try
                {
                    var resultJson = await content.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<InstitutionsContract>(resultJson);
                }
                catch
                {
                    // As in GetListOffices, the exception leaves result as the object created at
                    // the start, so marking it -1 is safe from a null.
                    result.StatusCode = -1;
                }
            }
            return result;
        }
    }
}
