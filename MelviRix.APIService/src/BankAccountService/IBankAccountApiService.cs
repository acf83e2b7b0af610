/*
 * Reads and edits bank account details; both calls return a BankAccountDetailContract, and the
 * edit takes a separate EditBankAccountDetailContract as input.
 */
using MelviRix.APIService.Contracts;
using System.Threading.Tasks;

namespace MelviRix.APIService.BankAccountService
{
    public interface IBankAccountApiService
    {
        Task<BankAccountDetailContract> GetBankAccountDetails(string userID);
        Task<BankAccountDetailContract> EditBankAccountDetails(EditBankAccountDetailContract contract);
    }
}
