/*
 * Holds one user: an ID and a first and last name.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.User
{
    public class UserContract
    {
        /// <summary>
        /// Serialized under the key Userid, with a lowercase i.
        /// </summary>
        [JsonProperty("Userid")]
        public int UserId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

    }
}
