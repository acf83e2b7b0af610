/*
 * Wraps a list of offices, each with a nullable id and a location string, beside a response
 * object. The JSON keys are the member names.
 */
using MelviRix.APIService.Contracts.SeafarerProfile;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.Office
{
    public class OfficesContract : BaseContract
    {
        public BaseContract response { get; set; }
        public List<OfficeContract> result { get; set; }
    }

    public class OfficeContract : BaseContract
    {
        public int? OfficeID { get; set; }
        public string Location { get; set; }
    }
}
