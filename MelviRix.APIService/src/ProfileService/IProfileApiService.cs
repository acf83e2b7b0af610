using Newtonsoft.Json.Linq;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.Applicant.ApplicantOtherInformation;
using MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantAddressInformation;
using MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantContactInformation;
using MelviRix.APIService.Contracts.SeafarerProfile;
using MelviRix.APIService.Contracts.SeafarerProfile.ContactInformation;
using MelviRix.APIService.Contracts.SeafarerProfile.NextOfKin;
using MelviRix.APIService.Contracts.SeafarerProfile.PersonalID;
using MelviRix.Entities;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantAddressInformation;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantContactInformation;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantOtherInformation;
using MelviRix.Entities.Models.PersonalID;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Entities.SeafarerProfile.NextOfKin;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MelviRix.APIService.ProfileService
{
    /// <summary>
    /// Profile data for seafarers and applicants.
    /// </summary>
    public interface IProfileApiService
    {

        /// <summary>
        /// Applicant calls below take no user id and act on the signed-in applicant.
        /// </summary>
        Task<GeneralInfoEntity> GetUserProfile(string userID);

        Task<ApplicantOtherInformationContract> GetApplicantOtherInformation();

        Task<UpdateApplicantOtherInformationResultContract> UpdateApplicantOtherInformation(UpdateApplicantOtherInformationEntity content);

        Task<ApplicantContactContract> GetApplicantContactInformation();

        Task<UpdateApplicantContactResultContract> UpdateApplicantContactInformation(UpdateApplicantContactEntity content);

        Task<ApplicantAddressInformationContract> GetApplicantAddressInformation();

        Task<UpdateApplicantAddressInformationResultContract> UpdateApplicantAddressInformation(UpdateApplicantAddressInformationEntity content);

        /// <summary>
        /// Get Seafarer Personal Details
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        Task<GeneralInfoContract> GetSeafarerPesonalDetails(string userID, Boolean IsApplicant);

        /// <summary>
        /// Get Seafarer Contact Information
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        Task<ContactContract> GetSeafarerContactInformation(string userID);

        /// <summary>
        /// Get Address Information
        /// </summary>
        /// <param name="userName">The selected seafarer/user to view details from. For applicants username should should be always empty</param>
        /// <returns></returns>
        Task<AddressInformationContract> GetSeafarerAddressInformation(string userName);

        /// <summary>
        /// Get Profile Picture
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        Task<SeafarerProfilePicContract> GetSeafarerProfilePicture(string userID);

        /// <summary>
        /// Get Seafarer Next of Kin (All)
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        Task<NextOfKinRootContract> GetSeafarerNextOfKins(string userName, Boolean isNew = false);

        /// <summary>
        /// Get Seafarer Airport
        /// </summary>
        /// <param name="countryId"></param>
        /// <returns></returns>
        Task<AirportContractResult> GetAirports(int? countryId);

        /// <summary>
        /// Edit SeafarerAddress Information
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        Task<EditAddressInformationContractResult> EditSeafarerAddressInformation(EditAddressInformationContract address);

        /// <summary>
        /// IsApplicant defaults to false, so applicant callers must pass true.
        /// </summary>
        Task<GeneralInfoResultContract> UpdateUserProfile(UpdateGeneralInfoEntity content, Boolean IsApplicant = false);
        Task<UpdateContactInformationResultContract> UpdateSeafarerContactInformation(UpdateContactInfoEntity contactInfo);
        /// <summary>
        /// Sends the whole next of kin list so the new order can be saved in one call.
        /// </summary>
        Task<NextOfKinSortingContract> UpdateNextOfKinSorting(NextOfKinSortingListEntity nextOfKins);
        Task<NextOfKinAddContract> AddNextOfKin(AddNextOfKinEntity nextOfKins);

        Task<NextOfKinEditContract> EditNextOfKin(EditNextOfKinEntity nextOfKins);

        Task<NextOfKinDeleteContract> DeleteNextOfKin(DeleteNextOfKinEntity nextOfKins);

        /// <summary>
        /// Takes no user name; GetPersonalID below needs both user name and id.
        /// </summary>
        Task<PersonalIDResultContract> GetPersonalIDs();

        Task<PersonalIDContract> GetPersonalID(string Username, int ID);

        Task<UpdatePersonalIDResultContract> UpdatePersonalID(PersonalIDModel content);

        /// <summary>
        /// Flagging when user contact information/address values does not meet
        /// the minimum required information.
        /// This information is need for processing of SSS benefits i.e. sickness, etc.
        /// </summary>
        /// <returns></returns>
        Task<ForceUpdateContactAddressContract> CheckIfUserHasUpdatedContactAddressInformation();

        /// <summary>
        /// nextOfKinId is nullable; null leaves the id unset.
        /// </summary>
        Task<NextOfKinDetailsContract> RetrieveNextOfKinDetails(int? nextOfKinId);
    }
}
