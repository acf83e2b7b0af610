/*
 * Lists a user's tax reports, returns one report's PDF string synchronously, and checks a URL's
 * availability asynchronously; isWithToken defaults to false.
 */
using MelviRix.APIService.Contracts.TaxReport;
using System.Threading.Tasks;

namespace MelviRix.APIService.TaxReportService
{
    public interface ITaxReportService
    {
        Task<TaxReportContract> GetTaxReportList(string userID);
        string GetTaxReportPDF(string userID, string taxreportid, bool isWithToken = false);
        Task<CheckTaxReportAvailabilityContract> CheckTaxReportAvailability(string url);
    }
}
