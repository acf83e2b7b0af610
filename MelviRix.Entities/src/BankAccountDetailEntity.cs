/*
 * Bank account details in two shapes. BankAccountDetailEntity is the read form, with bank and
 * currency names and status fields. EditBankAccountDetailEntity is the edit form, with ids only
 * and no BaseEntity.
 */
namespace MelviRix.Entities
{
    public class BankAccountDetailEntity : BaseEntity
    {
        /// <summary>
        /// Ids and display names travel together here. Only the ids carry over to the edit type.
        /// </summary>
        public int? CurrencyId { get; set; }
        public int? BankId { get; set; }
        public string Username { get; set; }
        public string BankName { get; set; }
        public string Currency { get; set; }
        public string AccountNumber { get; set; }
        public int? SeafarerBankAccountId { get; set; }
    }

    public class EditBankAccountDetailEntity
    {
        public string Username { get; set; }
        public int? CurrencyId { get; set; }
        public int? BankId { get; set; }
        public string AccountNumber { get; set; }
        public int? SeafarerBankAccountId { get; set; }
    }
}
