/*
 * Sends seafarer and applicant profile requests to the profile API and hands the results back as
 * entities. Each public method first checks network connectivity. If online, it calls the matching
 * profile API method, and in most cases maps the returned contract to an entity through the
 * mapper. If offline, it returns a freshly built entity, tagged with -1, NOINTERNET or no status
 * at all depending on the method. The profile picture method also uses the common service manager,
 * the common API upload and the on-disk picture cache. No state is kept between calls beyond the
 * injected services.
 */
using MelviRix.APIService;
using MelviRix.APIService.CommonApiServices;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.Applicant.ApplicantOtherInformation;
using MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantAddressInformation;
using MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantContactInformation;
using MelviRix.APIService.Contracts.SeafarerProfile;
using MelviRix.APIService.Contracts.SeafarerProfile.ContactInformation;
using MelviRix.APIService.Contracts.SeafarerProfile.NextOfKin;
using MelviRix.APIService.Contracts.SeafarerProfile.PersonalID;
using MelviRix.APIService.ProfileService;
using MelviRix.Common.FileServices;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantAddressInformation;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantContactInformation;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantOtherInformation;
using MelviRix.Entities.Models.PersonalID;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Entities.SeafarerProfile.ContactInformation;
using MelviRix.Entities.SeafarerProfile.NextOfKin;
using MelviRix.Entities.SeafarerProfile.PersonalID;
using MelviRix.Managers.CommonService;
using System;
using System.Threading.Tasks;

namespace MelviRix.Managers.UserProfile
{
    /// <summary>
    /// Implements IUserProfileManager as a stateless layer. Every method builds a default result up
    /// front, so the offline branch returns a non-null object instead of throwing.
    /// </summary>
    public class UserProfileManager : IUserProfileManager
    {
        /// <summary>
        /// Gate checked at the start of every method. No API call is made when CheckConnection
        /// returns false.
        /// </summary>
        INetworkConnectivity _networkConnectivity;
        IProfileApiService _profileApiService;
        IServiceEntityMapper _mapper;
        IPicture _pictureService;
        ICommonApiService _commonApiService;
        ICommonServiceManager _commonServiceManager;

        /// <summary>
        /// Only stores the six dependencies. There are no null checks, so a missing dependency
        /// surfaces as an exception on first use rather than here.
        /// </summary>
        public UserProfileManager(INetworkConnectivity networkConnectivity, IPicture pictureService, IProfileApiService profileApiService, ICommonApiService commonApiService, IServiceEntityMapper mapper, ICommonServiceManager commonServiceManager)
        {
            _profileApiService = profileApiService;
            _pictureService = pictureService;
            _mapper = mapper;
            _networkConnectivity = networkConnectivity;
            _commonApiService = commonApiService;
            _commonServiceManager = commonServiceManager;
        }

        /// <summary>
        /// Returns the API result directly without mapping, because the API already yields
        /// GeneralInfoEntity. Offline it returns an empty entity whose StatusCode is left at its
        /// default, unlike GetSeafarerPesonalDetails, which sets -1.
        /// </summary>
        public async Task<GeneralInfoEntity> GetUserProfile(string userId)
        {
            var result = new GeneralInfoEntity();
            
            if (_networkConnectivity.CheckConnection())
            {
                result = await _profileApiService.GetUserProfile(userId);
            }
            return result;
        }

        /// <summary>
        /// IsApplicant is forwarded unchanged, so the same call serves both seafarer and applicant
        /// personal details. Offline the result carries StatusCode -1.
        /// </summary>
        public async Task<GeneralInfoEntity> GetSeafarerPesonalDetails(string userName, bool IsApplicant = false)
        {
            var result = new GeneralInfoEntity();
            var contract = new GeneralInfoContract();
            if (_networkConnectivity.CheckConnection())
            {
                contract = await _profileApiService.GetSeafarerPesonalDetails(userName, IsApplicant);
                // The mapped entity replaces the pre-built default, so any status the API reports
                // comes through the mapping rather than being set here.
                result = _mapper.Map<GeneralInfoEntity>(contract);
            }
            else
                result.StatusCode = -1;

            return result;
        }

