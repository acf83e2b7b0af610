using MelviRix.Entities;
using MelviRix.Entities.Applicant.ApplicantProfile;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantAddressInformation;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantContactInformation;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantOtherInformation;
using MelviRix.Entities.Models.PersonalID;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Entities.SeafarerProfile.ContactInformation;
using MelviRix.Entities.SeafarerProfile.NextOfKin;
using MelviRix.Entities.SeafarerProfile.PersonalID;
using System.Threading.Tasks;

namespace MelviRix.Managers.UserProfile
{
    /// <summary>
    /// IUserProfileManager
    /// </summary>
    public interface IUserProfileManager
    {
        #region ApplicantProfile
        /// <summary>
        /// Applicant profile calls. Most methods in this region take no user argument, so the
        /// current user is resolved elsewhere.
        /// </summary>
        Task<GeneralInfoEntity> GetUserProfile(string userId);

        /// <summary>
        /// Gets the applicant other information.
        /// </summary>
        /// <returns></returns>
        Task<ApplicantOtherInformationEntity> GetApplicantOtherInformation();

        /// <summary>
        /// Updates the applicant other information.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns></returns>
        Task<UpdateApplicantOtherInformationResultEntity> UpdateApplicantOtherInformation(UpdateApplicantOtherInformationEntity content);

        /// <summary>
        /// Gets the applicant contact information.
        /// </summary>
        /// <returns></returns>
        Task<ApplicantContactEntity> GetApplicantContactInformation();

        /// <summary>
        /// Updates the applicant contact information.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns></returns>
        Task<UpdateApplicantContactResultEntity> UpdateApplicantContactInformation(UpdateApplicantContactEntity content);
        /// <summary>
        /// Gets the applicant address information.
        /// </summary>
        /// <returns></returns>
        Task<ApplicantAddressInformationEntity> GetApplicantAddressInformation();

        /// <summary>
        /// Updates the applicant address information.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns></returns>
        Task<UpdateApplicantAddressInformationResultEntity> UpdateApplicantAddressInformation(UpdateApplicantAddressInformationEntity content);
        #endregion

        /// <summary>
        /// Gets the seafarer pesonal details.
        /// </summary>
        /// <param name="userID">userID</param>
        /// <param name="IsApplicant">IsApplicant</param>
        /// <returns>GeneralInfoEntity</returns>
        Task<GeneralInfoEntity> GetSeafarerPesonalDetails(string userID, bool IsApplicant = false);


        /// <summary>
        /// Gets the seafarer contact information.
        /// </summary>
        /// <param name="userName">userName</param>
        /// <returns>ContactInfoEntity</returns>
        Task<ContactInfoEntity> GetSeafarerContactInformation(string userName);


        /// <summary>
        /// Gets the seafarer address information.
        /// </summary>
        /// <param name="userName">userName</param>
        /// <returns>AddressInformationEntity</returns>
        Task<AddressInformationEntity> GetSeafarerAddressInformation(string userName);

        /// <summary>
        /// Gets the seafarer profile pic.
        /// </summary>
        /// <param name="userName">userName</param>
        /// <returns>SeafarerProfilePicEntity</returns>
        Task<SeafarerProfilePicEntity> GetSeafarerProfilePic(string userName, string filename, bool loadNew);

        /// <summary>
        /// Gets the seafarer next of kins.
        /// </summary>
        /// <param name="userName">userName</param>
        /// <param name="isNew">isNew</param>
        /// <returns>NextOfKinRootEntity</returns>
        Task<NextOfKinRootEntity> GetSeafarerNextOfKins(string userName, bool isNew = false);


        /// <summary>
        /// Updates the user profile.
        /// </summary>
        /// <param name="generalInfo">generalInfo</param>
        /// <param name="IsApplicant">bool</param>
        /// <returns>GeneralInfoResultEntity</returns>
        Task<GeneralInfoResultEntity> UpdateUserProfile(string userName, UpdateGeneralInfoEntity generalInfo, bool IsApplicant = false);


        /// <summary>
        /// Gets the airports.
        /// </summary>
        /// <param name="countryId">countryId</param>
        /// <returns>AirportEntityResult</returns>
        Task<AirportEntityResult> GetAirports(int? countryId);

        /// <summary>
        /// Edits the seafarer address information.
        /// </summary>
        /// <param name="address">EditAddressInformationEntity</param>
        /// <returns>EditAddressInformationEntityResult</returns>
        Task<EditAddressInformationEntityResult> EditSeafarerAddressInformation(EditAddressInformationEntity address);


        /// <summary>
        /// Updates the seafarer contact information.
        /// </summary>
        /// <param name="contactInfo">UpdateContactInfoEntity</param>
        /// <returns>UpdateContactInformationResultEntity</returns>
        Task<UpdateContactInformationResultEntity> UpdateSeafarerContactInformation(UpdateContactInfoEntity contactInfo);

        /// <summary>
        /// Updates the next of kin sorting.
        /// </summary>
        /// <param name="param">NextOfKinSortingListEntity</param>
        /// <returns>NextOfKinSortingEntity</returns>
        Task<NextOfKinSortingEntity> UpdateNextOfKinSorting(NextOfKinSortingListEntity param);


        /// <summary>
        /// Adds the next of kin.
        /// </summary>
        /// <param name="nextOfKin">AddNextOfKinEntity</param>
        /// <returns>AddNextOfKinEntity</returns>
        Task<AddNextOfKinEntity> AddNextOfKin(AddNextOfKinEntity nextOfKin);

        /// <summary>
        /// Edits the next of kin.
        /// </summary>
        /// <param name="nextOfKin">EditNextOfKinEntity</param>
        /// <returns>EditNextOfKinEntity</returns>
        Task<EditNextOfKinEntity> EditNextOfKin(EditNextOfKinEntity nextOfKin);

        /// <summary>
        /// Deletes the next of kin.
        /// </summary>
        /// <param name="nextOfKin">DeleteNextOfKinEntity</param>
        /// <returns>DeleteNextOfKinEntity</returns>
        Task<DeleteNextOfKinEntity> DeleteNextOfKin(DeleteNextOfKinEntity nextOfKin);

        /// <summary>
        /// Gets the personal i ds.
        /// </summary>
        /// <returns>PersonalIDResultEntity</returns>
        Task<PersonalIDResultEntity> GetPersonalIDs();

        /// <summary>
        /// Gets the personal identifier.
        /// </summary>
        /// <param name="Username">The username.</param>
        /// <param name="ID">The identifier.</param>
        /// <returns>PersonalIDEntity</returns>
        Task<PersonalIDEntity> GetPersonalID(string Username, int ID);

        /// <summary>
        /// Updates the personal identifier.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns>UpdatePersonalIDResultEntity</returns>
        Task<UpdatePersonalIDResultEntity> UpdatePersonalID(PersonalIDModel content);

        /// <summary>
        /// Checks if user has updated contact address information.
        /// </summary>
        /// <returns>ForceUpdateContactAddressEntity</returns>
        Task<ForceUpdateContactAddressEntity> CheckIfUserHasUpdatedContactAddressInformation();


        /// <summary>
        /// Gets the next of kin details.
        /// </summary>
        /// <param name="nextOfKinId">nextOfKinId</param>
        /// <returns>NextOfKinDetailsEntity</returns>
        Task<NextOfKinDetailsEntity> RetrieveNextOfKinDetails(int? nextOfKinId);
    }
}
