/*
 * Reads a user's provident fund summary and statement of account, returns a yearly SOA PDF string
 * synchronously, and checks a URL's document availability asynchronously.
 */
using MelviRix.APIService.Contracts.ProvidentFund;
using System.Threading.Tasks;

namespace MelviRix.APIService.ProvidentFundService
{
    public interface IProvidentFundApiService
    {
        Task<PensionFundContract> GetSummary(string userID);
        Task<SOAContract> GetStatementofAccount(string userID);
        string GetSOAPDF(string userID, int year, bool isWithToken = false);
        Task<CheckDocumentAvailabilityContract> CheckDocumentAvailability(string url);
    }
}
