/*
 * Company lookup. CompaniesContract holds a list of CompanyContract entries, each with a nullable
 * id, a code and a name, all read under their property names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.CommonContracts.Companies
{
    public class CompaniesContract : BaseContract
    {
        public List<CompanyContract> Companies { get; set; }
    }

    public class CompanyContract : BaseContract
    {
        #region Properties

        public int? CompanyId { get; set; }

        public string CompanyCode { get; set; }

        public string CompanyName { get; set; }

        #endregion

    }
}
