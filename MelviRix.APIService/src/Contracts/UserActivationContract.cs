/*
 * Holds a username, mobile number and email; by default the lowercase names give lowercase JSON
 * keys.
 */
namespace MelviRix.APIService.Contracts
{
        public class UserActivationContract
        {
                public string username { get; set;}
            public string mobilenumber { get; set; }
            public string email { get; set; }
        }
}
