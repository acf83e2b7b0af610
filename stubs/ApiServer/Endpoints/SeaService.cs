// Stands in for the company's back end: the seafarer's sea services with the company and elsewhere, and the main menu's counts of new ones.
using System;
using System.Collections.Generic;
using System.Linq;
using MelviRix.APIService;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.SeafarerSeaService;
using MelviRix.Entities;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>
    /// A service with the company. ServiceType: C current, P planned, H history. A course is a
    /// service whose status code is CRS.
    /// </summary>
    public class Service
    {
        public int ServiceId { get; set; }
        public string Username { get; set; }
        public string ServiceType { get; set; }
        public string Vessel { get; set; }
        public string Rank { get; set; }
        public string Department { get; set; }
        public DateTime? ServiceFrom { get; set; }
        public DateTime? ServiceTo { get; set; }
        public string ServiceStatusCode { get; set; }
        public string ServiceStatusName { get; set; }
        public string ServiceStatusColor { get; set; }
        public int ServiceStatusId { get; set; }
        public string BookingStatus { get; set; }
        public double? LeaveDays { get; set; }
        public string SignOffReason { get; set; }
        public string Course { get; set; }
        public bool Seen { get; set; }

        /// <summary>Days from the start to the end, or to today while it goes on.</summary>
        public int LengthOfService => ServiceFrom == null ? 0 : Math.Max(0, (int)((ServiceTo ?? DateTime.Today) - ServiceFrom.Value).TotalDays + 1);
    }

    /// <summary>A service with another company (NonSOLTAZOSeaServiceDetailContract's fields).</summary>
    public class OtherService : NonSOLTAZOSeaServiceDetailContract
    {
        public string Username { get; set; }
    }

    public partial class Store
    {
        public List<Service> SeaServices { get; set; } = new List<Service>();
        public List<OtherService> OtherServices { get; set; } = new List<OtherService>();
    }

    public static class SeaService
    {
        public static void Map(WebApplication app, Store store)
        {
            // Body {servicetype, RowId, RecordCount}: a page of the token's user's services of that
            // type, the latest first; RowId counts from 1 and RecordCount 0 means all.
            app.Serve(store, "api/SOLTAZOSeaServices", true, c =>
            {
                var type = c.Str("servicetype");
                var services = store.SeaServices.Where(s => s.Username == c.User.Username && (string.IsNullOrEmpty(type) || s.ServiceType == type))
                    .OrderByDescending(s => s.ServiceFrom).ToList();
                return Api.Ok(new SeaServicesRootContract
                {
                    TotalServices = services.Count,
                    Services = Page(services, c.Int("RowId"), c.Int("RecordCount")).Select(s => new SeaServicesContract
                    {
                        ServiceId = s.ServiceId,
                        Vessel = s.Vessel,
                        Rank = s.Rank,
                        ServiceFrom = s.ServiceFrom,
                        ServiceTo = s.ServiceTo,
                        ServiceStatusCode = s.ServiceStatusCode,
                        ServiceStatusColor = s.ServiceStatusColor,
                        ServiceStatusName = s.ServiceStatusName,
                        LengthOfService = s.LengthOfService,
                        Course = s.Course,
                        BookingStatus = s.BookingStatus,
                        StatusCode = 0
                    }).ToList()
                });
            });

            // Body {"_id":int}.
            app.Serve(store, "api/SOLTAZOSeaService", true, c =>
            {
                var id = c.Int("_id");
                var s = store.SeaServices.FirstOrDefault(x => x.Username == c.User.Username && x.ServiceId == id);
                if (s == null)
                {
                    return new SeaServiceDetailContract { StatusCode = 102, Message = "No such service" };
                }
                return Api.Ok(new SeaServiceDetailContract
                {
                    ServiceId = s.ServiceId,
                    ServiceType = s.ServiceType,
                    VesselName = s.Vessel,
                    Rank = s.Rank,
                    ServiceFrom = s.ServiceFrom,
                    ServiceTo = s.ServiceTo,
                    ServiceStatus = s.ServiceStatusName,
                    Department = s.Department,
                    LeaveDays = s.LeaveDays,
                    LengthOfService = s.LengthOfService,
                    SignOffReason = s.SignOffReason,
                    Course = s.Course
                });
            });

            // A bare array of the token's user's services counted by status.
            app.Serve(store, "api/GetServicesCount", true, c => store.SeaServices.Where(s => s.Username == c.User.Username)
                .GroupBy(s => s.ServiceStatusCode).Select(g => new SeaServiceStatusContract { ServiceStatusCode = g.Key, Count = g.Count() }).ToList());

            // Body {"_id":"<id>","isVisited":true}.
            app.Serve(store, "api/TagServicesAsSeen", true, c =>
            {
                var found = Tag(store, c, false);
                return new TagServiceContract { Username = c.User.Username, StatusCode = found ? 0 : 102, Message = found ? "OK" : "No such service" };
            });
            app.Serve(store, "api/TagCoursesAsSeen", true, c =>
            {
                var found = Tag(store, c, true);
                return new TagCourseContract { Username = c.User.Username, StatusCode = found ? 0 : 102, Message = found ? "OK" : "No such course" };
            });

            // The planned services and planned courses not yet seen.
            app.Serve(store, "api/GetPlannedServicesCountPerUser", true, c => Api.Ok(Unseen(store, c.User, false, new PlannedServiceCountContract())));
            app.Serve(store, "api/GetPlannedCourseCountPerUser", true, c => Api.Ok(Unseen(store, c.User, true, new PlannedCourseCountContract())));

            app.Serve(store, "api/GetNewPayrollPerUsername", true, c => Api.Ok(new NewPaySlipNotifContract
            {
                count = store.Payslips.Count(p => p.Username == c.User.Username && !p.Seen)
            }));

            // Body {StartPosition, RecordCount}: a page of the services with other companies.
            app.Serve(store, "api/NonSOLTAZOServices", true, c =>
            {
                var services = store.OtherServices.Where(s => s.Username == c.User.Username).OrderByDescending(s => s.ServiceFrom).ToList();
                return Api.Ok(new NonSOLTAZOSeaServicesRootContract
                {
                    TotalServices = services.Count,
                    Services = Page(services, c.Int("StartPosition"), c.Int("RecordCount")).Select(s => new NonSOLTAZOSeaServicesContract
                    {
                        OtherServiceId = s.OtherServiceId,
                        VesselName = s.VesselName,
                        RankName = s.RankName,
                        ServiceFrom = s.ServiceFrom,
                        ServiceTo = s.ServiceTo,
                        Company = s.Company,
                        StatusCode = 0
                    }).ToList()
                });
            });

            // Body {NonSOLTAZOServiceId}.
            app.Serve(store, "api/NonSOLTAZOService", true, c =>
            {
                var id = c.Int("NonSOLTAZOServiceId");
                var service = store.OtherServices.FirstOrDefault(s => s.Username == c.User.Username && s.OtherServiceId == id);
                return service == null ? new NonSOLTAZOSeaServiceDetailContract { StatusCode = 102, Message = "No such service" } : (object)Api.Ok(service);
            });
        }

        internal static IEnumerable<T> Page<T>(List<T> items, int? rowId, int? recordCount)
        {
            var page = items.Skip(Math.Max(0, (rowId ?? 1) - 1));
            return recordCount > 0 ? page.Take(recordCount.Value) : page;
        }

        static bool Tag(Store store, Call c, bool course)
        {
            var id = c.Int("_id");
            var s = store.SeaServices.FirstOrDefault(x => x.Username == c.User.Username && x.ServiceId == id && (x.ServiceStatusCode == "CRS") == course);
            if (s == null)
            {
                return false;
            }
            s.Seen = c.Bool("isVisited") ?? true;
            return true;
        }

        static T Unseen<T>(Store store, User user, bool course, T contract) where T : BaseContract
        {
            var unseen = store.SeaServices.Where(s => s.Username == user.Username && s.ServiceType == "P" && !s.Seen && (s.ServiceStatusCode == "CRS") == course).ToList();
            var response = new Response { Count = unseen.Count, Type = course ? "CRS" : "P", Username = user.Username, StatusCode = 0, Message = "OK" };
            var list = unseen.Select(s => new list { ResultID = s.ServiceId, ServiceStatusId = s.ServiceStatusId }).ToList();
            if (contract is PlannedServiceCountContract services)
            {
                services.response = response;
                services.list = list;
            }
            else if (contract is PlannedCourseCountContract courses)
            {
                courses.response = response;
                courses.list = list;
            }
            return contract;
        }
    }
}
