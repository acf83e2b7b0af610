/*
 * Bank account details with nullable currency, bank and account identifiers, display names,
 * username and account number, plus BaseContract status.
 */
namespace MelviRix.APIService.Contracts
{
    public class BankAccountDetailContract : BaseContract
    {
        public int? CurrencyId { get; set; }
        public int? BankId { get; set; }
        public string Username { get; set; }
        public string BankName { get; set; }
        public string Currency { get; set; }
        public string AccountNumber { get; set; }
        public int? SeafarerBankAccountId { get; set; }
    }
}