        /// <summary>
        /// Same pattern as the personal details call: fetch the contract by user name, map it to
        /// ContactInfoEntity, or return an empty entity with StatusCode -1 when offline.
        /// </summary>
        public async Task<ContactInfoEntity> GetSeafarerContactInformation(string userName)
        {
            var result = new ContactInfoEntity();
            var contract = new ContactContract();
            if (_networkConnectivity.CheckConnection())
            {
                contract = await _profileApiService.GetSeafarerContactInformation(userName);
                result = _mapper.Map<ContactInfoEntity>(contract);
            }
            else
                result.StatusCode = -1;

            return result;
        }

        /// <summary>
        /// Fetches the address contract for the user name and maps it. Offline the caller can tell
        /// the empty result apart by StatusCode -1.
        /// </summary>
        public async Task<AddressInformationEntity> GetSeafarerAddressInformation(string userName)
        {

            var result = new AddressInformationEntity();
            var contract = new AddressInformationContract();
            if (_networkConnectivity.CheckConnection())
            {
                contract = await _profileApiService.GetSeafarerAddressInformation(userName);
                result = _mapper.Map<AddressInformationEntity>(contract);
            }
            else
                result.StatusCode = -1;

            return result;
        }

        /// <summary>
        /// countryId is nullable and passed through as is. Whether a null means all countries is
        /// decided by the API service, not here.
        /// </summary>
        public async Task<AirportEntityResult> GetAirports(int? countryId)
        {
            var result = new AirportEntityResult();
            var contract = new AirportContractResult();
            if (_networkConnectivity.CheckConnection())
            {
                contract = await _profileApiService.GetAirports(countryId);
                result = _mapper.Map<AirportEntityResult>(contract);
            }
            else
                result.StatusCode = -1;

            return result;
        }

        /// <summary>
        /// Picture lookup in up to three stages. When online and loadNew is true, it first asks the
        /// common service manager for the picture, then falls back to the profile API. If the API
        /// returns bytes, they are uploaded, written to disk under filename and read back. In every
        /// other case, such as offline, loadNew false, or no bytes from the API, it reads the path
        /// from disk and falls back to a default image name.
        /// </summary>
        public async Task<SeafarerProfilePicEntity> GetSeafarerProfilePic(string userName, string filename, bool loadNew)
        {
            var result = new SeafarerProfilePicEntity();
            var contract = new SeafarerProfilePicContract();
            if (_networkConnectivity.CheckConnection() && loadNew)
            {
                var commonResult = await _commonServiceManager.GetProfilePicture();
                // ImageData?.Length > 0 is false both for a null array and for an empty one, so
                // either case moves on to the profile API request.
                if (commonResult.ImageData?.Length > 0)
                {
                    // On this path PictureURL is the image file name from the common result, not a
                    // path read from disk, and the common result's StatusCode is copied over.
                    result = new SeafarerProfilePicEntity { PictureURL = commonResult.ImageFilename, StatusCode = commonResult.StatusCode };
                    return result;
                }
                else
                {
                    // Reached only when the common service had no image data. It fetches the
                    // stored picture for userName from the profile API.
                    contract = await _profileApiService.GetSeafarerProfilePicture(userName);

                    if (contract.PictureBytes != null)
                    {
                        // Each Task.WhenAll wraps a single task, so it simply awaits it. The
                        // upload finishes before the disk write starts, and an exception from the
                        // upload stops the method before anything is saved.
                        await Task.WhenAll(_commonApiService.UploadProfilePicture(filename, contract.PictureBytes));
                        await Task.WhenAll(_pictureService.SavePictureToDisk(contract.PictureBytes, filename));

                        // The contract's PictureURL is overwritten with the path read back from
                        // disk just after saving, so the mapped entity points at the local copy.
                        contract.PictureURL = _pictureService.GetPictureFromDisk(filename);
                        result = _mapper.Map<SeafarerProfilePicEntity>(contract);
                        return result;
                    }
                }
            }

            // Shared fallback for the offline case, loadNew false, or a null PictureBytes from the
            // API. No StatusCode is set on this path, so it keeps the entity default.
            result.PictureURL = _pictureService.GetPictureFromDisk(filename);

            if (string.IsNullOrEmpty(result.PictureURL))
            {
                // Default image name used when the disk lookup returns null or an empty string.
                result.PictureURL = "user5.png";
            }
            return result;
        }

