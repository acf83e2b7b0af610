/*
 * Bank account fields without BaseContract status: username, nullable currency, bank and account
 * ids, and account number.
 */
namespace MelviRix.APIService.Contracts
{
    public class EditBankAccountDetailContract
    {
        public string Username { get; set; }
        public int? CurrencyId { get; set; }
        public int? BankId { get; set; }
        public string AccountNumber { get; set; }
        public int? SeafarerBankAccountId { get; set; }
    }
}
