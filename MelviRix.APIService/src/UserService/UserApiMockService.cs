/*
 * Answers user API calls with canned entities for three fixed test accounts, all built once in the
 * constructor and kept in fields. Each supported method waits 500 ms, compares its login or user
 * name against the three accounts, and returns that account's field instance. When nothing
 * matches, it returns a freshly constructed entity with default values. Registration ignores its
 * arguments, and the remaining interface members throw NotSupportedException.
 */
using System;
using System.Threading.Tasks;
using MelviRix.APIService.Base;
using MelviRix.Entities;
using MelviRix.APIService.Contracts.Authentication;

namespace MelviRix.APIService.UserService
{
	public class UserApiMockService : ApiServiceBase, IUserApiService
	{
		//Variables

		//Jose Rizal
		LoginResultEntity joseCredentialEntity;
		/// <summary>
		/// Each account keeps four entities, and the lookups hand back these same instances. A
		/// caller that modifies a returned entity therefore changes what later calls return.
		/// </summary>
		UserInformationEntity joseInformation;
		ActivationCheckResultEntity joseActivationCheck;
		UserInformationRegistrationEntity joseInformationRegistration;

		//Emilio Aguinaldo
		LoginResultEntity emilioCredentialEntity;
		UserInformationEntity emilioInformation;
		ActivationCheckResultEntity emilioActivationCheck;
		UserInformationRegistrationEntity emilioInformationRegistration;


		//Andres Bonifacio
		LoginResultEntity andresCredentialEntity;
		UserInformationEntity andresInformation;
		ActivationCheckResultEntity andresActivationCheck;
		UserInformationRegistrationEntity andresInformationRegistration;

		//Constructor
		public UserApiMockService()
		{
			//Jose Rizal Credential
			joseCredentialEntity = new LoginResultEntity
			{
				Guid = "00000000",
				StatusCode = 0,
				Message = "OK",
				UserName = "test.user1@mail.example",
			};

			//Jose Rizal Information
			joseInformation = new UserInformationEntity
			{
				FirstName = "Jose Protacio Rizal",
				LastName = "Mercado y Alonso Realonda",
				Message = "OK",
				SeafarerNo = "11111",
				Email = "test.user1@mail.example",
				MobileNumber = "09000000001",
				CountryCode = "PH",
				StatusCode = 0

			};

			//Jose Rizal ActivationCheck
			joseActivationCheck = new ActivationCheckResultEntity
			{
				Guid = "0000000",
				StatusCode = 0,
				UserName = "test.user1@mail.example"
			};

			//Jose Rizal User Information Registration
			joseInformationRegistration = new UserInformationRegistrationEntity
			{
				UserDevice = "1234567",
				UserName = "test.user1@mail.example",
				UserPin = "123456",
				StatusCode = 0

			};

			//Emilio Aguinaldo Credential
			emilioCredentialEntity = new LoginResultEntity
			{
				Guid = "00000000",
				StatusCode = 0,
				Message = "OK",
				UserName = "test.user2@mail.example",
			};

			//Emilio Aguinaldo Information
			emilioInformation = new UserInformationEntity
			{
				FirstName = "Emilio",
				LastName = "Aguinaldo",
				Message = "OK",
				SeafarerNo = "11111",
				Email = "test.user2@mail.example",
				MobileNumber = "09000000001",
				StatusCode = 0

			};

			//Emilio Aguinaldo ActivationCheck
			emilioActivationCheck = new ActivationCheckResultEntity
			{
				Guid = "0000000",
				StatusCode = 0,
				UserName = "test.user2@mail.example"
			};

			//Emilio Aguinaldo User Information Registration
			emilioInformationRegistration = new UserInformationRegistrationEntity
			{
				UserDevice = "1234567",
				UserName = "test.user2@mail.example",
				UserPin = "123456",
				StatusCode = 0

			};

			//Andres Bonifacio User Credential
			andresCredentialEntity = new LoginResultEntity
			{
				Guid = "00000000",
				StatusCode = 3,
				Message = "OK",
				UserName = "test.user3@mail.example",
			};

			//Andres Bonifacio User Information
			andresInformation = new UserInformationEntity
			{
				FirstName = "Andres Juan Julio Bonifacio",
				LastName = "y de Castro",
				Message = "OK",
				Email = "test.user3@mail.example",
				MobileNumber = "+09000000002",
				SeafarerNo = "11111",
				StatusCode = 0

			};

			//Andres Bonofacio User ActivationCheck
			andresActivationCheck = new ActivationCheckResultEntity
			{
				Guid = "0000000",
				StatusCode = 0,
				UserName = "test.user3@mail.example"
			};

			//Andres Bonifacio User Information Registration
			andresInformationRegistration = new UserInformationRegistrationEntity
			{
				UserDevice = "1234567",
				UserName = "test.user3@mail.example",
				UserPin = "123456",
				StatusCode = 0

			};
		}