        /// <summary>
        /// isNew is forwarded to the API. Offline the empty root entity is returned without a
        /// StatusCode, so callers cannot tell it apart from an empty online reply by status.
        /// </summary>
        public async Task<NextOfKinRootEntity> GetSeafarerNextOfKins(string userName, bool isNew = false)
        {
            var result = new NextOfKinRootEntity();
            var contract = new NextOfKinRootContract();
            if (_networkConnectivity.CheckConnection())
            {
                contract = await _profileApiService.GetSeafarerNextOfKins(userName, isNew);
                result = _mapper.Map<NextOfKinRootEntity>(contract);
            }

            return result;

        }

        /// <summary>
        /// Unlike most methods here, the input entity is first mapped to a contract before the
        /// call, and the contract result is mapped back afterwards. Offline the default result has
        /// no StatusCode set.
        /// </summary>
        public async Task<EditAddressInformationEntityResult> EditSeafarerAddressInformation(EditAddressInformationEntity addressEntity)
        {
            var result = new EditAddressInformationEntityResult();
            var editContract = new EditAddressInformationContractResult();
            if (_networkConnectivity.CheckConnection())
            {
                var contract = _mapper.Map<EditAddressInformationContract>(addressEntity);
                editContract = await _profileApiService.EditSeafarerAddressInformation(contract);
                result = _mapper.Map<EditAddressInformationEntityResult>(editContract);
            }
            return result;
        }

        /// <summary>
        /// Only generalInfo and IsApplicant are sent to the API. Offline the default result is
        /// returned with no StatusCode.
        /// </summary>
        public async Task<GeneralInfoResultEntity> UpdateUserProfile(string userName, UpdateGeneralInfoEntity generalInfo, bool IsApplicant = false)
        {
            var result = new GeneralInfoResultEntity();
            var contractResult = new GeneralInfoResultContract();
            if (_networkConnectivity.CheckConnection())
            {
                contractResult = await _profileApiService.UpdateUserProfile(generalInfo, IsApplicant);
                result = _mapper.Map<GeneralInfoResultEntity>(contractResult);
            }

            return result;
        }

        /// <summary>
        /// The entity is handed to the API service directly, without mapping. Offline the default
        /// result carries no StatusCode.
        /// </summary>
        public async Task<UpdateContactInformationResultEntity> UpdateSeafarerContactInformation(UpdateContactInfoEntity contactInfo)
        {
            var result = new UpdateContactInformationResultEntity();
            var contractResult = new UpdateContactInformationResultContract();
            if (_networkConnectivity.CheckConnection())
            {

                contractResult = await _profileApiService.UpdateSeafarerContactInformation(contactInfo);
                result = _mapper.Map<UpdateContactInformationResultEntity>(contractResult);

            }

            return result;
        }

        /// <summary>
        /// Sends the reordered next-of-kin list and maps the API reply. Offline it returns
        /// StatusCode -1.
        /// </summary>
        public async Task<NextOfKinSortingEntity> UpdateNextOfKinSorting(NextOfKinSortingListEntity nextOfKins)
        {
            var result = new NextOfKinSortingEntity();
            var contractResult = new NextOfKinSortingContract();
            if (_networkConnectivity.CheckConnection())
            {

                contractResult = await _profileApiService.UpdateNextOfKinSorting(nextOfKins);
                result = _mapper.Map<NextOfKinSortingEntity>(contractResult);

            }
            else
                result.StatusCode = -1;

            return result;
        }

