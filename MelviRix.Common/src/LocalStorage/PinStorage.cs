/*
 * Keeps one local user record (ID, PIN, first and last name, and an applicant flag) in the
 * Xamarin.Auth account store under one fixed service name. Each method calls AccountStore.Create()
 * and works on the first account stored for that service. Save methods write the record, the
 * Retrieve methods read single fields from it, and DeleteLocalUser removes it. Reads return null
 * when nothing has been saved yet.
 */
using Xamarin.Auth;
using System.Linq;

namespace MelviRix.Common.LocalStorage
{
    public class PinStorage: IPinStorage
    {

        public string RetrievePIN()
        {
            var account = AccountStore.Create().FindAccountsForService("SOLTAZOSeafarerMobileApp").FirstOrDefault();

            if (account == null)
            {
                return null;
            }

            // Unlike the name and status getters, which use TryGetValue and return null for a
            // missing key, this reads the PIN through the indexer.
            return account.Properties["UserPin"];
        }
        public string RetrieveFirstName()
        {
            var account = AccountStore.Create().FindAccountsForService("SOLTAZOSeafarerMobileApp").FirstOrDefault();

            if (account == null)
            {
                return null;
            }

            string firstName;
            account.Properties.TryGetValue("FirstName", out firstName);
            return firstName;
        }
        public string RetrieveLastName()
        {
            var account = AccountStore.Create().FindAccountsForService("SOLTAZOSeafarerMobileApp").FirstOrDefault();

            if (account == null)
            {
                return null;
            }

            string lastName;
            account.Properties.TryGetValue("LastName", out lastName);
            return lastName;
        }

        public string RetrieveUserID()
        {
            var account = AccountStore.Create().FindAccountsForService("SOLTAZOSeafarerMobileApp").FirstOrDefault();

            if (account == null)
            {
                return null;
            }

            // The user ID is kept in the account's Username rather than in Properties.
            return account.Username;
        }

        public bool SaveUser(string userID, string firstName, string lastName, string userPIN)
        {
            bool result = false;

            // A null or empty ID or PIN returns false and writes nothing. Null or empty names are
            // still stored.
            if (!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userPIN))
            {
                // Builds a new account rather than updating the stored one, so only the keys added
                // here (and no applicant flag) are in what gets saved.
                var account = new Account();

                account.Username = userID;

                account.Properties.Add("UserPin", userPIN);
                account.Properties.Add("FirstName", firstName);
                account.Properties.Add("LastName", lastName);
                
                AccountStore.Create().Save(account, "SOLTAZOSeafarerMobileApp");
                result = true;
            }


            return result;
        }

        public bool SavePin(string userID, string userPIN)
        {
            bool result = false;

            if (!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userPIN))
            {
                // Reuses the stored account when there is one, so its names and applicant flag are
                // kept. With no stored account, the new one holds only the ID and PIN.
                var account = AccountStore.Create().FindAccountsForService("SOLTAZOSeafarerMobileApp").FirstOrDefault() ?? new Account();

                account.Username = userID;

                // The indexer adds the key or replaces an existing PIN. Properties.Add would throw
                // on an existing key.
                account.Properties["UserPin"] = userPIN;
                
                AccountStore.Create().Save(account, "SOLTAZOSeafarerMobileApp");
                result = true;
            }

            return result;
        }

        public bool DeleteLocalUser()
        {
            bool result = false;
            // Only the first account for the service is looked up, so only that one can be
            // deleted.
            var account = AccountStore.Create().FindAccountsForService("SOLTAZOSeafarerMobileApp").FirstOrDefault();

            if (account != null)
            {
                AccountStore.Create().Delete(account, "SOLTAZOSeafarerMobileApp");
                // Returns false when no account was stored.
                result = true;
            }

            return result;
        }

        public bool SaveUserApplicant(string IsApplicant, string userID, string firstName, string lastName, string userPIN)
        {
            bool result = false;

            if (!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userPIN))
            {
                var account = new Account();

                account.Username = userID;

                account.Properties.Add("UserPin", userPIN);
                account.Properties.Add("FirstName", firstName);
                account.Properties.Add("LastName", lastName);
                // The applicant flag is stored as the string passed in. RetrieveApplicantStatus
                // returns it unchanged.
                account.Properties.Add("IsNewApplicant", IsApplicant);

                AccountStore.Create().Save(account, "SOLTAZOSeafarerMobileApp");
                result = true;
            }


            return result;
        }
        public string RetrieveApplicantStatus()
        {
            var account = AccountStore.Create().FindAccountsForService("SOLTAZOSeafarerMobileApp").FirstOrDefault();

            if (account == null)
            {
                return null;
            }

            string applicantStatus;
            account.Properties.TryGetValue("IsNewApplicant", out applicantStatus);
            return applicantStatus;
        }
    }
}
