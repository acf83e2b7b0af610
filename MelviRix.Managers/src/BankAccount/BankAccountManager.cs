/*
 * Reads and edits bank account details through the bank account API service, converting between
 * entity and contract types with the mapper held by the base class. Each call checks connectivity
 * through the base class, and only when online is the service awaited and its contract mapped back
 * to a BankAccountDetailEntity. Offline, the read path returns an empty entity flagged with
 * StatusCode -1, while the edit path returns a newly constructed entity that this method leaves
 * unmodified.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using MelviRix.APIService.BankAccountService;
using MelviRix.APIService.Contracts;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities;

namespace MelviRix.Managers.BankAccount
{
    public class BankAccountManager : ManagerBase, IBankAccountManager
    {
        private readonly INetworkConnectivity _networkConnectivity;
        private readonly IBankAccountApiService _bankAccountService;
        private readonly IPinStorage _pinStorage;

        /// <summary>
        /// Only the API service is stored here. Connectivity and mapper go to the base class, whose
        /// IsInternetAvailable and Mapper both methods use.
        /// </summary>
        public BankAccountManager(INetworkConnectivity networkConnectivity, IServiceEntityMapper mapper,
            IBankAccountApiService bankAccountService) : base(networkConnectivity, mapper)
        {
            _bankAccountService = bankAccountService;
        }

        /// <summary>
        /// userID is passed to the service unchanged; this method makes no null or empty check.
        /// </summary>
        public async Task<BankAccountDetailEntity> GetBankAccountDetails(string userID)
        {
            BankAccountDetailEntity editAccountBenifitDetailEntity = new BankAccountDetailEntity();

            BankAccountDetailContract pullSeafarerBankAccountDetailResponse = new BankAccountDetailContract();

            if (IsInternetAvailable())
            {
                pullSeafarerBankAccountDetailResponse = await _bankAccountService.GetBankAccountDetails(userID);
                editAccountBenifitDetailEntity =
                    Mapper.Map<BankAccountDetailEntity>(pullSeafarerBankAccountDetailResponse);
            }
            else
            {
                editAccountBenifitDetailEntity.StatusCode = -1;
            }

            return editAccountBenifitDetailEntity;
        }

        public async Task<BankAccountDetailEntity> EditBankAccountDetails(EditBankAccountDetailEntity detailEntity)
        {
            BankAccountDetailEntity editAccountBenifitDetailEntity = new BankAccountDetailEntity();

            BankAccountDetailContract pullSeafarerBankAccountDetailResponse = new BankAccountDetailContract();

            // The edit entity is mapped to its contract before the connectivity check, so this
            // mapping runs even when no request will be sent.
            EditBankAccountDetailContract detailContract = this.Mapper.Map<EditBankAccountDetailContract>(detailEntity);
            if (IsInternetAvailable())
            {
                pullSeafarerBankAccountDetailResponse = await _bankAccountService.EditBankAccountDetails(detailContract);
                editAccountBenifitDetailEntity =
                    Mapper.Map<BankAccountDetailEntity>(pullSeafarerBankAccountDetailResponse);
            }

            // Offline, this is the freshly constructed entity with StatusCode at its default,
            // unlike the -1 set by GetBankAccountDetails.
            return editAccountBenifitDetailEntity;
        }
    }
}