        /// <summary>
        /// The AddNextOfKinEntity is both the input and the result type. Only the mapped API reply
        /// is returned, not the input.
        /// </summary>
        public async Task<AddNextOfKinEntity> AddNextOfKin(AddNextOfKinEntity nextOfKin)
        {
            var result = new AddNextOfKinEntity();
            var contractResult = new NextOfKinAddContract();
            if (_networkConnectivity.CheckConnection())
            {

                contractResult = await _profileApiService.AddNextOfKin(nextOfKin);
                result = _mapper.Map<AddNextOfKinEntity>(contractResult);

                // A null mapping is swapped for an empty entity so callers always get an object.
                // That object keeps the default StatusCode rather than a not-found code.
                if (result == null)
                {
                    result = new AddNextOfKinEntity();
                }
            }
            else
                result.StatusCode = -1;

            return result;
        }

        /// <summary>
        /// Edit follows the add pattern but has no null guard after mapping, so a null mapping is
        /// returned as null.
        /// </summary>
        public async Task<EditNextOfKinEntity> EditNextOfKin(EditNextOfKinEntity nextOfKin)
        {
            var result = new EditNextOfKinEntity();
            var contractResult = new NextOfKinEditContract();
            if (_networkConnectivity.CheckConnection())
            {

                contractResult = await _profileApiService.EditNextOfKin(nextOfKin);
                result = _mapper.Map<EditNextOfKinEntity>(contractResult);

            }
            else
                result.StatusCode = -1;

            return result;
        }

        /// <summary>
        /// Sends the delete request and maps the reply. Offline it returns StatusCode -1.
        /// </summary>
        public async Task<DeleteNextOfKinEntity> DeleteNextOfKin(DeleteNextOfKinEntity nextOfKin)
        {
            var result = new DeleteNextOfKinEntity();
            var contractResult = new NextOfKinDeleteContract();
            if (_networkConnectivity.CheckConnection())
            {
                contractResult = await _profileApiService.DeleteNextOfKin(nextOfKin);
                result = _mapper.Map<DeleteNextOfKinEntity>(contractResult);

            }
            else
                result.StatusCode = -1;

            return result;
        }

        /// <summary>
        /// Normalizes the status after mapping. A mapped StatusCode of 100 is returned untouched.
        /// Otherwise, UNAUTHORIZED becomes a fresh entity holding only that code, a null or empty
        /// list becomes a fresh entity with NOTFOUND, and anything else is marked OK. For example,
        /// a non-100 code with 3 IDs becomes OK, and a non-100 code with 0 IDs becomes NOTFOUND.
        /// Offline it gives NOINTERNET.
        /// </summary>
        public async Task<PersonalIDResultEntity> GetPersonalIDs()
        {
            PersonalIDResultEntity result = new PersonalIDResultEntity();
            PersonalIDResultContract contractResult = new PersonalIDResultContract();

            if (_networkConnectivity.CheckConnection())
            {

                contractResult = await _profileApiService.GetPersonalIDs();
                result = _mapper.Map<PersonalIDResultEntity>(contractResult);

                // The checks run in a fixed order: UNAUTHORIZED is tested before the list, so an
                // unauthorized reply that also has an empty list still reports UNAUTHORIZED. The
                // fresh entities drop any partial data from the reply.
                if (result.StatusCode != 100)
                {
                if (result.StatusCode == (int)ApiServiceResponseEnum.UNAUTHORIZED)
                {
                    result = new PersonalIDResultEntity();
                    result.StatusCode = (int)ApiServiceResponseEnum.UNAUTHORIZED;
                }
                else if (result.PersonalIDs == null || result.PersonalIDs.Count.Equals(0))
                {
                    result = new PersonalIDResultEntity();
                    result.StatusCode = (int)ApiServiceResponseEnum.NOTFOUND;
                }
                else
                    result.StatusCode = (int)ApiServiceResponseEnum.OK;
                }
            }
            else
                result.StatusCode = (int)ApiServiceResponseEnum.NOINTERNET; 

            return result;
        }

