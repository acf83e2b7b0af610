/*
 * Flag lookup. FlagsContract holds a list of FlagContract entries, each with a nullable id, a
 * state name and a code, all read under their property names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.CommonContracts.Flags
{
    public class FlagsContract : BaseContract
    {
        #region Properties

        public List<FlagContract> Flags { get; set; }

        #endregion

    }

    public class FlagContract: BaseContract
    {
        #region Properties

        public int? FlagId { get; set; }

        public string FlagState { get; set; }

        public string FlagCode { get; set; }

        #endregion
    }
}
