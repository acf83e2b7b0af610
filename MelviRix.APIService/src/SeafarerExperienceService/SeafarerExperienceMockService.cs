/*
 * Stands in for the seafarer experience API with fixed data. The constructor builds one root
 * holding three sea services and one service detail, and the sea-service getters return those same
 * objects after a half-second wait. GetServicesCount instead builds a new contract with an empty
 * status list on each call, and every other method throws NotSupportedException. The getters
 * ignore their arguments, so every caller receives the same shared instances, and changes one
 * caller makes to them are seen by all later callers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelviRix.APIService.Contracts.SeafarerSeaService;
using MelviRix.APIService.Contracts;

namespace MelviRix.APIService.SeafarerExperienceService
{
    public class SeafarerExperienceMockService : ISeafarerExperienceApiService
    {
        /// <summary>
        /// Both fields are filled once in the constructor and handed out by reference on each call,
        /// never rebuilt.
        /// </summary>
        SeaServicesRootContract SeaServicesRootContract;
        SeaServiceDetailContract seaServiceDetailContract;

        public Task<NewDocumentsCountContract> GetNewDocumentsCount()
        {
            // The method is not async, so the exception is thrown at the call itself rather than
            // stored in a returned task.
            throw new NotSupportedException();
        }

        public Task<NewPaySlipNotifContract> GetPayrollCount()
        {
            throw new NotSupportedException();
        }

        public Task<PlannedCourseCountContract> GetPlannedCourseCountPerUser()
        {
            throw new NotSupportedException();
        }

        public Task<PlannedServiceCountContract> GetPlannedServicesCountPerUser()
        {
            throw new NotSupportedException();
        }

        public async Task<SeaServiceDetailContract> GetSeaServiceDetail(string Username, int ServiceID)
        {
            // Username and ServiceID are ignored, so any ID yields the same detail whose ServiceId
            // is 1.
            await System.Threading.Tasks.Task.Delay(TimeSpan.FromMilliseconds(500));
            return seaServiceDetailContract;
        }

        public async Task<SeaServicesRootContract> GetSeaServices(string Username, string ServiceType, int RowId, int RecordCount)
        {
            // RowId and RecordCount do not page the list: all three services come back whatever
            // values are passed.
            await System.Threading.Tasks.Task.Delay(TimeSpan.FromMilliseconds(500));
            return SeaServicesRootContract;
        }

        public async Task<SeaServiceStatusesContract> GetServicesCount()
        {
            await System.Threading.Tasks.Task.Delay(TimeSpan.FromMilliseconds(500));

            // A new contract on each call with an empty list, so callers see zero statuses rather
            // than a null list.
            SeaServiceStatusesContract result = new SeaServiceStatusesContract()
            {
                Statuses = new List<SeaServiceStatusContract>()
            };


            return result;
        }

        public Task<TagCourseContract> TagCourseAsSeen(string courseID)
        {
            throw new NotSupportedException();
        }

        public Task<TagServiceContract> TagServiceAsSeen(string courseID)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The dates below are built from year, month and day values, so construction does not
        /// depend on the current culture.
        /// </summary>
        public SeafarerExperienceMockService()
        {
            // TotalServices is set by hand to match the three Add calls below, so adding or
            // removing a service means changing it too.
            SeaServicesRootContract = new SeaServicesRootContract
            {
                TotalServices = 3,
                Services = new List<SeaServicesContract>()
            };

            SeaServicesRootContract.Services.Add(new SeaServicesContract
            {
                ServiceId = 1,
                Vessel = "TestVessel_1",
                Rank = "TestRank_1",
                ServiceFrom = new DateTime(2017, 1, 15),
                ServiceTo = new DateTime(2017, 1, 20),
                ServiceStatusCode = "ACT",
                ServiceStatusColor = "#0000FF"
            });

            SeaServicesRootContract.Services.Add(new SeaServicesContract
            {
                ServiceId = 2,
                Vessel = "TestVessel_2",
                Rank = "TestRank_2",
                ServiceFrom = new DateTime(2017, 1, 15),
                ServiceTo = new DateTime(2017, 1, 20),
                ServiceStatusCode = "TEST",
                ServiceStatusColor = "#00005F"
            });
            SeaServicesRootContract.Services.Add(new SeaServicesContract
            {
                ServiceId = 3,
                Vessel = "TestVessel_3",
                Rank = "TestRank_3",
                ServiceFrom = new DateTime(2017, 1, 15),
                ServiceTo = new DateTime(2017, 1, 20),
                ServiceStatusCode = "TEST3",
                ServiceStatusColor = "#00006F"
            });


            // LengthOfService 5 equals the day gap between ServiceFrom and ServiceTo (20 minus
            // 15).
            seaServiceDetailContract = new SeaServiceDetailContract
            {
                ServiceId = 1,
                ServiceType = "H",
                VesselName = "TestVessel",
                Rank = "2nd Officer",
                ServiceFrom = new DateTime(2017, 1, 15),
                ServiceTo = new DateTime(2017, 1, 20),
                ServiceStatus = "Course",
                Department = "Finland",
                LengthOfService = 5
            };
        }
    }
}