        /// <summary>
        /// A null mapping gives a fresh entity with NOTFOUND. Any non-null mapping is forced to OK,
        /// replacing whatever status the API reported. Offline it returns -1.
        /// </summary>
        public async Task<PersonalIDEntity> GetPersonalID(string Username, int ID)
        {
            PersonalIDEntity result = new PersonalIDEntity();
            PersonalIDContract contractResult = new PersonalIDContract();

            if (_networkConnectivity.CheckConnection())
            {

                contractResult = await _profileApiService.GetPersonalID(Username, ID);
                result = _mapper.Map<PersonalIDEntity>(contractResult);

                if (result == null)
                {
                    result = new PersonalIDEntity();
                    result.StatusCode = (int)ApiServiceResponseEnum.NOTFOUND;
                }
                else
                    result.StatusCode = (int)ApiServiceResponseEnum.OK;
            }
            else
                result.StatusCode = -1;

            return result;
        }

        /// <summary>
        /// A result that is not null keeps the status code from the API. Only a null mapping gives
        /// NOTFOUND.
        /// </summary>
        public async Task<UpdatePersonalIDResultEntity> UpdatePersonalID(PersonalIDModel content)
        {
            UpdatePersonalIDResultEntity result = new UpdatePersonalIDResultEntity();
            UpdatePersonalIDResultContract contractResult = new UpdatePersonalIDResultContract();

            // When offline, the default result is given StatusCode -1 and no API call is made.
            if (_networkConnectivity.CheckConnection())
            {

                contractResult = await _profileApiService.UpdatePersonalID(content);
                result = _mapper.Map<UpdatePersonalIDResultEntity>(contractResult);

                if (result == null)
                {
                    result = new UpdatePersonalIDResultEntity();
                    result.StatusCode = (int)ApiServiceResponseEnum.NOTFOUND;
                }
            }
            else
                result.StatusCode = -1;

            return result;
        }

        /// <summary>
        /// Asks the API whether the user has already updated contact and address details. The
        /// mapped entity carries the answer, or StatusCode -1 when offline.
        /// </summary>
        public async Task<ForceUpdateContactAddressEntity> CheckIfUserHasUpdatedContactAddressInformation()
        {
            var result = new ForceUpdateContactAddressEntity();
            var contractResult = new ForceUpdateContactAddressContract();

            if (_networkConnectivity.CheckConnection())
            {
                contractResult = await _profileApiService.CheckIfUserHasUpdatedContactAddressInformation();
                result = _mapper.Map<ForceUpdateContactAddressEntity>(contractResult);
            }
            else
                result.StatusCode = -1;

            return result;
        }

        /// <summary>
        /// The offline case here uses the NOINTERNET enum value instead of the literal -1 used by
        /// most seafarer methods.
        /// </summary>
        public async Task<ApplicantContactEntity> GetApplicantContactInformation()
        {
            ApplicantContactEntity result = new ApplicantContactEntity();
            ApplicantContactContract contract = new ApplicantContactContract();

            if (_networkConnectivity.CheckConnection())
            {
                contract = await _profileApiService.GetApplicantContactInformation();
                result = _mapper.Map<ApplicantContactEntity>(contract);
            }
            else
                result.StatusCode = (int)ApiServiceResponseEnum.NOINTERNET;

            return result;
        }

