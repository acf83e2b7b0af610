/*
 * Declares payslip list retrieval, a synchronous payslip file call returning a string, and an
 * asynchronous URL check.
 */
using MelviRix.Entities;
using System.Threading.Tasks;

namespace MelviRix.Managers.Payroll
{
    public interface IPayslipManager
    {
        Task<PayslipsEntity> GetPayslipListAsync(string userID);

        string GetPayslipFile(string payslipfileid, string userID, bool isWithToken = false);

        Task<PayslipCheckEntity> CheckPayslipContractAsync(string url);
    }
}
