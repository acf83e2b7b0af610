// Stands in for the company's back end: sign-in, tokens, activation and one-time codes.
using System;
using System.Linq;
using MelviRix.APIService.Contracts.Authentication;
using MelviRix.Entities;
using MelviRix.Entities.Authentication;
using MelviRix.Entities.Utilities;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    public static class Auth
    {
        public static void Map(WebApplication app, Store store)
        {
            // The minimum app versions; asked before login.
            app.Serve(store, "api/ForceUpdate", false, c => new UtilitiesEntity
            {
                android = store.MinimumVersions.android,
                ios = store.MinimumVersions.ios,
                StatusCode = 0,
                Message = "OK"
            });

            // The user may type a user name, e-mail, mobile number or seafarer number. Codes as
            // the login page reads them: 1 no such user, 2 wrong password, 3 not activated (with a
            // token, so that activation can go on), 4 deactivated.
            app.Serve(store, "api/login", false, c =>
            {
                var credentials = c.As<UserCredentialsEntity>();
                var user = store.Find(credentials.UserName);
                if (user == null)
                {
                    return new LoginResultEntity { StatusCode = 1, Message = "User does not exist" };
                }
                if (user.Deactivated)
                {
                    return new LoginResultEntity { StatusCode = 4, Message = "User is deactivated" };
                }
                if (string.IsNullOrEmpty(user.Password) || user.Password != credentials.Password)
                {
                    return new LoginResultEntity { StatusCode = 2, Message = "Incorrect password" };
                }
                return new LoginResultEntity
                {
                    Guid = store.NewToken(user),
                    UserName = user.Username,
                    Position = user.Position,
                    StatusCode = user.Activated ? 0 : 3,
                    Message = user.Activated ? "OK" : "User is not activated"
                };
            });

            // Asked with the token held before (none on a cold start). The body wraps a login name
            // (UserName), an applicant number (Number) or a seafarer number (Identifier).
            app.Serve(store, "api/isactive", false, c =>
            {
                var user = store.Find(c.Str("UserName") ?? c.Str("Number") ?? c.Str("Identifier"));
                if (user == null || user.Deactivated)
                {
                    return new ActivationCheckResultEntity { StatusCode = 1, Message = "User is not active" };
                }
                return new ActivationCheckResultEntity { UserName = user.Username, StatusCode = 0, Message = "OK" };
            });

            // The token's user, whatever name the body carries.
            app.Serve(store, "api/Seafareruserinfo", true, c =>
            {
                var user = c.User;
                if (user.Position != "Seafarer")
                {
                    return new UserInformationEntity { StatusCode = 1, Message = "Not a seafarer" };
                }
                return Information(store, user);
            });

            // The body carries the token to renew (the header the same one); it is replaced by a
            // new one.
            app.Serve(store, "api/Renew", false, c =>
            {
                var old = c.Str("Token") ?? c.Token;
                var user = store.UserOf(old);
                if (user == null)
                {
                    return new TokenRenewEntity { StatusCode = 401, Message = "Unauthorized" };
                }
                store.Tokens.Remove(old);
                return new TokenRenewEntity { token = store.NewToken(user), StatusCode = 0, Message = "OK" };
            });

            // The device the user signed in on, tied to the account by the token.
            app.Serve(store, "api/LogDeviceInfo", false, c =>
            {
                var device = c.As<MobileUserDevicesEntity>();
                var user = c.User ?? store.UserOf(device.Token);
                if (user == null)
                {
                    return new MobileUserDevicesEntity { StatusCode = 401, Message = "Unauthorized" };
                }
                device.UserId = user.Id;
                device.TokenDate = DateTime.Now;
                device.IsMobileUser = true;
                device.StatusCode = 0;
                device.Message = "OK";
                user.Devices.Add(device);
                return device;
            });

            // The user a seafarer or applicant number names, for the one-time code; found by its
            // position.
            User Numbered(string number, string position)
            {
                return store.Users.FirstOrDefault(u => string.Equals(u.Position, position, StringComparison.OrdinalIgnoreCase)
                    && !string.IsNullOrEmpty(number) && (u.SeafarerNo == number || u.ApplicantNo?.ToString() == number));
            }

            // Plain text: the mobile number as a JSON string, or the client's "empty" object.
            app.Serve(store, "api/Getmobile", false, c =>
            {
                var user = Numbered(c.Query("id"), c.Query("position"));
                if (user == null || string.IsNullOrEmpty(user.MobileNumber) || user.Deactivated)
                {
                    return new BaseEntity { Message = "OK", StatusCode = 100 };
                }
                return "+" + store.Dialled(user);
            });

            // Body SeafarerInfoEntity: the number must be the named user's.
            app.Serve(store, "api/ValidateSeafarerNumber", false, c =>
            {
                var info = c.As<SeafarerInfoEntity>();
                var user = store.Find(info.seafarernumber);
                if (user == null || user.SeafarerNo != info.seafarernumber || (info.Username != null && store.Find(info.Username) != user))
                {
                    return new UserInformationEntity { StatusCode = 1, Message = "Seafarer number does not match" };
                }
                return Information(store, user);
            });

            // Sends a new code to the user's mobile (see Store.SendSms).
            app.Serve(store, "api/SendSMSpin", false, c =>
            {
                var request = c.As<SMSPinEntity>();
                var user = Numbered(request.SeafarerNumber ?? request.ApplicantId, request.Position);
                if (user == null || string.IsNullOrEmpty(user.MobileNumber))
                {
                    return new UserOTPResultEntity { StatusCode = 1, Message = "No mobile number for this user" };
                }
                store.SendSms(user);
                return new UserOTPResultEntity { Username = user.Username, StatusCode = 0, Message = "OK" };
            });

            // The code last sent, once; a right one hands out a token.
            app.Serve(store, "api/ValidateSMSpin", false, c =>
            {
                var request = c.As<ValidateUserSMSEntity>();
                var user = Numbered(request.SeafarerNumber ?? request.ApplicantId, request.Position);
                if (user == null || !store.SmsCodes.TryGetValue(user.Username, out var code) || code != request.OTP?.Trim())
                {
                    return new UserOTPResultEntity { StatusCode = 1, Message = "Invalid code" };
                }
                store.SmsCodes.Remove(user.Username);
                return new UserOTPResultEntity { Guid = store.NewToken(user), Username = user.Username, StatusCode = 0, Message = "OK" };
            });

            // The PIN of the token's user (the token of the one-time code when recovering).
            app.Serve(store, "api/AssignPin", true, c =>
            {
                var update = c.As<UserPinUpdateEntity>();
                if (string.IsNullOrEmpty(update.pin))
                {
                    return new UserPinUpdateEntity { Username = c.User.Username, StatusCode = 1, Message = "No PIN" };
                }
                c.User.Pin = update.pin;
                return new UserPinUpdateEntity { Username = c.User.Username, pin = update.pin, StatusCode = 0, Message = "OK" };
            });

            app.Serve(store, "api/UserInformationRegistration", true, c =>
            {
                var registration = c.As<UserInformationRegistrationEntity>();
                if (string.IsNullOrEmpty(registration.UserPin))
                {
                    return new UserInformationRegistrationEntity { StatusCode = 1, Message = "No PIN" };
                }
                c.User.Pin = registration.UserPin;
                c.User.Device = registration.UserDevice;
                return new UserInformationRegistrationEntity { UserName = c.User.Username, UserPin = registration.UserPin, UserDevice = registration.UserDevice, StatusCode = 0, Message = "OK" };
            });

            // Body {Password}: the token's user's new password.
            app.Serve(store, "api/UpdatePassword", true, c =>
            {
                var password = c.Str("Password");
                if (string.IsNullOrEmpty(password))
                {
                    return new ChangePasswordContract { StatusCode = 1, Message = "No password" };
                }
                c.User.Password = password;
                return Api.Ok(new ChangePasswordContract());
            });

            // Body {userName, CountryId, userMobile, userEmail, Position}: the account gets its
            // mobile (kept as the page sends it, without the dial code of its country) and e-mail
            // and is activated; 10 when another user has that e-mail.
            app.Serve(store, "api/activateuser", false, c =>
            {
                var user = store.Find(c.Str("userName"));
                var email = c.Str("userEmail")?.Trim();
                var mobile = c.Str("userMobile")?.Trim().TrimStart('+');
                if (user == null || user.Deactivated || string.IsNullOrEmpty(email) || string.IsNullOrEmpty(mobile))
                {
                    return new UserActivationResultEntity { StatusCode = 1, Message = "Activation failed" };
                }
                if (Profile.EmailTaken(store, user, email))
                {
                    return new UserActivationResultEntity { StatusCode = 10, Message = "E-mail already in use" };
                }
                user.MobileNumberCountryId = c.Int("CountryId") ?? user.MobileNumberCountryId;
                user.Email = email;
                user.MobileNumber = mobile;
                user.Activated = true;
                return new UserActivationResultEntity { StatusCode = 0, Message = "OK" };
            });
        }

        public static UserInformationEntity Information(Store store, User user)
        {
            return new UserInformationEntity
            {
                FirstName = user.FirstName,
                LastName = user.LastName,
                SeafarerNo = user.SeafarerNo,
                Email = user.Email,
                MobileNumber = user.MobileNumber,
                CountryCode = store.Country(user.CountryId)?.CountryCode,
                Username = user.Username,
                MobileNumberCountryId = user.MobileNumberCountryId,
                Birthdate = user.Birthdate,
                StatusCode = 0,
                Message = "OK"
            };
        }
    }
}
