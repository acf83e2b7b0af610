/*
 * Wraps calls to a remote API that send an SMS code, validate it, assign a new PIN and look up
 * seafarer details. Each method builds a request entity, sends it through the base class POST or
 * GET helper and deserializes the JSON body into a freshly created result entity. If no response
 * stream comes back, that default result is returned as it stands. If reading or parsing fails,
 * its StatusCode becomes EmptyResultSet. The validation methods also write an access token into
 * the static AccessToken of both ApiServiceBase and the push notification BaseService, so the
 * token is held in shared static state.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MelviRix.APIService.Base;
using MelviRix.Entities;
using MelviRix.Entities.Authentication;

namespace MelviRix.APIService.UserForgotPinService
{
    /// <summary>
    /// Keeps no instance state; the only state it touches is the two static AccessToken properties.
    /// </summary>
    public class UserForgotPinApiService : ApiServiceBase, IUserForgotPinApiService
    {
        public async Task<UserOTPResultEntity> SendOTP(string UserName, string MobileNumber, string Position)
        {
            UserOTPResultEntity result = new UserOTPResultEntity();

            string relativePath = string.Format("api/SendSMSpin");

            SMSPinEntity data = new SMSPinEntity();
            // Position decides which field carries UserName: "Seafarer" fills SeafarerNumber and
            // "Applicant" fills ApplicantId, compared case-sensitively.
            switch (Position)
            {
                case "Seafarer":
                    data = new SMSPinEntity()
                    {
                        SeafarerNumber = UserName,
                        Position = Position
                    }
                    ;
                    break;
                case "Applicant":
                    data = new SMSPinEntity()
                    {
                        ApplicantId = UserName,
                        Position = Position
                    };
                    break;
                // Any other Position, null included, leaves data as the empty entity created
                // above, and that empty entity is still posted.
                default:
                    break;
            }


            var receiveStream = await PostRequestAsync(relativePath, data);

            // With a null stream the result keeps its default values and no StatusCode is set.
            if (receiveStream != null)
            {
                try
                {
                    string resultJson = await receiveStream.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<UserOTPResultEntity>(resultJson);
                }
                catch
                {
                    // Reached when reading or deserializing throws; result is still the default
                    // instance created at the start, so only its code changes.
                    result.StatusCode = (int)StatusCode.EmptyResultSet;
                }
            }
            return result;
        }

        public async Task<UserPinUpdateEntity> UserPinUpdate(string Username, string UserPin)
        {
            UserPinUpdateEntity result = new UserPinUpdateEntity();

            string relativePath = string.Format("api/AssignPin");

            // The new PIN goes in the pin field, and deviceid and deviceinfo are sent as empty
            // strings.
            UserPinUpdateEntity data = new UserPinUpdateEntity()
            {
                Username = Username,
                pin = UserPin,
                deviceid = "",
                deviceinfo = ""
            }
            ;

            var receiveStream = await PostRequestAsync(relativePath, data);

            if (receiveStream != null)
            {
                try
                {
                    string resultJson = await receiveStream.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<UserPinUpdateEntity>(resultJson);
                }
                catch
                {
                    result.StatusCode = (int)StatusCode.EmptyResultSet;
                }
            }
            return result;
        }

        public async Task<UserOTPResultEntity> IsValidOTP(string UserName, string OTP, string Position)
        {
            UserOTPResultEntity result = new UserOTPResultEntity();

            string relativePath = string.Format("api/ValidateSMSpin");

            ValidateUserSMSEntity data = new ValidateUserSMSEntity();

            // Same UserName mapping as SendOTP, with the OTP added; an unmatched Position posts an
            // empty entity.
            switch (Position)
            {
                case "Applicant":
                    data = new ValidateUserSMSEntity()
                    {
                        ApplicantId = UserName,
                        OTP = OTP,
                        Position = Position

                    };
                    break;
                case "Seafarer":
                    data = new ValidateUserSMSEntity()
                    {
                        SeafarerNumber = UserName,
                        OTP = OTP,
                        Position = Position
                    };
                    break;
                default:
                    break;
            }

            var receiveStream = await PostRequestAsync(relativePath, data);

            if (receiveStream != null)
            {
                try
                {
                    string resultJson = await receiveStream.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<UserOTPResultEntity>(resultJson);
                    // The returned Guid becomes the access token for both services. If the body
                    // deserializes to null, this line throws and the catch below substitutes a new
                    // result.
                    ApiServiceBase.AccessToken = result.Guid;
                    MelviRix.PushNotification.Base.BaseService.AccessToken = result.Guid;
                }
                catch
                {
                    // Needed because deserialization can produce null, unlike the default instance
                    // in the other methods.
                    if (result == null)
                        result = new UserOTPResultEntity();
                    result.StatusCode = (int)StatusCode.EmptyResultSet;
                }
            }
            return result;
        }

        public async Task<UserInformationEntity> IsValidSeafarerId(string SeafarerNo, string UserName, string AccessToken)
        {
            UserInformationEntity result = new UserInformationEntity();

            string relativePath = string.Format("api/ValidateSeafarerNumber");

            SeafarerInfoEntity data = new SeafarerInfoEntity()
            {
                seafarernumber = SeafarerNo,
                Username = UserName
            };

            var receiveStream = await PostRequestAsync(relativePath, data);

            if (receiveStream != null)
            {
                try
                {
                    string resultJson = await receiveStream.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<UserInformationEntity>(resultJson);
                }
                catch
                {
                    result.StatusCode = (int)StatusCode.EmptyResultSet;
                }
            }

            // The caller's AccessToken is stored after the request completes, whether or not a
            // response arrived or parsed.
            ApiServiceBase.AccessToken = AccessToken;
            MelviRix.PushNotification.Base.BaseService.AccessToken = AccessToken;

            return result;
        }
        /// <summary>
        /// This overload uses GET and reads a plain-text mobile number rather than a JSON entity.
        /// </summary>
        public async Task<UserInformationEntity> IsValidSeafarerId(string SeafarerNo, string Position)
        {
            UserInformationEntity result = new UserInformationEntity();

            string serviceURI = string.Empty;
            // SeafarerNo and Position are placed as given into the id and position query
            // parameters.
            serviceURI = string.Format("api/Getmobile?id=" + SeafarerNo + "&position=" + Position);

            var receiveStream = await GetRequestAsync(serviceURI);

            if (receiveStream != null)
            {
                try
                {
                    string resultJson = await receiveStream.ReadAsStringAsync();
                    if (!string.IsNullOrEmpty(resultJson))
                    {
                        // Removing every double quote turns a JSON string body such as "\"ABC\""
                        // into ABC, and reduces the object reply to the literal compared below.
                        resultJson = resultJson.Replace("\"","");

                        // That exact quote-free body means no number was found; any other
                        // non-empty body is taken as the mobile number itself, e.g. ABC with
                        // Success.
                        if(resultJson == "{Message:OK,StatusCode:100}")
                        {
                            result.MobileNumber = string.Empty;
                            result.StatusCode = (int)StatusCode.EmptyResultSet;
                        }
                        else
                        {
                            result.MobileNumber = resultJson;
                            result.StatusCode = (int)StatusCode.Success;
                        }
                    }
                    else
                    {
                        result.MobileNumber = string.Empty;
                        result.StatusCode = (int)StatusCode.EmptyResultSet;
                    }
                }
                catch
                {
                    result.StatusCode = (int)StatusCode.EmptyResultSet;
                }
            }

            ApiServiceBase.AccessToken = ApiServiceBase.AccessToken;
            // Copies the current ApiServiceBase token into the push notification service so both
            // hold the same value.
            MelviRix.PushNotification.Base.BaseService.AccessToken = ApiServiceBase.AccessToken;
            return result;
        }

    }
}
