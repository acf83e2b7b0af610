// Stands in for the company's back end: the common lookup lists, with airports, offices and document types.
using System.Linq;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.CommonContracts.PersonalIDTypes;
using MelviRix.APIService.Contracts.Document;
using MelviRix.APIService.Contracts.Institution;
using MelviRix.APIService.Contracts.Office;
using MelviRix.APIService.Contracts.SeafarerProfile;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>
    /// Lists the client reads as bare arrays stay bare arrays; the others are their contract with
    /// StatusCode 0 in it and in its response. None needs a token: registration reads them
    /// before any sign-in.
    /// </summary>
    public static class Lookups
    {
        public static void Map(WebApplication app, Store store)
        {
            // Body {"CountryId":int?}: one country, or all of them when it is null.
            app.Serve(store, "api/Countries", false, c =>
            {
                var id = c.Int("CountryId");
                return store.Countries.Where(x => id == null || x.CountryId == id).ToList();
            });
            app.Serve(store, "api/GetRankList", false, c => store.Ranks);
            app.Serve(store, "api/GetFlagList", false, c => store.Flags);
            app.Serve(store, "api/GetVesselEngineList", false, c => store.VesselEngines);
            app.Serve(store, "api/GetVesselTypeList", false, c => store.VesselTypes);
            app.Serve(store, "api/GetVesselList", false, c => store.Vessels);
            app.Serve(store, "api/GetCompanyList", false, c => store.Companies);
            app.Serve(store, "api/GetMaritalStatus", false, c => store.MaritalStatuses);
            app.Serve(store, "api/GetOnshoreCategoryList", false, c => store.OnShoreCategories);
            app.Serve(store, "api/DocumentsList", false, c => store.Documents);
            app.Serve(store, "api/SeafarerIdTypes", false, c => Api.Ok(new PersonalIDTypesContract { SeafarerIdTypes = store.SeafarerIdTypes }));

            // Body {"countryId":int?}: that country's airports, or all of them.
            app.Serve(store, "api/Airports", false, c =>
            {
                var id = c.Int("countryId");
                return store.Airports.Where(x => id == null || x.CountryId == id)
                    .Select(x => new AirportContract { AirportId = x.AirportId, AirportName = x.AirportName }).ToList();
            });

            app.Serve(store, "api/GetOfficeListForApplicant", false, c => Api.Ok(new OfficesContract
            {
                response = Api.Ok(new BaseContract()),
                result = store.Offices.Select(x => new OfficeContract { OfficeID = x.OfficeID, Location = x.Location, StatusCode = 0 }).ToList()
            }));

            app.Serve(store, "api/GetInstitutionList", false, c => Api.Ok(new InstitutionsContract
            {
                response = Api.Ok(new BaseContract()),
                result = store.Institutions
            }));

            // Body {"Value":int?}: a document type id; null asks for the documents of every type.
            app.Serve(store, "api/GetDocumentsList", false, c =>
            {
                var typeId = c.Int("Value");
                return Api.Ok(new DocumentsContract
                {
                    response = Api.Ok(new BaseContract()),
                    result = store.Documents.Where(x => typeId == null || x.DocumentTypeId == typeId).ToList()
                });
            });

            app.Serve(store, "api/GetDocumentTypesForApplicant", false, c => Api.Ok(new DocumentsContract
            {
                response = Api.Ok(new BaseContract()),
                result = store.DocumentTypes
            }));
        }
    }
}
