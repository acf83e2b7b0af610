/*
 * Wraps a list of UserContract entries with BaseContract's members.
 */
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.User
{
    public class UsersContract : BaseContract
    {
        public List<UserContract> Users { get; set; }
    }
}
