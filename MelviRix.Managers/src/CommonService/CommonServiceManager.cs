/*
 * Fetches reference lists (countries, companies, flags, ranks, vessels, ID types, marital
 * statuses, offices, institutions and others) and the user's profile picture from the common API
 * service, and turns each returned contract into an entity through the base class's Mapper. Every
 * method follows the same shape: it checks IsInternetAvailable, awaits one API call, maps the
 * contract and usually stamps a numeric status code on the entity. The methods differ mainly in
 * how they order their null, empty and -1 checks. GetProfilePicture also routes the downloaded
 * bytes through the picture service before mapping. The class's own fields are the two injected
 * services, set once in the constructor, so the methods share no mutable state and can be called
 * in any order.
 */
using MelviRix.APIService.CommonApiServices;
using MelviRix.Common.FileServices;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities.CommonEntities;
using MelviRix.Entities.CommonEntities.Company;
using MelviRix.Entities.CommonEntities.Flag;
using MelviRix.Entities.CommonEntities.Institution;
using MelviRix.Entities.CommonEntities.Office;
using MelviRix.Entities.CommonEntities.OnShoreExperienceCategory;
using MelviRix.Entities.CommonEntities.PersonalIDTypes;
using MelviRix.Entities.CommonEntities.Ranks;
using MelviRix.Entities.CommonEntities.Vessel;
using MelviRix.Entities.CommonEntities.VesselEngine;
using MelviRix.Entities.CommonEntities.VesselTypes;
using MelviRix.Entities.SeafarerProfile;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelviRix.Managers.CommonService
{
    /// <summary>
    /// Common Service Manager
    /// </summary>
    public class CommonServiceManager : ManagerBase, ICommonServiceManager
    {
        /// <summary>
        /// Remote source behind every method here; each method makes exactly one call to it per
        /// invocation.
        /// </summary>
        private readonly ICommonApiService _commonApiService;
        /// <summary>
        /// Used only by GetProfilePicture, to remove, save and then read back the image file on
        /// disk.
        /// </summary>
        private readonly IPicture _pictureService;
        /// <summary>
        /// Connectivity and mapper go to ManagerBase, which supplies the IsInternetAvailable check
        /// and the Mapper property used throughout.
        /// </summary>
        public CommonServiceManager(INetworkConnectivity networkConnectivity,
                                    ICommonApiService commonApiService,
                                    IPicture pictureService,
                                    IServiceEntityMapper mapper
                                    ) : base(networkConnectivity, mapper)
        {
            _commonApiService = commonApiService;
            _pictureService = pictureService;
        }

        /// <summary>
        /// Get Countries
        /// </summary>
        public async Task<List<CountryEntity>> GetCountries(string Username, int? CountryId)
        {
            // Starts as an empty list, and that empty list is what comes back when offline,
            // because a plain list has no status code to signal NetworkError.
            var response = new List<CountryEntity>();
            // When connectivity is reported unavailable, no API call is made at all.
            if (IsInternetAvailable())
            {
                var result = new List<MelviRix.APIService.Contracts.SeafarerProfile.CountryContract>();

                result = await _commonApiService.GetCountries(Username, CountryId);

                // Maps into the SeafarerProfile country entities; no status is set because the
                // return type is a bare list.
                response = Mapper.Map<List<MelviRix.Entities.SeafarerProfile.CountryEntity>>(result);
            }
            return response;
        }

        /// <summary>
        /// Getilist Companies
        /// </summary>
        public async Task<CompaniesEntity> GetListCompanies()
        {
            var response = new CompaniesEntity();
            if (IsInternetAvailable())
            {
                var result = new APIService.Contracts.CommonContracts.Companies.CompaniesContract();

                result = await _commonApiService.GetListCompanies();
                // On success no DataFound code is stamped here, so the status is whatever the
                // mapping carried over from the contract.
                response = Mapper.Map<CompaniesEntity>(result);
            }
            else
                response.StatusCode = (int)StatusCode.NetworkError;
            return response;
        }

        /// <summary>
        /// GetCountries
        /// </summary>
        public async Task<CountriesEntity> GetListCountries(string Username, int? CountryId)
        {
            var response = new CountriesEntity();
            if (IsInternetAvailable())
            {
                var result = new APIService.Contracts.CommonContracts.CountriesContract();

                result = await _commonApiService.GetListCountries(Username, CountryId);
                response = Mapper.Map<CountriesEntity>(result);
                // DataFound is set only when the mapped Countries list is non-null; an empty but
                // non-null list still counts as found, and a null list leaves the mapped status as
                // is.
                if (response.Countries != null)
                    response.StatusCode = (int)StatusCode.DataFound;
            }
            else
                response.StatusCode = (int)StatusCode.NetworkError;
            return response;
        }

        /// <summary>
        /// GetListFlags
        /// </summary>
        public async Task<FlagsEntity> GetListFlags()
        {
            var response = new FlagsEntity();
            if (IsInternetAvailable())
            {
                var result = new APIService.Contracts.CommonContracts.Flags.FlagsContract();

                result = await _commonApiService.GetListFlags();
                response = Mapper.Map<FlagsEntity>(result);
                // A null mapping result is replaced by a fresh entity marked EmptyResponse, so the
                // caller still gets an object; any non-null result, even one with zero items, is
                // marked DataFound.
                if (response == null)
                {
                    response = new FlagsEntity();
                    response.StatusCode = (int)StatusCode.EmptyResponse;
                }
                else
                    response.StatusCode = (int)StatusCode.DataFound;
            }
            else
                response.StatusCode = (int)StatusCode.NetworkError;
            return response;
        }

        /// <summary>
        /// GetListOnShoreCategory
        /// </summary>
        public async Task<OnShoreCategoriesEntity> GetListOnShoreCategory()
        {
            var response = new OnShoreCategoriesEntity();
            if (IsInternetAvailable())
            {
                var result = new APIService.Contracts.CommonContracts.OnShoreExperienceCategory.OnShoreCategoriesContract();

                result = await _commonApiService.GetListOnShoreCategory();
                response = Mapper.Map<OnShoreCategoriesEntity>(result);
                // Same null-to-EmptyResponse rule as GetListFlags: only a null mapping is treated
                // as empty, not an empty collection.
                if (response == null)
                {
                    response = new OnShoreCategoriesEntity();
                    response.StatusCode = (int)StatusCode.EmptyResponse;
                }
                else
                    response.StatusCode = (int)StatusCode.DataFound;
            }
            else
                response.StatusCode = (int)StatusCode.NetworkError;
            return response;
        }
        
        /// <summary>
        /// Follows the GetListFlags pattern: NetworkError offline, EmptyResponse for a null
        /// mapping, DataFound otherwise.
        /// </summary>
        public async Task<RanksEntity> GetListRanks()
        {
            var response = new RanksEntity();
            if (IsInternetAvailable())
            {
                var result = new APIService.Contracts.CommonContracts.Rank.RanksContract();

                result = await _commonApiService.GetListRanks();
                response = Mapper.Map<RanksEntity>(result);
                // Null mapping gives a fresh entity with EmptyResponse; a non-null one is marked
                // DataFound regardless of item count.
                if (response == null)
                {
                    response = new RanksEntity();
                    response.StatusCode = (int)StatusCode.EmptyResponse;
                }
                else
                    response.StatusCode = (int)StatusCode.DataFound;
            }
            else
                response.StatusCode = (int)StatusCode.NetworkError;
            return response;
        }

        /// <summary>
        /// Same connectivity, mapping and status steps as GetListRanks, applied to vessel engines.
        /// </summary>
        public async Task<VesselEnginesEntity> GetListVesselEngines()
        {
            var response = new VesselEnginesEntity();
            if (IsInternetAvailable())
            {
                var result = new APIService.Contracts.CommonContracts.VesselEngines.VesselEnginesContract();

                result = await _commonApiService.GetListVesselEngines();
                response = Mapper.Map<VesselEnginesEntity>(result);
                // Null mapping gives EmptyResponse, anything else DataFound.
                if (response == null)
                {
                    response = new VesselEnginesEntity();
                    response.StatusCode = (int)StatusCode.EmptyResponse;
                }
                else
                    response.StatusCode = (int)StatusCode.DataFound;
            }
            else
                response.StatusCode = (int)StatusCode.NetworkError;
            return response;
        }

        public async Task<VesselsEntity> GetListVessels()
        {
            var response = new VesselsEntity();
            if (IsInternetAvailable())
            {
                var result = new APIService.Contracts.CommonContracts.Vessels.VesselsContract();

                result = await _commonApiService.GetListVessels();
                response = Mapper.Map<VesselsEntity>(result);
                // The status is written straight onto the mapped entity, without the null fallback
                // the sibling list methods use.
                response.StatusCode = (int)StatusCode.DataFound;
            }
            else
                response.StatusCode = (int)StatusCode.NetworkError;
            return response;
        }

        public async Task<VesselTypesEntity> GetListVesselTypes()
        {
            var response = new VesselTypesEntity();
            if (IsInternetAvailable())
            {
                var result = new APIService.Contracts.CommonContracts.VesselTypes.VesselTypesContract();

                result = await _commonApiService.GetListVesselTypes();
                response = Mapper.Map<VesselTypesEntity>(result);
                // Null mapping gives EmptyResponse, anything else DataFound.
                if (response == null)
                {
                    response = new VesselTypesEntity();
                    response.StatusCode = (int)StatusCode.EmptyResponse;
                }
                else
                    response.StatusCode = (int)StatusCode.DataFound;
            }
            else
                response.StatusCode = (int)StatusCode.NetworkError;
            return response;
        }

        public async Task<PersonalIDTypesEntity> GetPersonalIDTypes()
        {
            var response = new PersonalIDTypesEntity();
            if (IsInternetAvailable())
            {
                var result = new APIService.Contracts.CommonContracts.PersonalIDTypes.PersonalIDTypesContract();
                result = await _commonApiService.GetListPersonalIDTypes();
                // A -1 in the contract's status is checked before the content and passed through
                // unchanged in a fresh entity, so the mapper is never called in that case.
                if (result.StatusCode == -1)
                {
                    response = new PersonalIDTypesEntity();
                    response.StatusCode = -1;
                    return response;
                }
                // A null or zero-length ID type list yields DataNotFound; for example, a contract
                // with StatusCode 0 and an empty SeafarerIdTypes list returns DataNotFound instead
                // of a mapped entity.
                if (result.SeafarerIdTypes == null || result.SeafarerIdTypes.Count.Equals(0))
                {
                    response = new PersonalIDTypesEntity();
                    response.StatusCode = (int)StatusCode.DataNotFound;
                    return response;
                }
                // Only a non-empty ID type list from a contract not flagged -1 reaches the mapper.
                response = Mapper.Map<PersonalIDTypesEntity>(result);
                response.StatusCode = (int)StatusCode.DataFound;
            }
            else
                response.StatusCode = (int)StatusCode.NetworkError;
            return response;
        }

        /// <summary>
        /// Sends the file name and raw bytes in one call; offline, the bytes are never sent and
        /// NetworkError is returned.
        /// </summary>
        public async Task<ProfilePictureEntity> UploadProfilePicture(string imageFilename, byte[] imageData)
        {
            var response = new ProfilePictureEntity();
            if (IsInternetAvailable())
            {
                var result = new APIService.Contracts.CommonContracts.ProfilePictureContract();

                result = await _commonApiService.UploadProfilePicture(imageFilename, imageData);
                // A -1 from the upload is passed through in a fresh entity without mapping.
                if (result.StatusCode == -1)
                {
                    response = new ProfilePictureEntity();
                    response.StatusCode = -1;
                    return response;
                }
                // Otherwise the status comes from the mapped contract; no DataFound code is
                // stamped.
                response = Mapper.Map<ProfilePictureEntity>(result);
            }
            else
                response.StatusCode = (int)StatusCode.NetworkError;
            return response;
        }

        public async Task<ProfilePictureEntity> GetProfilePicture()
        {
            var response = new ProfilePictureEntity();
            // Offline, this method returns the freshly created entity with no status code set,
            // unlike most methods here.
            var result = new APIService.Contracts.CommonContracts.ProfilePictureContract();
            if (IsInternetAvailable())
            {
                result = await _commonApiService.GetProfilePicture();

                // Disk work happens only when image bytes arrive. The order matters: the old file
                // is removed first, and the save is awaited so the file exists before
                // GetPictureFromDisk reads it back.
                if (result.ImageData != null)
                {
                    //Remove previously downloaded picture if any
                    _pictureService.RemovePictureFromDisk(result.ImageFilename);
                    //Save the downloaded picture to the disk from the memory 
                    await Task.WhenAll(_pictureService.SavePictureToDisk(result.ImageData, result.ImageFilename));
                    //Returns the filename of the saved picture
                    result.ImageFilename = _pictureService.GetPictureFromDisk(result.ImageFilename);
                }
                // When an image arrived, the mapped ImageFilename is the value returned by
                // GetPictureFromDisk; otherwise it is the name as sent by the API.
                response = Mapper.Map<ProfilePictureEntity>(result);
            }
            return response;
        }

        /// <summary>
        /// Checks run in a fixed order: a non-empty list wins, then a -1 status, then an empty or
        /// null list.
        /// </summary>
        public async Task<MaritalStatusesEntity> GetMaritalStatuses()
        {
            MaritalStatusesEntity response = new MaritalStatusesEntity();
            if (IsInternetAvailable())
            {
                APIService.Contracts.CommonContracts.MaritalStatusesContract result = new APIService.Contracts.CommonContracts.MaritalStatusesContract();
                result = await _commonApiService.GetMaritalStatuses();
                // A non-empty list is accepted even if StatusCode is -1; for example, three
                // statuses with StatusCode -1 return DataFound.
                if(result.MaritalStatuses != null && result.MaritalStatuses.Count > 0)
                {
                    response = Mapper.Map<MaritalStatusesEntity>(result);
                    response.StatusCode = (int)StatusCode.DataFound;
                    return response;
                }
                // This point is reached only with a null or empty list, and a -1 here is passed
                // through without mapping.
                if (result.StatusCode == -1)
                {
                    response = new MaritalStatusesEntity();
                    response.StatusCode = -1;
                    return response;
                }
                // A null or empty list that is not flagged -1 gives DataNotFound.
                if (result.MaritalStatuses == null || result.MaritalStatuses.Count.Equals(0))
                {
                    response = new MaritalStatusesEntity();
                    response.StatusCode = (int)StatusCode.DataNotFound;
                    return response;
                }
                response = Mapper.Map<MaritalStatusesEntity>(result);
                response.StatusCode = (int)StatusCode.DataFound;
            }
            else
                response.StatusCode = (int)StatusCode.NetworkError;
            return response;
        }

        public async Task<OfficesEntity> GetListOffices()
        {
            var response = new OfficesEntity();
            if (IsInternetAvailable())
            {
                var result = new APIService.Contracts.Office.OfficesContract();

                result = await _commonApiService.GetListOffices();
                // Checking result for null first keeps result.result from being read on a null
                // contract. Because the list checks come before the -1 check, an empty list with
                // StatusCode -1 returns DataNotFound here.
                if( result == null || result.result == null )
                {
                    response = new OfficesEntity();
                    response.StatusCode = (int)StatusCode.DataNotFound;
                    return response;
                }
                // An empty list is treated the same as a missing one and returns DataNotFound.
                if (result.result == null || result.result.Count.Equals(0))
                {
                    response = new OfficesEntity();
                    response.StatusCode = (int)StatusCode.DataNotFound;
                    return response;
                }
                // A non-empty list is mapped and marked DataFound, regardless of the contract's
                // own status.
                if(result.result.Count > 0)
                {
                    response = Mapper.Map<OfficesEntity>(result);
                    response.StatusCode = (int)StatusCode.DataFound;
                    return response;
                }
                if (result.StatusCode == -1)
                {
                    response = new OfficesEntity();
                    response.StatusCode = -1;
                    return response;
                }
                response = Mapper.Map<OfficesEntity>(result);
                response.StatusCode = (int)StatusCode.DataFound;
            }
            else
                response.StatusCode = (int)StatusCode.NetworkError;
            return response;
        }

        /// <summary>
        /// Same check order as GetMaritalStatuses, applied to institutions.
        /// </summary>
        public async Task<InstitutionsEntity> GetListInstitutions()
        {
            var response = new InstitutionsEntity();
            if (IsInternetAvailable())
            {
                var result = new APIService.Contracts.Institution.InstitutionsContract();

                result = await _commonApiService.GetListInstitutions();
                // A non-empty list is accepted first. An empty list with StatusCode -1 then
                // returns -1 here, whereas GetListOffices would return DataNotFound for the same
                // contract.
                if (result.result != null && result.result.Count > 0)
                {
                    response = Mapper.Map<InstitutionsEntity>(result);
                    response.StatusCode = (int)StatusCode.DataFound;
                    return response;
                }
                // A -1 is passed through in a fresh entity without mapping.
                if (result.StatusCode == -1)
                {
                    response = new InstitutionsEntity();
                    response.StatusCode = -1;
                    return response;
                }
                // A null or empty list not flagged -1 ends as DataNotFound.
                if (result.result == null || result.result.Count.Equals(0))
                {
                    response = new InstitutionsEntity();
                    response.StatusCode = (int)StatusCode.DataNotFound;
                    return response;
                }
                response = Mapper.Map<InstitutionsEntity>(result);
                response.StatusCode = (int)StatusCode.DataFound;
            }
            else
                response.StatusCode = (int)StatusCode.NetworkError;
            return response;
        }

    }
}
