/*
 * Wraps the profile endpoints of a remote web API for seafarers and applicants: general details,
 * contact and address data, next of kin, personal IDs, airports, a profile picture and a check on
 * whether contact data must be updated. Every method follows one pattern: it builds an empty
 * result object, sends a GET or POST through request helpers inherited from ApiServiceBase, reads
 * the reply body as text and parses it with Newtonsoft.Json into the result type. A read or parse
 * failure is caught and turned into an error status on the result, so callers check StatusCode
 * rather than catching exceptions. The class keeps no fields, so the methods share no state and
 * can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.Applicant.ApplicantOtherInformation;
using MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantAddressInformation;
using MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantContactInformation;
using MelviRix.APIService.Contracts.SeafarerProfile;
using MelviRix.APIService.Contracts.SeafarerProfile.ContactInformation;
using MelviRix.APIService.Contracts.SeafarerProfile.NextOfKin;
using MelviRix.APIService.Contracts.SeafarerProfile.PersonalID;
using MelviRix.APIService.JsonSetting;
using MelviRix.Entities;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantAddressInformation;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantContactInformation;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantOtherInformation;
using MelviRix.Entities.Models.Logging.Applicant;
using MelviRix.Entities.Models.PersonalID;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Entities.SeafarerProfile.NextOfKin;

namespace MelviRix.APIService.ProfileService
{
	/// <summary>
	/// Each public method maps one interface member to one endpoint path. When a request returns no
	/// response, the method returns the freshly built result unchanged, with no status set by this
	/// class.
	/// </summary>
	public class ProfileApiService: ApiServiceBase, IProfileApiService
	{
		/// <summary>
		/// Fetches the profile by GET with the user id appended after an ampersand; for example,
		/// user "42" gives "api/v1/GetUserProfile&amp;42". The parsed body, including whatever
		/// StatusCode it carries, becomes the result, and no Ok status is set here.
		/// </summary>
		public async Task<GeneralInfoEntity> GetUserProfile(string userID)
		{
			var generalInfoEntity = new GeneralInfoEntity();
			var id                = string.Format("api/v1/GetUserProfile&{0}", userID);
			var httpResponse      = await GetRequestAsync(id);

			if (httpResponse != null)
			{
				try
				{
					var response = await httpResponse.ReadAsStringAsync();
					generalInfoEntity = JsonConvert.DeserializeObject<GeneralInfoEntity>(response);
				}
				catch
				{
					// The assignment above never completed, so the empty entity built at the start
					// is the one marked as an error.
					generalInfoEntity.StatusCode = (int) ResponseApiCodeStatus.Error;
				}
			}

			return generalInfoEntity;


		}
		
		/// <summary>
		/// The IsApplicant flag picks the endpoint: true posts to api/GetApplicantBasicInfo and
		/// false to api/SeafarerPersonalDetails. Both send an empty string as the body. Unlike most
		/// methods here, a successful parse forces StatusCode to Ok, overwriting any value the body
		/// carried.
		/// </summary>
		public async Task<GeneralInfoContract> GetSeafarerPesonalDetails(string userID,bool IsApplicant)
		{
			var generalInfoEntityContract = new GeneralInfoContract();
					var id                = string.Empty;
					if (IsApplicant)
					{
						 id                = string.Format("api/GetApplicantBasicInfo");
					}
					else
					{
						id                = string.Format("api/SeafarerPersonalDetails");
					}
			
			         	// The generic argument is fixed to object, so the empty string is passed
			         	// as a plain object body.
			         	var httpResponse      = await PostRequestAsync<object>(id, "");

			if (httpResponse != null)
			{
				try
				{
					var response = await httpResponse.ReadAsStringAsync();
					generalInfoEntityContract = JsonConvert.DeserializeObject<GeneralInfoContract>(response);
					generalInfoEntityContract.StatusCode = (int) ResponseApiCodeStatus.Ok;
				}
				catch (Exception ex)
				{
					// If the body parsed to null, setting the status above throws. The coalesce
					// then supplies a fresh contract, so the error status can still be recorded
					// and a non-null result returned.
					generalInfoEntityContract = generalInfoEntityContract ?? new GeneralInfoContract();
					generalInfoEntityContract.StatusCode = (int) ResponseApiCodeStatus.Error;
				}
			}

			return generalInfoEntityContract;
		}

		/// <summary>
		/// Posts an empty body to the seafarer contact endpoint and returns the parsed contract
		/// with Newtonsoft's default settings. The status is whatever the parsed body sets.
		/// </summary>
		public async Task<ContactContract> GetSeafarerContactInformation(string userID)
		{
			var contactContract = new ContactContract();
			var id              = string.Format("api/SeafarerContactInformation");
			var httpResponse    = await PostRequestAsync<object>(id, "");

			if (httpResponse != null)
			{
				try
				{
					var response = await httpResponse.ReadAsStringAsync();
					contactContract = JsonConvert.DeserializeObject<ContactContract>(response);
				}
				catch
				{
					// Reached only when reading or parsing fails, so the contract here is still
					// the empty one built first.
					contactContract.StatusCode = (int) ResponseApiCodeStatus.Error;
				}
			}

			return contactContract;
		}

		/// <summary>
		/// Uses the same empty-body post as the contact getter, against the address endpoint, with
		/// default Newtonsoft settings.
		/// </summary>
		public async Task<AddressInformationContract> GetSeafarerAddressInformation(string userName)
		{
			var addressInformationContact = new AddressInformationContract();
			var id                        = string.Format("api/SeafarerAddress");
			var httpResponse              = await PostRequestAsync<object>(id, "");

			if (httpResponse != null)
			{
				try
				{
					var response = await httpResponse.ReadAsStringAsync();
					addressInformationContact = JsonConvert.DeserializeObject<AddressInformationContract>(response);
				}
				catch
				{
					addressInformationContact.StatusCode = (int) ResponseApiCodeStatus.Error;
				}
			}

			return addressInformationContact;
		}
		
		/// <summary>
		/// Posts the country id as an anonymous object whose JSON key is countryId. The reply is a
		/// bare JSON array, so it is parsed into a list and wrapped in the result rather than
		/// parsed as the result itself.
		/// </summary>
		public async Task<AirportContractResult> GetAirports(int? countryId)
		{
			var airportContractResult = new AirportContractResult();
			var id                    = string.Format("api/Airports");
			var httpResponse          = await PostRequestAsync(id, new { countryId = countryId });

			if (httpResponse != null)
			{
				try
				{
					var response = await httpResponse.ReadAsStringAsync();
					airportContractResult.Airports = JsonConvert.DeserializeObject<List<AirportContract>>(response);
					// The array carries no status, so Ok is set explicitly once parsing succeeds.
					// A reply of "[]" yields an empty Airports list with Ok.
					airportContractResult.StatusCode = (int)ResponseApiCodeStatus.Ok;
				}
				catch
				{
					airportContractResult.StatusCode = (int)ResponseApiCodeStatus.Error;
				}
			}

			return airportContractResult;
		}

		/// <summary>
		/// Requests the picture by GET with an absolute URL built from the documents base address
		/// on ApiServiceBase, with the user id as the username query value. An image reply returns
		/// the raw bytes with an empty URL. Every other case falls back to the image name
		/// "user5.png" with null bytes and an error status.
		/// </summary>
		public async Task<SeafarerProfilePicContract> GetSeafarerProfilePicture(string userID)
		{
			var profilePicContract = new SeafarerProfilePicContract();
			var url                = string.Format("{0}api/SeafarerPicture?username={1}", ApiServiceBase.SOLTAZOAppBaseDocumentsAddress, userID);
			var httpResponse       = await GetRequestAsync(url);

			if (httpResponse != null)
			{
				try
				{
					// Only media types beginning with "image/" count as a picture, such as
					// "image/png" or "image/jpeg". A JSON or HTML reply skips this block and
					// reaches the fallback below. A missing content type throws, and the catch
					// then leads to the same fallback.
					if (httpResponse.Headers.ContentType.MediaType.StartsWith("image/"))
					{
						var str      = await httpResponse.ReadAsStreamAsync();
						// The buffer is sized from the stream's Length and filled by a single Read
						// call starting at offset zero.
						var byteData = new byte[str.Length];
						str.Read(byteData, 0, (int)str.Length);
						profilePicContract.StatusCode = (int)ResponseApiCodeStatus.Ok;
						// In this path the URL is blanked and the bytes carry the picture; the
						// fallback below does the opposite.
						profilePicContract.PictureURL = "";
						profilePicContract.PictureBytes = byteData;
						return profilePicContract;
					}
				}
				catch
				{
					profilePicContract.StatusCode = (int) ResponseApiCodeStatus.Error;
				}
			}
			// Reached when the reply was missing, was not an image, or failed to read. After the
			// catch, these lines set the same error status again and also replace the URL and
			// bytes.
			profilePicContract.StatusCode = (int)ResponseApiCodeStatus.Error;
			profilePicContract.PictureURL = "user5.png";
			profilePicContract.PictureBytes = null;
			return profilePicContract;
		}
		
		/// <summary>
		/// Posts the user name and flag under the JSON keys UserName and IsNew. The reply is parsed
		/// with the options from JsonSettings, as are most of the remaining methods.
		/// </summary>
		public async Task<NextOfKinRootContract> GetSeafarerNextOfKins(string userName,bool isNew = false)
		{
			var nextOfKinRootContract 	= new NextOfKinRootContract();
			var id                    	= string.Format("api/NextOfKin");
			var httpResponse          	= await PostRequestAsync(id, new { UserName = userName,IsNew=isNew});

			if (httpResponse != null)
			{
				try
				{
					var response = await httpResponse.ReadAsStringAsync();
					// A new settings object is built on each call, so nothing is cached between
					// requests.
					var jsonSettings = new JsonSettings();
					nextOfKinRootContract = JsonConvert.DeserializeObject<NextOfKinRootContract>(response, jsonSettings.jsonSerializerSettings());
				}
				catch(Exception ex)
				{
					nextOfKinRootContract.StatusCode = (int)ResponseApiCodeStatus.Error;
				}
			}

			return nextOfKinRootContract;
		}

		/// <summary>
		/// Posts the edited address contract as given and returns the parsed result with the status
		/// from the body. A parse failure keeps the empty result and marks it as an error.
		/// </summary>
		public async Task<EditAddressInformationContractResult> EditSeafarerAddressInformation(EditAddressInformationContract address)
		{
			var editAddressInformationContractResult 	= new EditAddressInformationContractResult();
			var id                    					= string.Format("api/UpdateSeafarerAddress");
			var httpResponse          					= await PostRequestAsync(id, address);

			if (httpResponse != null)
			{
				try
				{
					var response 		= await httpResponse.ReadAsStringAsync();
					var jsonSettings 	= new JsonSettings();
					editAddressInformationContractResult = JsonConvert.DeserializeObject<EditAddressInformationContractResult>(response, jsonSettings.jsonSerializerSettings());
				}
				catch(Exception ex)
				{
					editAddressInformationContractResult.StatusCode = (int)ResponseApiCodeStatus.Error;
				}
			}

			return editAddressInformationContractResult;
		}

		/// <summary>
		/// Sends the general details to one of two endpoints chosen by IsApplicant, which defaults
		/// to false. The applicant branch posts a hand-built object with eleven named fields, so no
		/// other property of the entity is sent. The seafarer branch posts the whole entity. Both
		/// branches parse the reply the same way into the same result variable.
		/// </summary>
		public async Task<GeneralInfoResultContract> UpdateUserProfile(UpdateGeneralInfoEntity updateGeneralInfo,bool IsApplicant=false)
		{
			var generalInfoResultContract = new GeneralInfoResultContract();
			var id                        = string.Empty;
			
			if (IsApplicant)
			{
			   id 							  = string.Format("api/UpdateApplicantBasicInfo ");
			   // The property names in this anonymous object become the JSON keys, so renaming one
			   // changes what the endpoint receives.
			   var httpApplicantResponse      = await PostRequestAsync(id, new 
				{
					FirstName       	= updateGeneralInfo.FirstName,
					MiddleName      	= updateGeneralInfo.MiddleName,
					LastName        	= updateGeneralInfo.LastName,
					BirthDate       	= updateGeneralInfo.BirthDate,
					CountryId       	= updateGeneralInfo.CountryId,
					MaritalStatusId 	= updateGeneralInfo.MaritalStatusId,
					BirthPlace      	= updateGeneralInfo.BirthPlace,
					Sex             	= updateGeneralInfo.Sex,
					SocialSecurity  	= updateGeneralInfo.SocialSecurity,
					CurrentValue    	= updateGeneralInfo.CurrentValue,
					PreviousValue    	= updateGeneralInfo.PreviousValue
					                    
				});

			if (httpApplicantResponse != null)
			{
				try
				{
					var response 		= await httpApplicantResponse.ReadAsStringAsync();
					var jsonSettings 	= new JsonSettings();
					generalInfoResultContract = JsonConvert.DeserializeObject<GeneralInfoResultContract>(response, jsonSettings.jsonSerializerSettings());
				}
				catch (Exception )
				{
					// Only a failed read or parse reaches here, so the result is still the empty
					// one from the top of the method.
					generalInfoResultContract.StatusCode = (int) ResponseApiCodeStatus.Error;
				}
			}
			}
			else
			{
			 	 id                        = string.Format("api/UpdateSeafarerPersonalDetails");
			    // The full entity is serialized here, so every public property it has is sent, not
			    // only the eleven the applicant branch picks.
			    var httpResponse           = await PostRequestAsync(id, updateGeneralInfo);

				if (httpResponse != null)
				{
					try
					{
						var response 			= await httpResponse.ReadAsStringAsync();
						var jsonSettings		= new JsonSettings();
						generalInfoResultContract = JsonConvert.DeserializeObject<GeneralInfoResultContract>(response, jsonSettings.jsonSerializerSettings());
					}
					catch (Exception )
					{
						generalInfoResultContract.StatusCode = (int) ResponseApiCodeStatus.Error;
					}
				}
			}
			

			// If the chosen request returned nothing, this is the empty result built at the top.
			return generalInfoResultContract;
		}

		/// <summary>
		/// Posts the contact entity unchanged to the seafarer contacts endpoint. The reply decides
		/// the status, and a parse failure marks the empty result as an error.
		/// </summary>
		public async Task<UpdateContactInformationResultContract> UpdateSeafarerContactInformation(UpdateContactInfoEntity contactInfo)
		{
			var updateContactInformationResultContract = new UpdateContactInformationResultContract();
			var id                                     = string.Format("api/UpdateSeafarerContacts");
			var httpResponse                           = await PostRequestAsync(id, contactInfo);

			if (httpResponse != null)
			{
				try
				{
					var response 		= await httpResponse.ReadAsStringAsync();
					var jsonSettings	= new JsonSettings();
					updateContactInformationResultContract = JsonConvert.DeserializeObject<UpdateContactInformationResultContract>(response, jsonSettings.jsonSerializerSettings());
				}
				catch
				{
					updateContactInformationResultContract.StatusCode = (int) ResponseApiCodeStatus.Error;
				}
			}

			return updateContactInformationResultContract;
		}
		
		/// <summary>
		/// Posts the list entity in a single request to the ordering endpoint and returns the
		/// parsed reply.
		/// </summary>
		public async Task<NextOfKinSortingContract> UpdateNextOfKinSorting(NextOfKinSortingListEntity nextOfKins)
		{
			var nextOfKinSortingContract 	= new NextOfKinSortingContract();
            var id                    		= string.Format("api/UpdateNoKOrder");
			var httpResponse          		= await PostRequestAsync(id, nextOfKins);

			if (httpResponse != null)
			{
				try
				{
					var response = await httpResponse.ReadAsStringAsync();
					var jsonSettings = new JsonSettings();
					nextOfKinSortingContract = JsonConvert.DeserializeObject<NextOfKinSortingContract>(response, jsonSettings.jsonSerializerSettings());
				}
				catch
				{
					nextOfKinSortingContract.StatusCode = (int)ResponseApiCodeStatus.Error;
				}
			}

			return nextOfKinSortingContract;
		}
		
		/// <summary>
		/// Adding and editing both post to api/UpdateNoK. Only the entity type sent and the result
		/// type parsed differ between the two methods.
		/// </summary>
		public async Task<NextOfKinAddContract> AddNextOfKin(AddNextOfKinEntity nextOfKins)
		{
			var nextOfKinAddContract 	= new NextOfKinAddContract();
			var id                    	= string.Format("api/UpdateNoK");
			var httpResponse          	= await PostRequestAsync(id, nextOfKins);

			if (httpResponse != null)
			{
				try
				{
					var response = await httpResponse.ReadAsStringAsync();
					var jsonSettings = new JsonSettings();
					nextOfKinAddContract = JsonConvert.DeserializeObject<NextOfKinAddContract>(response, jsonSettings.jsonSerializerSettings());
				}
				catch
				{
					nextOfKinAddContract.StatusCode = (int)ResponseApiCodeStatus.Error;
				}
			}

			return nextOfKinAddContract;
		}
		
		/// <summary>
		/// Uses the same endpoint as AddNextOfKin; here the reply is parsed as the edit contract.
		/// </summary>
		public async Task<NextOfKinEditContract> EditNextOfKin(EditNextOfKinEntity nextOfKins)
		{
			var nextOfKinEditContract 	= new NextOfKinEditContract();
			var id                    	= string.Format("api/UpdateNoK");
			var httpResponse          	= await PostRequestAsync(id, nextOfKins);

			if (httpResponse != null)
			{
				try
				{
					var response = await httpResponse.ReadAsStringAsync();
					var jsonSettings = new JsonSettings();
					nextOfKinEditContract = JsonConvert.DeserializeObject<NextOfKinEditContract>(response, jsonSettings.jsonSerializerSettings());
				}
				catch
				{
					nextOfKinEditContract.StatusCode = (int)ResponseApiCodeStatus.Error;
				}
			}

			return nextOfKinEditContract;
		}
		
		/// <summary>
		/// Posts the delete entity and returns the parsed reply. If no response comes back, the
		/// empty contract is returned with no status set here.
		/// </summary>
		public async Task<NextOfKinDeleteContract> DeleteNextOfKin(DeleteNextOfKinEntity nextOfKins)
		{
			var nextOfKinDeleteContract 	= new NextOfKinDeleteContract();
			var id                    		= string.Format("api/DeleteNoK");
			var httpResponse          		= await PostRequestAsync(id, nextOfKins);

			if (httpResponse != null)
			{
				try
				{
					var response = await httpResponse.ReadAsStringAsync();
					var jsonSettings = new JsonSettings();
					nextOfKinDeleteContract = JsonConvert.DeserializeObject<NextOfKinDeleteContract>(response, jsonSettings.jsonSerializerSettings());
				}
				catch
				{
					nextOfKinDeleteContract.StatusCode = (int)ResponseApiCodeStatus.Error;
				}
			}

			return nextOfKinDeleteContract;
		}
	    
		/// <summary>
		/// Posts an empty string, which makes the generic argument string, and parses the reply
		/// into the list result.
		/// </summary>
		public async Task<PersonalIDResultContract> GetPersonalIDs()
		{
			var personalIDResultContract 	= new PersonalIDResultContract();
			var id                    		= string.Format("api/SeafarerPersonalIdList");
			var httpResponse          		= await PostRequestAsync(id, string.Empty);

			if (httpResponse != null)
			{
				try
				{
					var response = await httpResponse.ReadAsStringAsync();
					var jsonSettings = new JsonSettings();
					personalIDResultContract = JsonConvert.DeserializeObject<PersonalIDResultContract>(response, jsonSettings.jsonSerializerSettings());
				}
				catch
				{
					personalIDResultContract.StatusCode = (int)ResponseApiCodeStatus.Error;
				}
			}

			return personalIDResultContract;
		}
	    
		/// <summary>
		/// Fetches one personal ID by user name and id. The parsed reply replaces the empty
		/// contract.
		/// </summary>
		public async Task<PersonalIDContract> GetPersonalID(string Username, int ID)
		{
			var personalIDContract 	= new PersonalIDContract();
			var id                    	= string.Format("api/SeafarerPersonalId");
			// The id is sent under the list's key for it, SeafarerIdNumberId.
			var httpResponse          	= await PostRequestAsync(id, new { Username = Username, SeafarerIdNumberId = ID });

			if (httpResponse != null)
			{
				try
				{
					var response = await httpResponse.ReadAsStringAsync();
					var jsonSettings = new JsonSettings();
					personalIDContract = JsonConvert.DeserializeObject<PersonalIDContract>(response, jsonSettings.jsonSerializerSettings());
				}
				catch
				{
					personalIDContract.StatusCode = (int)ResponseApiCodeStatus.Error;
				}
			}

			return personalIDContract;
		}
	    
		public async Task<UpdatePersonalIDResultContract> UpdatePersonalID(PersonalIDModel content)
		{
			var result 			= new UpdatePersonalIDResultContract();
			var id                    	= string.Format("api/UpdateSeafarerPersonalId");
			// The model is posted unchanged. The parsed reply replaces the default result, status
			// included.
			var httpResponse          	= await PostRequestAsync(id, content);

			if (httpResponse != null)
			{
				try
				{
					var response = await httpResponse.ReadAsStringAsync();
					var jsonSettings = new JsonSettings();
					result = JsonConvert.DeserializeObject<UpdatePersonalIDResultContract>(response, jsonSettings.jsonSerializerSettings());
				}
				catch
				{
					// Reached only on a read or parse failure, so the default result carries the
					// error status back to the caller.
					result.StatusCode = (int)ResponseApiCodeStatus.Error;
				}
			}

			return result;
		}
		
		/// <summary>
		/// Asks by GET whether the user must update contact and address data. The body is read as
		/// plain text, not as a JSON object.
		/// </summary>
		public async Task<ForceUpdateContactAddressContract> CheckIfUserHasUpdatedContactAddressInformation()
		{
			var forceUpdateContactAddressContract 	= new ForceUpdateContactAddressContract();
			var id                    				= "api/ForceUpdateContact";
			var httpResponse      = await GetRequestAsync(id);

			if (httpResponse != null)
			{
				try
				{
					var response 	= await httpResponse.ReadAsStringAsync();
					// Convert.ToBoolean accepts "true" or "False" in any letter case, with
					// surrounding spaces. A body such as "1", or true wrapped in quotes, throws
					// FormatException and leads to the error status below.
					forceUpdateContactAddressContract.Result 		= Convert.ToBoolean(response);
					forceUpdateContactAddressContract.StatusCode 	= (int) ResponseApiCodeStatus.Ok;
				}
				catch
				{
					forceUpdateContactAddressContract.StatusCode 	= (int) ResponseApiCodeStatus.Error;
				}
			}

			return forceUpdateContactAddressContract;
		}
	    
		/// <summary>
		/// Posts an empty string, with the generic argument fixed to string, and parses the
		/// applicant contact reply with the shared settings.
		/// </summary>
		public async Task<ApplicantContactContract> GetApplicantContactInformation()
		{
			var applicantContactContract 	= new ApplicantContactContract();
			var id                    		= "api/GetApplicantContact";
			var httpResponse          		= await PostRequestAsync<string>(id, string.Empty);

			if (httpResponse != null)
			{
				try
				{
					var response 		= await httpResponse.ReadAsStringAsync();
					var jsonSettings 	= new JsonSettings();
					applicantContactContract = JsonConvert.DeserializeObject<ApplicantContactContract>(response, jsonSettings.jsonSerializerSettings());
				}
				catch
				{
					applicantContactContract.StatusCode = (int)ResponseApiCodeStatus.Error;
				}
			}

			return applicantContactContract;
		}
	    
		/// <summary>
		/// Posts the applicant contact entity unchanged and returns the parsed result, whose status
		/// comes from the body.
		/// </summary>
		public async Task<UpdateApplicantContactResultContract> UpdateApplicantContactInformation(UpdateApplicantContactEntity content)
		{
			var updateApplicantContactResultContract 	= new UpdateApplicantContactResultContract();
			var id                    					= "api/UpdateApplicantContactInfo";
			var httpResponse          					= await PostRequestAsync(id, content);

			if (httpResponse != null)
			{
				try
				{
					var response 		= await httpResponse.ReadAsStringAsync();
					var jsonSettings 	= new JsonSettings();
					updateApplicantContactResultContract = JsonConvert.DeserializeObject<UpdateApplicantContactResultContract>(response, jsonSettings.jsonSerializerSettings());
				}
				catch
				{
					updateApplicantContactResultContract.StatusCode = (int)ResponseApiCodeStatus.Error;
				}
			}

			return updateApplicantContactResultContract;
		}
	    
		/// <summary>
		/// Works like the applicant contact getter, against the applicant address endpoint.
		/// </summary>
		public async Task<ApplicantAddressInformationContract> GetApplicantAddressInformation()
		{
			var applicantAddressInformationContract 	= new ApplicantAddressInformationContract();
			var id                    					= "api/GetApplicantAddress";
			var httpResponse          					= await PostRequestAsync<string>(id, string.Empty);

			if (httpResponse != null)
			{
				try
				{
					var response 		= await httpResponse.ReadAsStringAsync();
					var jsonSettings 	= new JsonSettings();
					applicantAddressInformationContract = JsonConvert.DeserializeObject<ApplicantAddressInformationContract>(response, jsonSettings.jsonSerializerSettings());
				}
				catch
				{
					applicantAddressInformationContract.StatusCode = (int)ResponseApiCodeStatus.Error;
				}
			}

			return applicantAddressInformationContract;
		}
	    
		/// <summary>
		/// Posts the address entity unchanged. A failed read or parse marks the empty result as an
		/// error.
		/// </summary>
		public async Task<UpdateApplicantAddressInformationResultContract> UpdateApplicantAddressInformation(UpdateApplicantAddressInformationEntity content)
		{
			var updateApplicantAddressInformationResultContract = new UpdateApplicantAddressInformationResultContract();
			var id                    							= "api/UpdateApplicantAddress";
			var httpResponse          							= await PostRequestAsync(id, content);

			if (httpResponse != null)
			{
				try
				{
					var response 		= await httpResponse.ReadAsStringAsync();
					var jsonSettings 	= new JsonSettings();
					updateApplicantAddressInformationResultContract = JsonConvert.DeserializeObject<UpdateApplicantAddressInformationResultContract>(response, jsonSettings.jsonSerializerSettings());
				}
				catch
				{
					updateApplicantAddressInformationResultContract.StatusCode = (int)ResponseApiCodeStatus.Error;
				}
			}

			return updateApplicantAddressInformationResultContract;
		}
	    
		/// <summary>
		/// Works like the other applicant getters: an empty string body, and a reply parsed with
		/// the shared settings.
		/// </summary>
		public async Task<ApplicantOtherInformationContract> GetApplicantOtherInformation()
		{
			var applicantOtherInformationContract 	= new ApplicantOtherInformationContract();
			var id                    				= "api/GetApplicantOtherInfo";
			var httpResponse          				= await PostRequestAsync<string>(id, string.Empty);

			if (httpResponse != null)
			{
				try
				{
					var response 		= await httpResponse.ReadAsStringAsync();
					var jsonSettings 	= new JsonSettings();
					applicantOtherInformationContract = JsonConvert.DeserializeObject<ApplicantOtherInformationContract>(response, jsonSettings.jsonSerializerSettings());
				}
				catch
				{
					applicantOtherInformationContract.StatusCode = (int)ResponseApiCodeStatus.Error;
				}
			}

			return applicantOtherInformationContract;
		}
	    
		/// <summary>
		/// Posts the other-information entity unchanged and returns the parsed result with the
		/// status from the body.
		/// </summary>
		public async Task<UpdateApplicantOtherInformationResultContract> UpdateApplicantOtherInformation(UpdateApplicantOtherInformationEntity content)
		{
			var updateApplicantOtherInformationResultContract 	= new UpdateApplicantOtherInformationResultContract();
			var id                    							= "api/UpdateApplicantOtherInfo";
			var httpResponse          							= await PostRequestAsync(id, content);

			if (httpResponse != null)
			{
				try
				{
					var response 		= await httpResponse.ReadAsStringAsync();
					var jsonSettings 	= new JsonSettings();
					updateApplicantOtherInformationResultContract = JsonConvert.DeserializeObject<UpdateApplicantOtherInformationResultContract>(response, jsonSettings.jsonSerializerSettings());
				}
				catch
				{
					updateApplicantOtherInformationResultContract.StatusCode = (int)ResponseApiCodeStatus.Error;
				}
			}

			return updateApplicantOtherInformationResultContract;
		}
		
		/// <summary>
		/// Posts the optional id under the key NextOfKinId, passing the nullable value as it is.
		/// The reply is parsed into the details contract.
		/// </summary>
		public async Task<NextOfKinDetailsContract> RetrieveNextOfKinDetails(int? nextOfKinId)
		{
			var nextOfKinDetailsContract 	= new NextOfKinDetailsContract();
			var id                    		= string.Format("api/GetNextOfKinDetails");
			var httpResponse          		= await PostRequestAsync(id, new {NextOfKinId = nextOfKinId });

			if (httpResponse != null)
			{
				try
				{
					var response = await httpResponse.ReadAsStringAsync();
					var jsonSettings = new JsonSettings();
					nextOfKinDetailsContract = JsonConvert.DeserializeObject<NextOfKinDetailsContract>(response, jsonSettings.jsonSerializerSettings());
				}
				catch(Exception ex)
				{
					nextOfKinDetailsContract.StatusCode = (int)ResponseApiCodeStatus.Error;
				}
			}

			return nextOfKinDetailsContract;
		}
	}
}
