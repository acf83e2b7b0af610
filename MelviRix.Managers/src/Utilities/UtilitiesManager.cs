/*
 * Asks the service whether the app must be updated before use. The UtilitiesEntity comes from the
 * service, or carries status code 100 when there is no network, no reply or an exception.
 */
using System;
using System.Threading.Tasks;
using MelviRix.APIService.UtilitiesService;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities.Utilities;

namespace MelviRix.Managers.Utilities
{
    public class UtilitiesManager : ManagerBase, IUtilitiesManager
    {
        private readonly IUtilitiesApiService _utilitiesApiService;

        public UtilitiesManager(INetworkConnectivity networkConnectivity, IServiceEntityMapper mapper,
            IUtilitiesApiService utilitiesApiService) : base(networkConnectivity, mapper)
        {
            _utilitiesApiService = utilitiesApiService;
        }

        /// <summary>
        /// Offline, or when the call fails, the result carries StatusCode 100, which the login
        /// pages read as a network error.
        /// </summary>
        public async Task<UtilitiesEntity> CheckIfForceUpdate()
        {
            var result = new UtilitiesEntity();
            try
            {
                if (IsInternetAvailable())
                {
                    // A null reply becomes StatusCode 100, the same code used when offline, so
                    // callers see a failed call and a missing network alike; AnnouncementManager
                    // uses 101 for a failed call instead.
                    result = await _utilitiesApiService.CheckIfForceUpdate() ?? new UtilitiesEntity { StatusCode = 100 };
                }
                else
                {
                    result.StatusCode = 100;
                }
            }
            catch (Exception)
            {
                result.StatusCode = 100;
            }

            return result;
        }
    }
}
