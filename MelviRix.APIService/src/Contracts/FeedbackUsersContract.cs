/*
 * Wraps a list of users, each reduced to an ID and a first and last name.
 */
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts
{
    public class FeedbackUsersContract : BaseContract
    {
        /// <summary>
        /// Null unless assigned, since no constructor creates the list.
        /// </summary>
        public List<FeedbackUserContract> Users { get; set; }
    }

    public class FeedbackUserContract
    {
        public int UserId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }
    }
}
