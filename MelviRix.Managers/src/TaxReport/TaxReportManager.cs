/*
 * Fetches tax-report availability and report lists from a remote service. Each contract is mapped
 * into an entity when a connection is available; otherwise the service is not called and an empty
 * entity marked GpsServerError is returned. Report lists are returned exactly as mapped, with no
 * status adjustment. PDF retrieval forwards directly to the service.
 */
using System;
using System.Threading.Tasks;
using MelviRix.APIService.TaxReportService;
using MelviRix.APIService.Contracts.TaxReport;
using MelviRix.Entities.TaxReport;
using MelviRix.Common.Network;
using MelviRix.Common.Mapper;

namespace MelviRix.Managers.TaxReport
{
    public class TaxReportManager : ManagerBase, ITaxReportManager
    {
        ITaxReportService _taxReportService;
        public TaxReportManager(INetworkConnectivity networkConnectivity, ITaxReportService taxReportService, IServiceEntityMapper mapper) : base(networkConnectivity, mapper)
        {
            _taxReportService = taxReportService;

        }

        public async Task<CheckTaxReportAvailabilityEntity> CheckTaxReportAvailability(string url)
        {
            var result = new CheckTaxReportAvailabilityEntity();
            var contract = new CheckTaxReportAvailabilityContract();

            if (IsInternetAvailable())
            {
                contract = await _taxReportService.CheckTaxReportAvailability(url);
                result = Mapper.Map<CheckTaxReportAvailabilityEntity>(contract);
            }
            else
            {
                // Offline: the caller gets a default entity whose only set value is this status.
                result.StatusCode = (int)StatusCode.GpsServerError;
            }
            return result;
        }

        public async Task<TaxReportEntity> GetTaxReportList(string userID)
        {
            var result = new TaxReportEntity();
            var contract = new TaxReportContract();
            if (IsInternetAvailable())
            {
                contract = await _taxReportService.GetTaxReportList(userID);
                // Returned as mapped: the status code comes from the mapping, and a null mapping
                // result reaches the caller unchanged.
                result = Mapper.Map<TaxReportEntity>(contract);                
            }
            else
            {
                result.StatusCode = (int)StatusCode.GpsServerError;
            }
            return result;
        }

        /// <summary>
        /// No connectivity check; the string is whatever the service returns for this user and
        /// report id.
        /// </summary>
        public string GetTaxReportPDF(string userID, string taxreportid, bool isWithToken = false)
        {
            return _taxReportService.GetTaxReportPDF(userID, taxreportid, isWithToken);
        }
    }
}
