using MelviRix.APIService.EACMService.BankAccountService;
using MelviRix.APIService.Mapper;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities;
using System.Threading.Tasks;

namespace MelviRix.Managers.BankAccount
{
    /// <summary>
    /// Reads and edits bank account details; the edit returns the full detail entity rather than a
    /// separate result type.
    /// </summary>
    public interface IBankAccountManager
    {
        Task<BankAccountDetailEntity> GetBankAccountDetails(string userID);

        Task<BankAccountDetailEntity> EditBankAccountDetails(EditBankAccountDetailEntity detail);
    }
}
