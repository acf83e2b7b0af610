/*
 * Wraps a list of institutions, each with a nullable id and a name, next to a response object. No
 * member carries JsonProperty, so the keys follow the member names.
 */
using MelviRix.APIService.Contracts.SeafarerProfile;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.Institution
{
    public class InstitutionsContract : BaseContract
    {
        public BaseContract response { get; set; }
        public List<InstitutionContract> result { get; set; }
    }
    public class InstitutionContract : BaseContract
    {
        public int? InstitutionID { get; set; }
        public string InstitutionName { get; set; }
    }


}
