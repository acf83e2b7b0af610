/*
 * Wraps the home allotment API service so that each call first checks connectivity through the
 * base class's IsInternetAvailable. When online, the call forwards its arguments unchanged to the
 * matching service method, awaits the result and maps it to the entity type it returns. When
 * offline, it builds a local result without contacting the service. Nothing is kept between calls
 * apart from the injected dependencies, so the methods can be called in any order.
 */
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities.HomeAllotment;
using MelviRix.Entities.HomeAllotment.AddHomeAllottee;
using MelviRix.Entities.HomeAllotment.ManageHomeAllotment;
using MelviRix.Entities.HomeAllotment.ManageHomeAllotment.UpdateHomeAllottee;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelviRix.APIService.PayrollService.HomeAllotmentService;

namespace MelviRix.Managers.Payroll.HomeAllotment
{
    public class HomeAllotmentManager : ManagerBase , IHomeAllotmentManager
    {
        INetworkConnectivity _networkConnectivity;
        IHomeAllotmentApiService _homeAllotmentApiService;
        IServiceEntityMapper _serviceEntityMapper;
        /// <summary>
        /// The connectivity checker and the mapper are also passed to the base class, which
        /// supplies IsInternetAvailable.
        /// </summary>
        public HomeAllotmentManager(INetworkConnectivity networkConnectivity,
            IHomeAllotmentApiService homeAllotmentApiService,
            IServiceEntityMapper serviceEntityMapper)
           : base(networkConnectivity, serviceEntityMapper)
        {
            _networkConnectivity = networkConnectivity;
            _homeAllotmentApiService = homeAllotmentApiService;
            _serviceEntityMapper = serviceEntityMapper;

        }

        public async Task<HomeAllotmentAddResultEntity> AddAllottee(Entities.Models.HomeAllotment.HomeAllotmentAddModel content)
        {
            // The check runs on every call, before any request, so an offline device never reaches
            // the API service.
            if (IsInternetAvailable())
            {
                var apiResult = await _homeAllotmentApiService.AddAllottee(content);
                return Mapper.Map<HomeAllotmentAddResultEntity>(apiResult);
            }
            // The offline result is a new entity with only StatusCode set to -1. Callers must
            // check StatusCode before reading other fields, since those keep their defaults.
            return new HomeAllotmentAddResultEntity { StatusCode = -1 };
        }

        public async Task<HomeAllotmentDeleteResultEntity> DeleteAllottee(string Username, int allotteeID)
        {
            if (IsInternetAvailable())
            {
                var apiResult = await _homeAllotmentApiService.DeleteAllottee(Username, allotteeID);
                return Mapper.Map<HomeAllotmentDeleteResultEntity>(apiResult);
            }
            return new HomeAllotmentDeleteResultEntity { StatusCode = -1 };
        }

        public async Task<HomeAllotmentAllotteeItemEntity> GetAllotteeItemsWithAllotteeID(string Username, int allotteeID)
        {
            if (IsInternetAvailable())
            {
                var apiResult = await _homeAllotmentApiService.GetAllotteeItemsWithAllotteeID(Username, allotteeID);
                return Mapper.Map<HomeAllotmentAllotteeItemEntity>(apiResult);
            }
            return new HomeAllotmentAllotteeItemEntity { StatusCode = -1 };
        }

        /// <summary>
        /// A null allotteeID and the IsSelfAllottee flag are passed through as given. Any rule
        /// tying the two together is left to the service.
        /// </summary>
        public async Task<HomeAllotmentSelfDetailedEntity> GetAllotteeItemsWithoutAllotteeID(string Username, int? allotteeID, bool IsSelfAllottee)
        {
            if (IsInternetAvailable())
            {
                var apiResult = await _homeAllotmentApiService.GetAllotteeItemsWithoutAllotteeID(Username, allotteeID, IsSelfAllottee);
                return Mapper.Map<HomeAllotmentSelfDetailedEntity>(apiResult);
            }
            return new HomeAllotmentSelfDetailedEntity { StatusCode = -1 };
        }

        public async Task<HomeAllotmentDetailedEntity> HomeAllotmentDetailed(string Username, int alloteeID)
        {
            if (IsInternetAvailable())
            {
                var apiResult = await _homeAllotmentApiService.HomeAllotmentDetailed(Username, alloteeID);
                return Mapper.Map<HomeAllotmentDetailedEntity>(apiResult);
            }
            return new HomeAllotmentDetailedEntity { StatusCode = -1 };
        }

        /// <summary>
        /// This is the only method whose offline result has no StatusCode to inspect.
        /// </summary>
        public async Task<List<HomeAllotmentSummaryEntity>> HomeAllotments(string Username)
        {
            if (IsInternetAvailable())
            {
                var apiResult = await _homeAllotmentApiService.HomeAllotments(Username);
                return Mapper.Map<List<HomeAllotmentSummaryEntity>>(apiResult);
            }
            // Offline yields an empty list, which looks the same as an online user with no
            // allotments, so callers cannot tell the two apart from this value alone.
            return new List<HomeAllotmentSummaryEntity>();
        }

        public async Task<HomeAllotmentUpdateResultEntity> UpdateAllottee(Entities.Models.HomeAllotment.HomeAllotmentUpdateModel content)
        {
            if (IsInternetAvailable())
            {
                // The update model goes to the service as is. Validation, if any, happens in the
                // service or before this call.
                var apiResult = await _homeAllotmentApiService.UpdateAllottee(content);
                return Mapper.Map<HomeAllotmentUpdateResultEntity>(apiResult);
            }
            return new HomeAllotmentUpdateResultEntity { StatusCode = -1 };
        }

       
    }
}
