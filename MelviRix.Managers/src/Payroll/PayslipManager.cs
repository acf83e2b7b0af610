/*
 * Wraps a payslip API service so callers receive mapped entities instead of raw contracts. The two
 * async methods first ask the inherited IsInternetAvailable. When it reports a connection they
 * await the service and convert its contract with the inherited Mapper. Otherwise they return a
 * new entity whose StatusCode is -1, without calling the service. The file lookup goes straight to
 * the service with no connectivity check.
 */
using MelviRix.APIService.Contracts;
using MelviRix.APIService.PayrollService;
using MelviRix.Common.Network;
using MelviRix.Entities;
using MelviRix.Common.Mapper;
using System;
using System.Threading.Tasks;

namespace MelviRix.Managers.Payroll
{
    public class PayslipManager : ManagerBase, IPayslipManager
    {
        private IPayslipApiService _payslipService;

        public PayslipManager(INetworkConnectivity networkConnectivity, IPayslipApiService payslipService, IServiceEntityMapper mapper)
         : base(networkConnectivity, mapper)
        {
            _payslipService = payslipService;
        }

        /// <summary>
        /// Offline, the caller gets an empty PayslipsEntity with StatusCode -1, so StatusCode must
        /// be checked before reading the list; exceptions from the awaited service call are not
        /// caught here.
        /// </summary>
        public async Task<PayslipsEntity> GetPayslipListAsync(string userID)
        {
            var payslipDetailsEntity = new PayslipsEntity();
            var payslipDetailsContract = new PayslipsContract();
            if (IsInternetAvailable())
            {
                payslipDetailsContract = await _payslipService.GetYearListAsync(userID);
                payslipDetailsEntity = Mapper.Map<PayslipsEntity>(payslipDetailsContract);
            }
            else
            {
                payslipDetailsEntity.StatusCode = -1;
            }
            return payslipDetailsEntity;
        }

        public async Task<PayslipCheckEntity> CheckPayslipContractAsync(string url)
        {
            var checkDocumentAvailabilityEntity = new PayslipCheckEntity();
            var checkDocumentAvailabilityCheckContract = new PayslipCheckContract();
            if (IsInternetAvailable())
            {
                checkDocumentAvailabilityCheckContract = await _payslipService.CheckPayslipContractAsync(url);
                checkDocumentAvailabilityEntity = Mapper.Map<PayslipCheckEntity>(checkDocumentAvailabilityCheckContract);
            }
            else
            {
                checkDocumentAvailabilityEntity.StatusCode = -1;
            }
            return checkDocumentAvailabilityEntity;
        }
        /// <summary>
        /// Synchronous pass-through that returns the service's string unchanged, forwarding
        /// isWithToken (false by default), and never consults IsInternetAvailable.
        /// </summary>
        public string GetPayslipFile(string payslipfileid, string userID, bool isWithToken = false)
        {
            return _payslipService.GetPayslipFile(payslipfileid, userID, isWithToken);
        }
    }
}
