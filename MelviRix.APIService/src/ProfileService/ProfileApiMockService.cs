/*
 * Serves fixed profile data through the IProfileApiService contract, with no backing store. The
 * constructor builds one object for each kind of record (general info as both entity and contract,
 * contact, address, next of kin, picture, and two update results) and keeps them in fields. The
 * getters return those stored objects and give the same data whatever arguments are passed; some
 * wait on Task.Delay first. Write methods hand back fixed success results and leave the stored
 * data as it was. The remaining members either return a null task or throw NotSupportedException
 * directly from the call.
 */
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.CommonContracts;
using MelviRix.APIService.Contracts.SeafarerProfile;
using MelviRix.APIService.Contracts.SeafarerProfile.ContactInformation;
using MelviRix.APIService.Contracts.SeafarerProfile.NextOfKin;
using MelviRix.APIService.Contracts.SeafarerProfile.PersonalID;
using MelviRix.Entities;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantAddressInformation;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantOtherInformation;
using MelviRix.Entities.CommonEntities;
using MelviRix.Entities.Models.PersonalID;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Entities.SeafarerProfile.NextOfKin;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantContactInformation;
using MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantContactInformation;
using MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantAddressInformation;
using MelviRix.APIService.Contracts.Applicant.ApplicantOtherInformation;

