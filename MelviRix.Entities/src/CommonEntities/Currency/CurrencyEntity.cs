namespace MelviRix.Entities.CommonEntities.Currency
{
    /// <summary>
    /// This is a retrieval object during retrieval of currency
    /// </summary>
    public class CurrencyEntity : BaseEntity
    {
        /// <summary>
        /// The id is a string here, unlike the numeric ids of the other lookups.
        /// </summary>
        public string CurrencyID { get; set; }
        public string CurrencyName { get; set; }
    }
}
