/*
 * Bank lookup list: BanksContract wraps a "Banks" list of id and name pairs. Neither class derives
 * from BaseContract, and each JsonProperty name repeats its property name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.CommonContracts.Bank
{
    public class BankContract
    {
        #region Properties

        [JsonProperty("BankId")]
        public int BankId { get; set; }

        [JsonProperty("BankName")]
        public string BankName { get; set; }

        #endregion

    }

    public class BanksContract
    {
        #region Properties

        [JsonProperty("Banks")]
        public List<BankContract> Banks { get; set; }

        #endregion

    }
}
