using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities.Currency
{
    /// <summary>
    /// This is the list of currencies returned from web service.
    /// </summary>
    public class CurrenciesEntity : BaseEntity
    {
        /// <summary>
        /// List of currencies; null when the reply omits it.
        /// </summary>
        public List<CurrencyEntity> Currencies { get; set; }
    }
}
