/*
 * Identifies a next of kin entry by user name and by an id sent as a string, not a number.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.SeafarerProfile.NextOfKin
{
    public class NextOfKinDeleteContract : BaseContract
    {
        public string username { get; set; }
        public string nextofkinid { get; set; }
    }
}
