/*
 * Exposes provident-fund operations over an injected API service and returns mapped entities. The
 * three async calls share one pattern. They check the inherited IsInternetAvailable, and when
 * connected they await the service and map its contract with the inherited Mapper. When not
 * connected they return a new entity whose StatusCode is -1, without calling the service. The PDF
 * lookup is synchronous and forwards to the service with no connectivity check.
 */
using MelviRix.APIService.Contracts.ProvidentFund;
using MelviRix.APIService.ProvidentFundService;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities.ProvidentFund;
using System;
using System.Threading.Tasks;

namespace MelviRix.Managers.ProvidentFund
{
    public class ProvidentManager : ManagerBase, IProvidentFundManager
    {
        private IProvidentFundApiService _providentFundService;

        public ProvidentManager(INetworkConnectivity networkConnectivity, IProvidentFundApiService providentFundService, IServiceEntityMapper mapper)
         : base(networkConnectivity, mapper)
        {
            _providentFundService = providentFundService;
        }

        /// <summary>
        /// The url is forwarded to the service unchanged; offline the result is a
        /// CheckDocumentAvailabilityEntity with only StatusCode set, to -1.
        /// </summary>
        public async Task<CheckDocumentAvailabilityEntity> CheckDocumentAvailability(string url)
        {
            var checkDocumentAvailabilityEntity = new CheckDocumentAvailabilityEntity();
            var checkDocumentAvailabilityCheckContract = new CheckDocumentAvailabilityContract();
            if (IsInternetAvailable())
            {
                checkDocumentAvailabilityCheckContract = await _providentFundService.CheckDocumentAvailability(url);
                checkDocumentAvailabilityEntity = Mapper.Map<CheckDocumentAvailabilityEntity>(checkDocumentAvailabilityCheckContract);
            }
            else
            {
                checkDocumentAvailabilityEntity.StatusCode = -1;
            }
            return checkDocumentAvailabilityEntity;
        }
        /// <summary>
        /// Returns the service's string for this user and year as is; isWithToken defaults to false
        /// and is passed through unchanged.
        /// </summary>
        public string GetSOAPDF(string userID, int year, bool isWithToken = false)
        {
            return _providentFundService.GetSOAPDF(userID, year, isWithToken);
        }
        /// <summary>
        /// Offline, the returned SOAEntity has StatusCode -1 and no statement data, so callers
        /// should test StatusCode before using it.
        /// </summary>
        public async Task<SOAEntity> GetStatementofAccount(string userID)
        {
            var SOAEntity = new SOAEntity();
            var SOAContracts = new SOAContract();
            if (IsInternetAvailable())
            {
                SOAContracts = await _providentFundService.GetStatementofAccount(userID);
                SOAEntity = Mapper.Map<SOAEntity>(SOAContracts);
            }
            else
            {
                SOAEntity.StatusCode = -1;
            }
            return SOAEntity;
        }
        /// <summary>
        /// Same pattern as the statement call, but the summary contract is mapped into a
        /// PensionFundEntity, which carries StatusCode -1 when offline.
        /// </summary>
        public async Task<PensionFundEntity> GetSummary(string userID)
        {
            var PensionFundEntity = new PensionFundEntity();
            var PensionFundContract = new PensionFundContract();
            if (IsInternetAvailable())
            {
                PensionFundContract = await _providentFundService.GetSummary(userID);
                PensionFundEntity = Mapper.Map<PensionFundEntity>(PensionFundContract);
            }
            else
            {
                PensionFundEntity.StatusCode = -1;
            }
            return PensionFundEntity;
        }
    }
}
