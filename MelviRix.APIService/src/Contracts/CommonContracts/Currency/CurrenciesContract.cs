/*
 * Currency lookup. CurrencyId is a string because it reads the "CurrencyCode" key, so it holds a
 * code, not a number. CurrenciesContract wraps the list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.CommonContracts.Currency
{
    public class CurrenciesContract : BaseContract
    {
        #region  Properties

        public List<CurrencyContract> Currencies { get; set; }

        #endregion

    }

    public class CurrencyContract : BaseContract
    {
        #region Properties

        [JsonProperty("CurrencyCode")]
        public string CurrencyId { get; set; }

        [JsonProperty("CurrencyName")]
        public string CurrencyName { get; set; }

        #endregion

    }
}
