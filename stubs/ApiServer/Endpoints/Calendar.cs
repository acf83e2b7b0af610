// Stands in for the company's back end: calendar appointments at the offices (api.md 5.13).
using System.Linq;
using MelviRix.APIService.Contracts.CalendarAppointment;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    public static class Calendar
    {
        public static void Map(WebApplication app, Store store)
        {
            // The offices an appointment can be made at, with the token's seafarer and company.
            app.Serve(store, "api/GetOfficeList", true, c =>
            {
                int.TryParse(c.User.SeafarerNo, out var seafarerId);
                return new CalendarCountryContract
                {
                    response = new ResponseContract { Username = c.User.Username, StatusCode = 0, Message = "OK" },
                    activeSeafarers = new ActiveSeafarersContract { Username = c.User.Username, SeafarerId = seafarerId, GeneralCompanyId = c.User.CompanyId ?? 0 },
                    result = store.Offices.ToList(),
                    StatusCode = 0,
                    Message = "OK"
                };
            });
        }
    }
}
