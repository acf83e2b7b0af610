// Stand-in for Xamarin.Auth.Account: a user name with its stored properties.
using System.Collections.Generic;

namespace Xamarin.Auth
{
    public class Account
    {
        public Account()
        {
            Properties = new Dictionary<string, string>();
        }

        public string Username { get; set; }

        public Dictionary<string, string> Properties { get; private set; }
    }
}
