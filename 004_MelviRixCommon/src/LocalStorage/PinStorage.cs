using Xamarin.Auth;
using System.Collections.Generic;
using System.Linq;
using MelviRix.Entities.Document;
using MelviRix.Entities.Document.DocumentRequirement;
using Newtonsoft.Json;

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

            return account.Properties["UserPin"];
        }
        public string RetrieveFirstName()
        {
            var account = AccountStore.Create().FindAccountsForService("SOLTAZOSeafarerMobileApp").FirstOrDefault();

            if (account == null)
            {
                return null;
            }

            return account.Properties["FirstName"];
        }
        public string RetrieveLastName()
        {
            var account = AccountStore.Create().FindAccountsForService("SOLTAZOSeafarerMobileApp").FirstOrDefault();

            if (account == null)
            {
                return null;
            }

            return account.Properties["LastName"];
        }

        public string RetrieveUserID()
        {
            var account = AccountStore.Create().FindAccountsForService("SOLTAZOSeafarerMobileApp").FirstOrDefault();

            if (account == null)
            {
                return null;
            }

            return account.Username;
        }

        public bool SaveUser(string userID, string firstName, string lastName, string userPIN)
        {
            bool result = false;

            if (!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(userPIN))
            {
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
                var account = new Account();

                account.Username = userID;

                account.Properties.Add("UserPin", userPIN);
                
                AccountStore.Create().Save(account, "SOLTAZOSeafarerMobileApp");
                result = true;
            }

            return result;
        }

        public bool DeleteLocalUser()
        {
            bool result = false;
            var account = AccountStore.Create().FindAccountsForService("SOLTAZOSeafarerMobileApp").FirstOrDefault();

            if (account != null)
            {
                AccountStore.Create().Delete(account, "SOLTAZOSeafarerMobileApp");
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

            return account.Properties["IsNewApplicant"];
        }

        public string Get_UserID()
        {
            return RetrieveUserID();
        }

        public bool Save_DocumentStatuses(IEnumerable<SeafarerDocumentStatusEntity> documentStatuses)
        {
            return SaveJson("DocumentStatuses", documentStatuses);
        }

        public List<SeafarerDocumentStatusEntity> Get_DocumentStatuses()
        {
            return RetrieveJson<List<SeafarerDocumentStatusEntity>>("DocumentStatuses") ?? new List<SeafarerDocumentStatusEntity>();
        }

        public bool SaveCurrentServiceReq(CurrentServiceReqEntity currentServiceReq)
        {
            return SaveJson("CurrentServiceReq", currentServiceReq);
        }

        public CurrentServiceReqEntity Get_CurrentServiceReq()
        {
            return RetrieveJson<CurrentServiceReqEntity>("CurrentServiceReq");
        }

        public bool SavePlannedServiceReq(PlannedServiceReqEntity plannedServiceReq)
        {
            return SaveJson("PlannedServiceReq", plannedServiceReq);
        }

        public PlannedServiceReqEntity Get_PlannedServiceReq()
        {
            return RetrieveJson<PlannedServiceReqEntity>("PlannedServiceReq");
        }

        /// <summary>
        /// Kept as a property of the stored account, so nothing is kept while no user is saved.
        /// </summary>
        private bool SaveJson(string key, object value)
        {
            var account = AccountStore.Create().FindAccountsForService("SOLTAZOSeafarerMobileApp").FirstOrDefault();

            if (account == null)
            {
                return false;
            }

            account.Properties[key] = JsonConvert.SerializeObject(value);
            AccountStore.Create().Save(account, "SOLTAZOSeafarerMobileApp");
            return true;
        }

        private T RetrieveJson<T>(string key) where T : class
        {
            var account = AccountStore.Create().FindAccountsForService("SOLTAZOSeafarerMobileApp").FirstOrDefault();

            if (account == null || !account.Properties.ContainsKey(key))
            {
                return null;
            }

            return JsonConvert.DeserializeObject<T>(account.Properties[key]);
        }
    }
}
