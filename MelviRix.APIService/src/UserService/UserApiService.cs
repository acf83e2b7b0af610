/*
 * Wraps the user web API calls behind async methods: login, activation check, token renewal,
 * registration, device logging, profile lookup and password change. Each one builds a request
 * entity, POSTs it through PostRequestAsync from ApiServiceBase, reads the response body as a
 * string and deserializes it with Newtonsoft.Json into the matching result entity. When no content
 * comes back, the method returns the freshly constructed result entity unchanged, and a failure
 * while reading or parsing sets its StatusCode to -2. Login, activation check and renewal also
 * write a session token into the static AccessToken of both ApiServiceBase and BaseService, so the
 * order of those calls decides which token both holders share.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using MelviRix.Entities;
using Newtonsoft.Json;
using MelviRix.Entities.ApiServices.Authorization;
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts.Authentication;
using MelviRix.Entities.Applicant.ApplicantAuthorization;
using MelviRix.PushNotification.Base;

namespace MelviRix.APIService.UserService
{
	/// <summary>
	/// Keeps no instance fields; the only state it changes is the static AccessToken of
	/// ApiServiceBase and BaseService.
	/// </summary>
	public class UserApiService : ApiServiceBase, IUserApiService
	{
		public UserApiService ()
		{
		}

		#region IUserApiService implementation

	    /// <summary>
	    /// Returns a LoginResultEntity with StatusCode -2 when the body deserializes to null or
	    /// fails to parse. When the POST yields no content, the default entity comes back and the
	    /// stored tokens are left as they were.
	    /// </summary>
	    public async Task<LoginResultEntity> AuthenticateUser(string login, string password, string deviceOS, string deviceBrand)
		{
            var loginResult = new LoginResultEntity();
            // string.Format with no arguments returns the path text unchanged.
            string apiMethod = string.Format("api/login");
            using (HttpContent httpContentPost = await PostRequestAsync(apiMethod, new UserCredentialsEntity() { UserName = login, Password = password }))
		    {
			    if (httpContentPost != null)
			    {
				    try
				    {
					    var strResult = await httpContentPost.ReadAsStringAsync();
					    loginResult = JsonConvert.DeserializeObject<LoginResultEntity>(strResult) ?? new LoginResultEntity { StatusCode = -2 };

				    }
				    catch(Exception ex)
				    {
					    loginResult.StatusCode = -2;
				    }

				    // Runs whenever content arrived, even after a parse failure, so the shared
				    // tokens take whatever Guid the result holds at that point.
				    ApiServiceBase.AccessToken = loginResult.Guid;
                    BaseService.AccessToken = loginResult.Guid;

				}
		    }

		
		    return loginResult;
		}

        /// <summary>
        /// The flags pick how userName is wrapped for the same api/isactive endpoint: isUserName
        /// wins over IsApplicant, and with neither set the value is sent as an identifier. For
        /// example, isUserName=true with IsApplicant=true still sends ApiStringQueueEntity.
        /// </summary>
        public async Task<ActivationCheckResultEntity> CheckUserIfActive(string userName,string AccessToken, bool isUserName = false, bool IsApplicant = false)
		{

            var contentResult = new ActivationCheckResultEntity();
            string apiMethod = string.Format("api/isactive");
            System.Net.Http.HttpContent httpContentPost = null;
            if (isUserName)
            {
                httpContentPost = await PostRequestAsync(apiMethod, new ApiStringQueueEntity<string>(userName));
            }
            else if(IsApplicant)
            {
                httpContentPost = await PostRequestAsync(apiMethod, new ApiNumericQueueEntity<string>(userName));
            }
            else
            {
                httpContentPost = await PostRequestAsync(apiMethod, new ApiIdentifierQueueEntity<string>(userName));
            }
            if (httpContentPost != null)
            {
                try
                {
                    var strResult = await httpContentPost.ReadAsStringAsync();
                    contentResult = JsonConvert.DeserializeObject<ActivationCheckResultEntity>(strResult);

                }
                catch (Exception ex)
                {
                    contentResult.StatusCode = -2;
                }

            }
            // The caller-supplied token is stored after the request whether or not content arrived
            // or parsing succeeded.
            ApiServiceBase.AccessToken = AccessToken;
            BaseService.AccessToken = AccessToken;

            return contentResult;

        }

        /// <summary>
        /// Sets the status codes itself rather than taking them from the server: 0 when the
        /// response carries a non-empty token, -1 when it parses but the token is null or empty,
        /// and -2 on a read or parse error. With no content, the default entity is returned.
        /// </summary>
        public async Task<TokenRenewEntity> RenewToken(string AccessToken)
        {
            var contentResult = new TokenRenewEntity();
            string apiMethod = string.Format("api/Renew");
            System.Net.Http.HttpContent httpContentPost = null;
            var tokenQueue = new ApiTokenQueueEntity<string>(AccessToken);
            // Places the current token in both shared holders before the POST; it stays there
            // unless renewal succeeds.
            ApiServiceBase.AccessToken = AccessToken;
            BaseService.AccessToken = AccessToken;
            // Disposing the content at the end of the block releases the response body once it has
            // been read.
            using (httpContentPost = await PostRequestAsync(apiMethod, tokenQueue))
            {
                if (httpContentPost != null)
                {
                    try
                    {
                        var strResult = await httpContentPost.ReadAsStringAsync();
                        contentResult = JsonConvert.DeserializeObject<TokenRenewEntity>(strResult) ?? new TokenRenewEntity();
                        if(!string.IsNullOrEmpty(contentResult.token))
                        {
                            contentResult.StatusCode = 0;
                        }
                        else
                        {
                            contentResult.StatusCode = -1;
                        }
                    }
                    catch (Exception ex)
                    {
                        contentResult.StatusCode = -2;
                    }

                }
            }
            // Only a status of 0 swaps in the new token. For example, a response of {"token":""}
            // yields -1, and the token passed in remains stored.
            if(contentResult.StatusCode == 0)
            {
                ApiServiceBase.AccessToken = contentResult.token;
                BaseService.AccessToken = contentResult.token;
            }

            return contentResult;

        }

        /// <summary>
        /// The same entity type serves as the request body (user name, PIN, device) and as the
        /// deserialized response.
        /// </summary>
        public async Task<UserInformationRegistrationEntity> UserInformationRegistration(string userName, string userPin, string deviceInformation)
        {
            var contentResult = new UserInformationRegistrationEntity();
            string apiMethod = string.Format("api/UserInformationRegistration");
            using (HttpContent httpContentPost = await PostRequestAsync(apiMethod, new UserInformationRegistrationEntity { UserName = userName, UserPin = userPin, UserDevice=deviceInformation}))
            {
                if (httpContentPost != null)
                {
                    try
                    {
                        var strResult = await httpContentPost.ReadAsStringAsync();
                        contentResult = JsonConvert.DeserializeObject<UserInformationRegistrationEntity>(strResult);

                    }
                    catch (Exception ex)
                    {
                        contentResult.StatusCode = -2;
                    }

                }
            }
            return contentResult;
        }

		/// <summary>
		/// The request body carries only the device brand, OS and token, and the parsed response
		/// replaces the local entity.
		/// </summary>
		public async Task<MobileUserDevicesEntity> LogUserDevice(string username, string token, string deviceOS, string deviceBrand)
		{
			var contentResult = new MobileUserDevicesEntity();
			string apiMethod = string.Format("api/LogDeviceInfo");
			using (HttpContent httpContentPost = await PostRequestAsync(apiMethod, new MobileUserDevicesEntity { DeviceBrand = deviceBrand, DeviceOS = deviceOS, Token = token}))
			{
				if (httpContentPost != null)
				{

					try
					{
						var strResult = await httpContentPost.ReadAsStringAsync();
						contentResult = JsonConvert.DeserializeObject<MobileUserDevicesEntity>(strResult);
					}
					catch
					{
						contentResult.StatusCode = -2;
					}

				}
			}
			return contentResult;
		}

        /// <summary>
        /// IsApplicant selects both the endpoint and how the body is read. Applicants come back as
        /// ApplicantInfoEntity and are mapped into a UserInformationEntity; other users are
        /// deserialized directly.
        /// </summary>
        public async Task<UserInformationEntity> GetUserInformation(string login,bool IsApplicant =false)
        {
            var contentResult = new UserInformationEntity();
            string apiMethod = string.Empty;
            if (IsApplicant)
                apiMethod = string.Format("api/GetApplicantInfo");
            else
                apiMethod = string.Format("api/Seafareruserinfo");
            using (HttpContent httpContentPost = await PostRequestAsync(apiMethod, new UserCredentialsEntity { UserName = login }))
            {
                if (httpContentPost != null)
                {
                    try
                    {
                        var strResult = await httpContentPost.ReadAsStringAsync();
                        if (IsApplicant)
                        {
                            ApplicantInfoEntity applicantInfo = JsonConvert.DeserializeObject<ApplicantInfoEntity>(strResult);

                            // On status 0 the applicant fields are copied across, with ApplicantNo
                            // rendered as text into SeafarerNo and the email reused as Username.
                            // Any other status is passed on in an otherwise empty entity.
                            if (applicantInfo.StatusCode == 0)
                            {
                                contentResult = new UserInformationEntity
                                {
                                    FirstName = applicantInfo.FirstName,
                                    LastName = applicantInfo.LastName,
                                    SeafarerNo = applicantInfo.ApplicantNo.Value.ToString(),
                                    Email = applicantInfo.Email,
                                    MobileNumber = applicantInfo.MobilePhone,
                                    CountryCode = applicantInfo.CountryCode,
                                    Username = applicantInfo.Email,
                                    MobileNumberCountryId = applicantInfo.MobileNumberCountryId,
                                    Birthdate = applicantInfo.Birthdate
                                };
                                contentResult.StatusCode = 0;
                            }
                            else
                            {
                                contentResult = new UserInformationEntity();
                                contentResult.StatusCode = applicantInfo.StatusCode;
                            }
                        }
                        else
                        {
                            contentResult = JsonConvert.DeserializeObject<UserInformationEntity>(strResult);
                        }
                    }
                    catch
                    {
                        // An exception during the applicant mapping is thrown before contentResult
                        // is reassigned, so the -2 lands on the initial empty entity.
                        contentResult.StatusCode = -2;
                    }

                }
            }
            return contentResult;

        }

        /// <summary>
        /// Sends only the new password, wrapped in ApiPasswordQueueEntity, and follows the same -2
        /// convention for read or parse failures.
        /// </summary>
        public async Task<ChangePasswordContract> UserChangePassword(string userPassword)
        {
            var contentResult = new ChangePasswordContract();
            string apiMethod = string.Format("api/UpdatePassword");
            using (HttpContent httpContentPost = await PostRequestAsync(apiMethod, new ApiPasswordQueueEntity<string>(userPassword)))
            {
                if (httpContentPost != null)
                {
                    try
                    {
                        var strResult = await httpContentPost.ReadAsStringAsync();
                        contentResult = JsonConvert.DeserializeObject<ChangePasswordContract>(strResult);
                    }
                    catch
                    {
                        contentResult.StatusCode = -2;
                    }

                }
            }
            return contentResult;
        }

        #endregion



    }
}
