// Stands in for the company's back end: sign-in, tokens, activation and one-time codes (api.md 5.1-5.3, 5.18).
using System;
using MelviRix.Entities;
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
        }
    }
}
