/*
 * Rank lookup. RanksContract wraps a list of RankContract entries, each a nullable RankId and a
 * RankName, read under their property names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.CommonContracts.Rank
{
    public class RankContract : BaseContract
    {
        #region Properties

        public int? RankId { get; set; }
        public string RankName { get; set; }

        #endregion

    }

    public class RanksContract : BaseContract
    {
        #region Properties

        public List<RankContract> Ranks { get; set; }

        #endregion

    }
}