namespace MelviRix.APIService.ProfileService
{
    /// <summary>
    /// Every member reads only fields that the constructor fills, so no call depends on another
    /// having run first. GetSeafarerProfilePicture is the only method that writes to a stored
    /// object.
    /// </summary>
    public class ProfileApiMockService : IProfileApiService
    {
        /// <summary>
        /// Builds every canned record up front. Within each record, the selected IDs point into
        /// that record's own option lists. For example, MaritalStatusId 0 and CountryId 0 each
        /// match the single list entry with ID 0, so a form bound to both the list and the selected
        /// ID finds its selection.
        /// </summary>
        public ProfileApiMockService()
        {
            // Entity form of the general info, filled like the contract below except that Sex is
            // the full word rather than the short code. Its Message and StatusCode are assigned
            // afterwards through the BaseEntity type instead of inside the initializer.
            userCredentialEntity = new GeneralInfoEntity()
            {
                MaritalStatuses = new List<MaritalStatusEntity>() { new MaritalStatusEntity() { MaritalStatusId = 0, MaritalStatusName = "Single"} },
                Countries = new List<CountryEntity>() { new CountryEntity() { CountryCode = "PHL", CountryId = 0, CountryName = "Philippines", DialCode = 0 } },
                FirstName = "Juan",
                MiddleName = "Lim",
                LastName = "Dela Cruz",
                Nationality = "Filipino",
                MaritalStatus = "Single",
                MaritalStatusId = 0,
                CountryId = 0,
                BirthDate = DateTime.Parse("1986-06-12"),
                BirthPlace = "Manila",
                Sex = "Male",
            };
            ((BaseEntity)userCredentialEntity).Message = "OK";
            ((BaseEntity)userCredentialEntity).StatusCode = 0;

            seaFarerDetails = new GeneralInfoContract()
            {
                SexOptions = new List<SexContract>()
                {
                    new SexContract()
                    {
                        // Sex is the short code that the seafarer's own Sex value refers to, and
                        // SexName is the display label, so Sex = "M" further down selects this
                        // option.
                        Sex = "M",
                        SexName = "Male"
                    }
                }       ,
                MaritalStatuses = new List<MaritalStatusContract>()
                {
                    new MaritalStatusContract()
                    {
                        MaritalStatusId = 0,
                        MaritalStatusName = "Single"
                    }
                }       ,
                Countries = new List<CountryContract>()
                {
                    new CountryContract()
                    {
                        // Each record carries its own country list, so the same country has
                        // different IDs and dial codes in different records. Here it has ID 0 and
                        // DialCode 0, while the next-of-kin options give it ID 2 and DialCode 456.
                        // IDs must therefore not be compared across records.
                        CountryId = 0,
                        CountryCode = "PHL",
                        CountryName = "Philippines",
                        DialCode = 0
                    }
                }       ,
                FirstName = "Juan",
                MiddleName = "Lim",
                LastName = "Dela Cruz",
                Nationality = "Philippines",
                MaritalStatus = "Single",
                MaritalStatusId = 0,
                CountryId = 0,
                BirthDate = DateTime.Parse("1986-06-12"),
                BirthPlace = "Manila",
                Sex = "M",
                StatusCode = 0,
                Message = "OK"
            };

            // Contact record with flat strings and no option lists. Like the other successful
            // reads, it has StatusCode 0 and Message OK.
            contactInformation = new ContactContract()
            {
                Email1 = "Email1@gmail.com",
                Email2 = "Email2@gmail.com",
                Message = "OK",
                MobilePhone1 = "123456789",
                MobilePhone2 = "987654321",
                Phone1 = "12345",
                Phone2 = "54321",
                SkypeId = "SkypeID@gmail.com",
                StatusCode = 0
            };

            // Bundles the option lists with the entries. Each entry's FamilyRelationshipID looks
            // up into FamilyRelationships and its CountryId into CountryOptions. For example, the
            // second entry has FamilyRelationshipID 2 and CountryId 2, which resolve to Daughter
            // and Philippines.
            listNextOfKinContract = new NextOfKinRootContract()
            {
                CountryOptions = new List<CountryContract>()
                {
                    new CountryContract()
                    {
                        // IDs in these option lists start at 1, unlike the single ID-0 entries
                        // used in the other records.
                        CountryId = 1,
                        CountryName = "Taiwan",
                        CountryCode = "TAI",
                        DialCode = 789
                    },
                    new CountryContract()
                    {
                        CountryId = 2,
                        CountryName = "Philippines",
                        CountryCode = "PHL",
                        DialCode = 456
                    },
                    new CountryContract()
                    {
                        CountryId = 3,
                        CountryName = "United States",
                        CountryCode = "USA",
                        DialCode = 123
                    },
                },

                FamilyRelationships = new List<FamilyRelationshipContract>()
                {
                    new FamilyRelationshipContract()
                    {
                        FamilyRelationshipID = 1,
                        FamilyRelationship = "Wife"
                    },
                    new FamilyRelationshipContract()
                    {
                        FamilyRelationshipID = 2,
                        FamilyRelationship = "Daughter"
                    },
                    new FamilyRelationshipContract()
                    {
                        FamilyRelationshipID = 3,
                        FamilyRelationship = "Brother"
                    },
                },

                NextOfKins = new List<NextOfKinContract>()
                {
                    new NextOfKinContract()
                    {
                        // In every entry, ID and NextOfKinID hold the same number. Order runs 1,
                        // 2, 3, matching each entry's position in the list.
                        ID = 1,
                        FirstName = "Mom",
                        LastName = "Momshie",
                        MaidenName = "TestMaiden",
                        MiddleName = "Test Middle",
                        FamilyRelationshipID = 1,
                        Order=1,
                        TelephoneNumber = "123456",
                        PhoneNumber = "09271230912",
                        CountryId = 1,
                        BirthDate = DateTime.Parse("1986-06-12"),
                        StreetAddress = "SAMPLEVEIEN 1, N-0000",
                        City = "OSLO",
                        PostalOffice = "NORWAY",
                        ZipCode = "1100",
                        IsHealthInsured = true,
                        isPensionBenificiary = true,
                        Sex = "FEMALE",
                        Email = "TestEmail@gmail.com",
                        NextOfKinID = 1
                    },
                    new NextOfKinContract()
                    {
                        ID = 2,
                        FirstName = "Girl",
                        LastName = "Daughtershie",
                        MiddleName = "Test Middle",
                        FamilyRelationshipID = 2,
                        Order=2,
                        TelephoneNumber = "123456",
                        PhoneNumber = "09271230912",
                        CountryId = 2,
                        BirthDate = DateTime.Parse("2002-06-12"),
                        StreetAddress = "SAMPLEVEIEN 1, N-0000",
                        City = "OSLO",
                        PostalOffice = "NORWAY",
                        ZipCode = "1100",
                        IsHealthInsured = false,
                        isPensionBenificiary = true,
                        Sex = "FEMALE",
                        Email = "TestEmail@gmail.com",
                        MaidenName = "Sample Maided",
                        NextOfKinID = 2
                    },
                    new NextOfKinContract()
                    {
                        ID = 3,
                        FirstName = "Boy",
                        LastName = "Brotherhood",
                        MiddleName = "Test Middle",
                        FamilyRelationshipID = 3,
                        Order=3,
                        TelephoneNumber = "123456",
                        PhoneNumber = "09271230912",
                        CountryId = 2,
                        BirthDate = DateTime.Parse("2001-06-12"),
                        StreetAddress = "SKRATADU",
                        City = "SWEDEN",
                        PostalOffice = "SWEDEN POSTAL",
                        ZipCode = "2200",
                        IsHealthInsured = true,
                        isPensionBenificiary = false,
                        Sex = "MALE",
                        Email = "TestEmail@gmail.com",
                        MaidenName = "Sample Maided",
                        NextOfKinID = 3
                    },
                }
            };

            // CountryId, ClosestairportId and AlternateairportId are all 0, each matching the only
            // entry in Countries, ClosestAirports and AlternateAirports. Both airport country IDs
            // are also 0, the ID of the one listed country.
            addressInformationContract = new AddressInformationContract()
            {
                StreetAddress = "SAMPLEVEIEN 1, N-0000",
                City = "ARENDAL",
                ZipCode = "1684",
                Municipality = "AGDENES",
                Countries = new List<CountryContract>()
                {
                    new CountryContract()
                    {
                        CountryCode = "PHL",
                        CountryId = 0,
                        CountryName = "PHILIPPINES",
                        DialCode = 2
                    }
                },
                CountryId = 0,
                ClosestAirports = new List<AirportContract>()
                {
                    new AirportContract()
                    {
                        AirportId = 0,
                        AirportName = "NAIA TERMINAL 3"
                    }
                },
                ClosestairportCountryId = 0,
                ClosestairportId = 0,
                AlternateAirports = new List<AirportContract>()
                {
                    new AirportContract()
                    {
                        AirportId = 0,
                        AirportName = "NAIA TERMINAL 1"
                    }
                },
                AlternateairportCountryId = 0,
                AlternateairportId = 0,
                StatusCode = 0,
                Message = "OK"

            };


            // Only PictureURL is set here, because GetSeafarerProfilePicture assigns PictureBytes
            // and StatusCode on every call.
            profilePic = new SeafarerProfilePicContract()
            {
                PictureURL = "user5.png",
            };

            // Single result returned by UpdateUserProfile for any input.
            generalInfoResultContract = new GeneralInfoResultContract()
            {
                Message = "OK",
                StatusCode = 0
            };

            // Single result returned by UpdateSeafarerContactInformation. Its StatusCode is 10,
            // rather than the 0 set on the other results in this class.
            updateContactInformationResult = new UpdateContactInformationResultContract()
            {
                Message = "OK",
                StatusCode = 10
            };
        }

