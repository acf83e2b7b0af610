using System.Threading.Tasks;
using MelviRix.Entities;

namespace MelviRix.Managers.BankAccount
{
    /// <summary>
    /// Reads and edits bank account details; the edit returns the full detail entity rather than a
    /// separate result type.
    /// Both methods resolve to an entity even when offline rather than throwing.
    /// </summary>
    public interface IBankAccountManager
    {
        Task<BankAccountDetailEntity> GetBankAccountDetails(string userID);

        Task<BankAccountDetailEntity> EditBankAccountDetails(EditBankAccountDetailEntity detailEntity);
    }
}
