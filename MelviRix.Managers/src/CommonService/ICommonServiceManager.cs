/*
 * Declares asynchronous lookups for shared reference data: countries, personal ID types, vessels,
 * flags, companies, vessel types and engines, ranks, on-shore categories, marital statuses,
 * offices and institutions. It also declares reading and uploading the profile picture. Types from
 * SeafarerProfile, PersonalIDTypes and Office are written with their full namespace because those
 * namespaces are not imported here.
 */
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities;
using MelviRix.Entities.CommonEntities;
using MelviRix.Entities.CommonEntities.Company;
using MelviRix.Entities.CommonEntities.Flag;
using MelviRix.Entities.CommonEntities.Institution;
using MelviRix.Entities.CommonEntities.OnShoreExperienceCategory;
using MelviRix.Entities.CommonEntities.Ranks;
using MelviRix.Entities.CommonEntities.Vessel;
using MelviRix.Entities.CommonEntities.VesselEngine;
using MelviRix.Entities.CommonEntities.VesselTypes;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelviRix.Managers.CommonService
{
    public interface ICommonServiceManager
    {

        /// <summary>
        /// Returns a bare list of SeafarerProfile.CountryEntity, while GetListCountries takes the
        /// same arguments and returns the CountriesEntity wrapper. CountryId defaults to null in
        /// both.
        /// </summary>
        Task<List<Entities.SeafarerProfile.CountryEntity>> GetCountries(string Username, int? CountryId = null);

        Task<CountriesEntity> GetListCountries(string Username, int? CountryId = null);

        Task<Entities.CommonEntities.PersonalIDTypes.PersonalIDTypesEntity> GetPersonalIDTypes();

        Task<VesselsEntity> GetListVessels();

        Task<FlagsEntity> GetListFlags();

        Task<CompaniesEntity> GetListCompanies();

        Task<VesselTypesEntity> GetListVesselTypes();

        Task<VesselEnginesEntity> GetListVesselEngines();

        Task<RanksEntity> GetListRanks();

        Task<OnShoreCategoriesEntity> GetListOnShoreCategory();

        Task<ProfilePictureEntity> GetProfilePicture();

        /// <summary>
        /// Takes a file name and raw image bytes and returns the same ProfilePictureEntity type as
        /// GetProfilePicture.
        /// </summary>
        Task<ProfilePictureEntity> UploadProfilePicture(string ImageFilename, byte[] ImageData);

        Task<MaritalStatusesEntity> GetMaritalStatuses();

        Task<Entities.CommonEntities.Office.OfficesEntity> GetListOffices();

        Task<InstitutionsEntity> GetListInstitutions();
    }
}