        /// <summary>
        /// Assigned once in the constructor and never reassigned; the read and update methods
        /// return these same objects on every call.
        /// </summary>
        GeneralInfoEntity userCredentialEntity;
        GeneralInfoContract seaFarerDetails;
        ContactContract contactInformation;
        NextOfKinRootContract listNextOfKinContract;
        AddressInformationContract addressInformationContract;
        SeafarerProfilePicContract profilePic;
        GeneralInfoResultContract generalInfoResultContract;
        UpdateContactInformationResultContract updateContactInformationResult;

        /// <summary>
        /// No await here, so the returned task has already completed with the stored entity when
        /// the method returns.
        /// </summary>
        public async Task<GeneralInfoEntity> GetUserProfile(string userID)
        {
            return userCredentialEntity;
        }

        /// <summary>
        /// Returns the contract form of the general info; the result is the same for either
        /// IsApplicant value.
        /// </summary>
        public async Task<GeneralInfoContract> GetSeafarerPesonalDetails(string userID, bool IsApplicant = false)
        {
            return seaFarerDetails;
        }

        public async Task<ContactContract> GetSeafarerContactInformation(string userID)
        {
            // The 500 ms delay makes the task finish later, so callers pass through their waiting
            // state before the contact data arrives.
            await Task.Delay(500);
            return contactInformation;
        }

        public async Task<AddressInformationContract> GetSeafarerAddressInformation(string userID)
        {
            return addressInformationContract;
        }

        public async Task<SeafarerProfilePicContract> GetSeafarerProfilePicture(string userID)
        {
            await Task.Delay(100);
            // Resets the shared object on each call: PictureBytes is cleared and StatusCode set to
            // -1. Every caller therefore gets PictureURL with those same two values, whatever an
            // earlier caller did to the object.
            profilePic.PictureBytes = null;
            profilePic.StatusCode = -1;
            return profilePic;
        }

        public async Task<NextOfKinRootContract> GetSeafarerNextOfKins(string userName, bool isNew = false)
        {
            // Waits half a second, as the contact read does, then returns the stored root with its
            // three entries.
            await Task.Delay(500);
            try
            {
                return listNextOfKinContract;
            }
            catch (Exception exception)
            {
                exception.ToString();
                return null;
            }
        }

