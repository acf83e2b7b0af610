/*
 * Fetches a remittance status by code through an injected API service and returns it mapped to a
 * RemittanceStatusEntity. Connectivity is checked with the inherited IsInternetAvailable before
 * any service call. With no connection, the service is skipped and a new entity with StatusCode -1
 * comes back.
 */
using MelviRix.APIService.Contracts.RemittanceStatus;
using MelviRix.APIService.RemittanceStatusService;
using MelviRix.Common.FileServices;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities;
using System;
using System.Threading.Tasks;

namespace MelviRix.Managers.RemittanceStatus
{
    public class RemittanceStatusManager : ManagerBase, IRemittanceStatusManager
    {

        private INetworkConnectivity _networkConnectivity;
        private IRemittanceStatusApiService _remittanceStatusApiService;
        /// <summary>
        /// Only the remittance service is kept in this class; networkConnectivity and mapper are
        /// handed to the base constructor.
        /// </summary>
        public RemittanceStatusManager(INetworkConnectivity networkConnectivity, IPicture pictureService, IRemittanceStatusApiService remittanceStatusApiService, IServiceEntityMapper mapper)
          : base(networkConnectivity, mapper)
        {
            _remittanceStatusApiService = remittanceStatusApiService;
        }
        /// <summary>
        /// The code is forwarded unchanged, and an exception from the awaited service call is not
        /// caught here, so it reaches the caller.
        /// </summary>
        public async Task<RemittanceStatusEntity> GetRemittanceStatus(string code)
        {
            var remittanceStatusEntity = new RemittanceStatusEntity();
            var remittanceStatuscontract = new RemittanceStatusContract();
            if (IsInternetAvailable())
            {
                remittanceStatuscontract = await _remittanceStatusApiService.GetRemittanceStatus(code);
                remittanceStatusEntity = Mapper.Map<RemittanceStatusEntity>(remittanceStatuscontract);
            }
            else
            {
                remittanceStatusEntity.StatusCode = -1;
            }
            return remittanceStatusEntity;
        }
    }
}
