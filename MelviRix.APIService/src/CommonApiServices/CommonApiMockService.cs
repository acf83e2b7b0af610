/*
 * Serves a fixed, in-memory set of countries through the ICommonApiService contract instead of
 * calling a remote service. The constructor builds the country list once, and GetCountries returns
 * it after a short delay. GetListCountries wraps that result in a CountriesContract with status
 * code 0. Every other member of the contract throws NotSupportedException, so callers can rely on
 * this class only for country lookups.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelviRix.APIService.Contracts.CommonContracts;
using MelviRix.APIService.Contracts.CommonContracts.Companies;
using MelviRix.APIService.Contracts.CommonContracts.Flags;
using MelviRix.APIService.Contracts.CommonContracts.OnShoreExperienceCategory;
using MelviRix.APIService.Contracts.CommonContracts.PersonalIDTypes;
using MelviRix.APIService.Contracts.CommonContracts.Rank;
using MelviRix.APIService.Contracts.CommonContracts.VesselEngines;
using MelviRix.APIService.Contracts.CommonContracts.VesselTypes;
using MelviRix.APIService.Contracts.CommonContracts.Vessels;
using MelviRix.APIService.Contracts.Institution;
using MelviRix.APIService.Contracts.Office;
using MelviRix.APIService.Contracts.SeafarerProfile;

namespace MelviRix.APIService.CommonApiServices
{
    /// <summary>
    /// Each new instance builds its own country list, so changes made to the list from one instance
    /// are not seen through another.
    /// </summary>
    public class CommonApiMockService : ICommonApiService
    {
        /// <summary>
        /// Set only in the constructor and never reassigned, so it is not null after construction.
        /// </summary>
        private List<CountryContract> countries;

        public CommonApiMockService()
        {
            // The three entries carry distinct CountryId values 1 to 3 in this order, which is the
            // order callers receive.
            countries = new List<CountryContract> {
                new CountryContract { CountryCode="TAI", CountryId=1, CountryName="Taiwan", DialCode=789 },
                new CountryContract { CountryCode="PHL", CountryId=2, CountryName="Philippines", DialCode=456},
                new CountryContract { CountryCode="USA", CountryId=3, CountryName="United States", DialCode=123 }
            };

        }

        /// <summary>
        /// Username and CountryId are ignored; all three countries are always returned.
        /// </summary>
        public async Task<List<CountryContract>> GetCountries(string Username, int? CountryId)
        {
            // The 500 ms pause stands in for network latency.
            await Task.Delay(500);

            // Every call hands back this same list instance, so changes a caller makes to it show
            // up in later calls.
            return countries;
        }

        public async Task<CountriesContract> GetListCountries(string Username, int? CountryId)
        {
            // Reuses GetCountries, so it has the same delay and puts that same shared list in
            // Countries; StatusCode is always 0 because no failure path exists here.
            return new CountriesContract { Countries = await GetCountries(Username, CountryId), StatusCode = 0 };
        }

        /// <summary>
        /// Each of these members throws NotSupportedException synchronously when called rather than
        /// returning a faulted task, so a caller gets the exception before it can await anything.
        /// </summary>
        public Task<PersonalIDTypesContract> GetListPersonalIDTypes() { throw new NotSupportedException(); }
        public Task<VesselsContract> GetListVessels() { throw new NotSupportedException(); }
        public Task<FlagsContract> GetListFlags() { throw new NotSupportedException(); }
        public Task<CompaniesContract> GetListCompanies() { throw new NotSupportedException(); }
        public Task<VesselTypesContract> GetListVesselTypes() { throw new NotSupportedException(); }
        public Task<VesselEnginesContract> GetListVesselEngines() { throw new NotSupportedException(); }
        public Task<RanksContract> GetListRanks() { throw new NotSupportedException(); }
        public Task<OnShoreCategoriesContract> GetListOnShoreCategory() { throw new NotSupportedException(); }
        public Task<ProfilePictureContract> GetProfilePicture() { throw new NotSupportedException(); }
        public Task<ProfilePictureContract> UploadProfilePicture(string ImageFilename, byte[] ImageData) { throw new NotSupportedException(); }
        public Task<MaritalStatusesContract> GetMaritalStatuses() { throw new NotSupportedException(); }
        public Task<OfficesContract> GetListOffices() { throw new NotSupportedException(); }
        public Task<InstitutionsContract> GetListInstitutions() { throw new NotSupportedException(); }
    }
}