        /// <summary>
        /// Applicant contact update. Like the contact read above, it reports NOINTERNET when
        /// offline.
        /// </summary>
        public async Task<UpdateApplicantContactResultEntity> UpdateApplicantContactInformation(UpdateApplicantContactEntity content)
        {
            var result = new UpdateApplicantContactResultEntity();
            var response = new UpdateApplicantContactResultContract();

            if (_networkConnectivity.CheckConnection())
            {
                response = await _profileApiService.UpdateApplicantContactInformation(content);
                result = _mapper.Map<UpdateApplicantContactResultEntity>(response);
            }
            else
                result.StatusCode = (int)ApiServiceResponseEnum.NOINTERNET;

            return result;
        }
         
        /// <summary>
        /// Applicant address methods return -1 when offline, unlike the applicant contact methods,
        /// so callers checking for no connection must handle both values.
        /// </summary>
        public async Task<ApplicantAddressInformationEntity> GetApplicantAddressInformation()
        {
            var result = new ApplicantAddressInformationEntity();
            var contract = new ApplicantAddressInformationContract();

            if (_networkConnectivity.CheckConnection())
            {
                contract = await _profileApiService.GetApplicantAddressInformation();
                result = _mapper.Map<ApplicantAddressInformationEntity>(contract);
            }
            else
                result.StatusCode = -1;

            return result;
        }

        /// <summary>
        /// Sends the update entity as is and maps the contract reply. Offline it returns -1.
        /// </summary>
        public async Task<UpdateApplicantAddressInformationResultEntity> UpdateApplicantAddressInformation(UpdateApplicantAddressInformationEntity content)
        {
            var result = new UpdateApplicantAddressInformationResultEntity();
            var response = new UpdateApplicantAddressInformationResultContract();

            if (_networkConnectivity.CheckConnection())
            {
                response = await _profileApiService.UpdateApplicantAddressInformation(content);
                result = _mapper.Map<UpdateApplicantAddressInformationResultEntity>(response);
            }
            else
                result.StatusCode = -1;

            return result;
        }

        /// <summary>
        /// Reads the applicant's other information and maps it. Offline it returns -1.
        /// </summary>
        public async Task<ApplicantOtherInformationEntity> GetApplicantOtherInformation()
        {
            var result = new ApplicantOtherInformationEntity();
            var contract = new ApplicantOtherInformationContract();

            if (_networkConnectivity.CheckConnection())
            {
                contract = await _profileApiService.GetApplicantOtherInformation();
                result = _mapper.Map<ApplicantOtherInformationEntity>(contract);
            }
            else
                result.StatusCode = -1;

            return result;
        }

        /// <summary>
        /// Update counterpart of the read above, with the same mapping and the same -1 offline
        /// status.
        /// </summary>
        public async Task<UpdateApplicantOtherInformationResultEntity> UpdateApplicantOtherInformation(UpdateApplicantOtherInformationEntity content)
        {
            var result = new UpdateApplicantOtherInformationResultEntity();
            var response = new UpdateApplicantOtherInformationResultContract();

            if (_networkConnectivity.CheckConnection())
            {
                response = await _profileApiService.UpdateApplicantOtherInformation(content);
                result = _mapper.Map<UpdateApplicantOtherInformationResultEntity>(response);
            }
            else
                result.StatusCode = -1;

            return result;
        }

        /// <summary>
        /// nextOfKinId is nullable and passed to the API unchanged. Offline it returns an empty
        /// details entity with StatusCode -1.
        /// </summary>
        public async Task<NextOfKinDetailsEntity> RetrieveNextOfKinDetails(int? nextOfKinId)
        {
            var result = new NextOfKinDetailsEntity();
            var contractResult = new NextOfKinDetailsContract();
            if (_networkConnectivity.CheckConnection())
            {
                contractResult = await _profileApiService.RetrieveNextOfKinDetails(nextOfKinId);
                result = _mapper.Map<NextOfKinDetailsEntity>(contractResult);

            }
            else
                result.StatusCode = -1;

            return result;
        }
    }
}
