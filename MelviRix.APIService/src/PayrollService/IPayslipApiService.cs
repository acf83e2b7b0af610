/*
 * Lists payslip years for a user, returns a payslip file string synchronously, and checks a URL
 * asynchronously; isWithToken defaults to false.
 */
using MelviRix.APIService.Contracts;
using System.Threading.Tasks;

namespace MelviRix.APIService.PayrollService
{
    public interface IPayslipApiService
    {
        Task<PayslipsContract> GetYearListAsync(string userID);
        string GetPayslipFile(string payslipfileid, string userID, bool isWithToken = false);
        Task<PayslipCheckContract> CheckPayslipContractAsync(string url);
    }
}