        /// <summary>
        /// This is not an async method, so it returns a null task itself rather than a task holding
        /// null. A caller has to check the task before awaiting it.
        /// </summary>
        public Task<AirportContractResult> GetAirports(int? countryId)
        {
            return null;
        }

        public async Task<EditAddressInformationContractResult> EditSeafarerAddressInformation(EditAddressInformationContract address)
        {
            // Builds a new result on each call, with StatusCode 0 and Message OK whatever address
            // is passed. The stored address record is not changed.
            return new EditAddressInformationContractResult()
            {
                Message = "OK",
                StatusCode = 0,
            };
        }

        public async Task<GeneralInfoResultContract> UpdateUserProfile(UpdateGeneralInfoEntity content, bool IsApplicant = false)
        {
            // Returns the shared result for any content and for either IsApplicant value.
            return generalInfoResultContract;
        }

        public async Task<UpdateContactInformationResultContract> UpdateSeafarerContactInformation(UpdateContactInfoEntity contactInfo)
        {
            // Waits half a second before returning the shared result, as the contact read does.
            await Task.Delay(500);
            return updateContactInformationResult;
        }

        /// <summary>
        /// The four next-of-kin write methods each build a new result with only StatusCode set to
        /// 0. The stored next-of-kin entries and their Order values stay the same after any sort,
        /// add, delete or edit.
        /// </summary>
        public async Task<NextOfKinSortingContract> UpdateNextOfKinSorting(NextOfKinSortingListEntity nextOfKins)
        {
            return new NextOfKinSortingContract()
            {
                StatusCode = 0,
            };
        }

        public async Task<NextOfKinAddContract> AddNextOfKin(AddNextOfKinEntity nextOfKins)
        {
            return new NextOfKinAddContract()
            {
                StatusCode = 0,
            };
        }

        public async Task<NextOfKinDeleteContract> DeleteNextOfKin(DeleteNextOfKinEntity nextOfKins)
        {
            return new NextOfKinDeleteContract()
            {
                StatusCode = 0,
            };
        }

        public async Task<NextOfKinEditContract> EditNextOfKin(EditNextOfKinEntity nextOfKins)
        {
            return new NextOfKinEditContract()
            {
                StatusCode = 0,
            };
        }

        /// <summary>
        /// Like GetAirports, this returns a null task rather than a task with a null result.
        /// GetPersonalID below does the same.
        /// </summary>
        public Task<PersonalIDResultContract> GetPersonalIDs(string Username)
        {
            return null;
        }

        public Task<PersonalIDContract> GetPersonalID(string Username, int ID)
        {
            return null;
        }

        /// <summary>
        /// These are plain methods, not async ones, so NotSupportedException is thrown at the call
        /// itself before any task exists. The exception reaches the caller even if the task is
        /// never awaited.
        /// </summary>
        public Task<UpdatePersonalIDResultContract> UpdatePersonalID(PersonalIDModel content)
        {
            throw new NotSupportedException();
        }

        public Task<ForceUpdateContactAddressContract> CheckIfUserHasUpdatedContactAddressInformation()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The overload without a user name throws, while the overload taking a user name returns a
        /// null task; the two need different handling.
        /// </summary>
        public Task<PersonalIDResultContract> GetPersonalIDs()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Every applicant read and update from here on throws at the call, in the same way as
        /// UpdatePersonalID.
        /// </summary>
        public Task<ApplicantContactContract> GetApplicantContactInformation()
        {
            throw new NotSupportedException();
        }

        public Task<UpdateApplicantContactResultContract> UpdateApplicantContactInformation(UpdateApplicantContactEntity content)
        {
            throw new NotSupportedException();
        }

        public Task<ApplicantAddressInformationContract> GetApplicantAddressInformation()
        {
            throw new NotSupportedException();
        }

        public Task<UpdateApplicantAddressInformationResultContract> UpdateApplicantAddressInformation(UpdateApplicantAddressInformationEntity content)
        {
            throw new NotSupportedException();
        }

        public Task<ApplicantOtherInformationContract> GetApplicantOtherInformation()
        {
            throw new NotSupportedException();
        }

        public Task<UpdateApplicantOtherInformationResultContract> UpdateApplicantOtherInformation(UpdateApplicantOtherInformationEntity content)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// The next-of-kin details lookup also throws, so details are available only through the
        /// entries returned by GetSeafarerNextOfKins.
        /// </summary>
        public Task<NextOfKinDetailsContract> RetrieveNextOfKinDetails(int? nextOfKinId)
        {
            throw new NotSupportedException();
        }
    }
}