		//Methods
		public async Task<LoginResultEntity> AuthenticateUser(string login, string password, string deviceOS, string deviceBrand)
		{
			// This is the result when no account matches: a new entity whose properties keep their
			// defaults.
			LoginResultEntity result = new LoginResultEntity();

			// Every supported method waits 500 ms before answering, so callers always resume
			// asynchronously.
			await Task.Delay(500);
			// Login and password must both match one account exactly, using case-sensitive string
			// equality. deviceOS and deviceBrand are not read.
			if (login == "test.user1@mail.example" && password == "passw0rd!")
			{
				result = this.joseCredentialEntity;
			}
			else
			if (login == "test.user3@mail.example" && password == "password!")
			{
				// The third account's credential carries StatusCode 3, while the other two carry
				// 0, so this branch yields a non-zero status.
				result = this.andresCredentialEntity;
			}
			else
			if (login == "test.user2@mail.example" && password == "password!")
			{
				result = this.emilioCredentialEntity;
			}
			return result;
		}

		/// <summary>
		/// Matches on login alone, and IsApplicant is not read. An unknown login gets an empty
		/// entity.
		/// </summary>
		public async Task<UserInformationEntity> GetUserInformation(string login, bool IsApplicant = false)
		{
			UserInformationEntity result = new UserInformationEntity();

			await Task.Delay(500);
			if (login == "test.user1@mail.example")
			{
				result = this.joseInformation;
			}
			else
			if (login == "test.user3@mail.example")
			{
				// The third account's mobile number starts with a plus sign. The second account's
				// information leaves CountryCode unset.
				result = this.andresInformation;
			}
			else
			if (login == "test.user2@mail.example")
			{
				result = this.emilioInformation;
			}
			return result;
		}

		/// <summary>
		/// Looks up by user name only; AccessToken is never checked.
		/// </summary>
		public async Task<ActivationCheckResultEntity> CheckUserIfActive(string userName, string AccessToken)
		{
			ActivationCheckResultEntity result = new ActivationCheckResultEntity();

			await Task.Delay(500);
			if (userName == "test.user1@mail.example")
			{
				result = this.joseActivationCheck;
			}
			else
			if (userName == "test.user3@mail.example")
			{
				result = this.andresActivationCheck;
			}
			else
			if (userName == "test.user2@mail.example")
			{
				result = this.emilioActivationCheck;
			}
			return result;
		}

		/// <summary>
		/// Returns the first account's registration entity for any input, after the same delay.
		/// </summary>
		public async Task<UserInformationRegistrationEntity> UserInformationRegistration(string userName, string userPin, string deviceInformation)
		{
			await Task.Delay(500);
			return this.joseInformationRegistration;
		}

		/// <summary>
		/// This four-argument overload is not handled here. It throws instead of falling back to
		/// the two-argument lookup.
		/// </summary>
		public Task<ActivationCheckResultEntity> CheckUserIfActive(string userName, string AccessToken, bool isUserName = false, bool IsApplicant = false)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Token renewal always throws NotSupportedException.
		/// </summary>
		public Task<TokenRenewEntity> RenewToken(string AccessToken)
		{
			throw new NotSupportedException();
		}

		public Task<ChangePasswordContract> UserChangePassword(string userPassword)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Device logging likewise throws, so callers of this class must not depend on it.
		/// </summary>
		public Task<MobileUserDevicesEntity> LogUserDevice(string username, string token, string deviceOS, string deviceBrand)
		{
			throw new NotSupportedException();
		}
	}

	
}
