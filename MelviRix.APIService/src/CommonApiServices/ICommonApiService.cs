/*
 * Gathers the lookup calls that fill shared reference lists: countries, personal ID types,
 * vessels, flags, companies, vessel types and engines, ranks, onshore categories, marital
 * statuses, offices and institutions. It also reads and uploads the profile picture. Every member
 * is asynchronous and returns a contract.
 */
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
using MelviRix.APIService.Contracts.SeafarerSeaService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelviRix.APIService.CommonApiServices
{
    public interface ICommonApiService
    {
        /// <summary>
        /// GetCountries and GetListCountries take the same Username and nullable CountryId but
        /// return different shapes: a plain List of CountryContract versus a CountriesContract
        /// wrapper.
        /// </summary>
        Task<List<CountryContract>> GetCountries(string Username, int? CountryId);
        Task<CountriesContract> GetListCountries(string Username, int? CountryId);
        Task<PersonalIDTypesContract> GetListPersonalIDTypes();
        Task<VesselsContract> GetListVessels();
        Task<FlagsContract> GetListFlags();
        Task<CompaniesContract> GetListCompanies();
        Task<VesselTypesContract> GetListVesselTypes();
        Task<VesselEnginesContract> GetListVesselEngines();
        Task<RanksContract> GetListRanks();
        Task<OnShoreCategoriesContract> GetListOnShoreCategory();

        Task<ProfilePictureContract> GetProfilePicture();
        /// <summary>
        /// The upload sends the image as a file name plus raw bytes and returns the same
        /// ProfilePictureContract type that GetProfilePicture reads.
        /// </summary>
        Task<ProfilePictureContract> UploadProfilePicture(string ImageFilename, byte[] ImageData);
        Task<MaritalStatusesContract> GetMaritalStatuses();

        Task<OfficesContract> GetListOffices();
        Task<InstitutionsContract> GetListInstitutions();

    }
}
