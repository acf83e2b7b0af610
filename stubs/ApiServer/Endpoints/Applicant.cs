// Stands in for the company's back end: applicant sign-in and creation, job board, experience and profile strength (api.md 5.1 #7, 5.20-5.23).
using MelviRix.Entities.Applicant.ApplicantAuthorization;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    public static class Applicant
    {
        public static void Map(WebApplication app, Store store)
        {
            // The token's applicant, whatever name the body carries.
            app.Serve(store, "api/GetApplicantInfo", true, c =>
            {
                var user = c.User;
                if (user.Position != "Applicant")
                {
                    return new ApplicantInfoEntity { StatusCode = 1, Message = "Not an applicant" };
                }
                return new ApplicantInfoEntity
                {
                    FirstName = user.FirstName,
                    LastName = user.LastName,
                    ApplicantNo = user.ApplicantNo,
                    Email = user.Email,
                    MobilePhone = user.MobileNumber,
                    CountryCode = store.Country(user.CountryId)?.CountryCode,
                    MobileNumberCountryId = user.MobileNumberCountryId,
                    Birthdate = user.Birthdate,
                    StatusCode = 0,
                    Message = "OK"
                };
            });
        }
    }
}
