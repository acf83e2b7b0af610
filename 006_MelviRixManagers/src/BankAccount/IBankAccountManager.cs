using System.Threading.Tasks;
using MelviRix.Entities;

namespace MelviRix.Managers.BankAccount
{
    /// <summary>
    /// Both methods resolve to an entity even when offline rather than throwing.
    /// </summary>
    public interface IBankAccountManager
    {
        Task<BankAccountDetailEntity> GetBankAccountDetails(string userID);

        Task<BankAccountDetailEntity> EditBankAccountDetails(EditBankAccountDetailEntity detailEntity);
    }
}
