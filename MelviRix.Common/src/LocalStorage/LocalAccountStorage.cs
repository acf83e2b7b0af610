/*
 * Keeps the local user's ID, first and last name, PIN and an applicant flag as key/value pairs
 * through ISettings, and implements IPinStorage. Each save writes its keys one at a time, and each
 * read fetches a single key. Every method catches any exception: saves then return false and reads
 * return an empty string, so no call here throws. The key strings are shared, so a value written
 * by SaveUser, SavePin or SaveUserApplicant is the one the matching Retrieve method reads.
 * DeleteLocalUser writes all five keys as empty rather than removing them.
 */
using MelviRix.Common.Settings;

namespace MelviRix.Common.LocalStorage
{
    public class LocalAccountStorage: IPinStorage
    {
        #region Constructor
        /// <summary>
        /// The settings store that every method uses; it is set once in the constructor.
        /// </summary>
        ISettings _settings;
        public LocalAccountStorage(ISettings settings)
        {
            _settings = settings;
        }
        #endregion

        /// <summary>
        /// Writes the ID, names and PIN in that order. If one SetValue throws, the keys written
        /// before it stay written and the method returns false, so a false result can mean a
        /// partial save. The applicant flag is not touched.
        /// </summary>
        public bool SaveUser(string userID, string firstName, string lastName, string userPIN)
        {
            bool result = true;
            try
            {
                _settings.SetValue("UserName", userID);
                _settings.SetValue("FirstName", firstName);
                _settings.SetValue("LastName", lastName);
                _settings.SetValue("UserPin", userPIN);
            }
            catch (System.Exception)
            {

                result = false;
            }

            return result;
        }

        public string RetrieveFirstName()
        {
            string firstName = string.Empty;
            try
            {
                // Whatever GetValue returns is passed through unchanged; only a thrown exception
                // becomes an empty string.
                firstName = _settings.GetValue("FirstName");
            }
            catch (System.Exception ex)
            {

                firstName = string.Empty;
            }

            return firstName;
        }

        public string RetrieveLastName()
        {
            string lastName = string.Empty;
            try
            {
                lastName = _settings.GetValue("LastName");
            }
            catch (System.Exception ex)
            {

                lastName = string.Empty;
            }

            return lastName;
        }

        public string RetrievePIN()
        {
            string PIN = string.Empty;
            try
            {
                PIN = _settings.GetValue("UserPin");
            }
            catch (System.Exception ex)
            {
                PIN = string.Empty;
            }

            return PIN;
        }

        public string RetrieveUserID()
        {
            string userID = string.Empty;
            try
            {
                userID = _settings.GetValue("UserName");
            }
            catch (System.Exception ex)
            {
                userID = string.Empty;
            }

            return userID;
        }

        /// <summary>
        /// Updates only the ID and PIN keys, so names and the applicant flag from an earlier save
        /// remain.
        /// </summary>
        public bool SavePin(string userID, string userPIN)
        {
            bool result = true;
            try
            {
                _settings.SetValue("UserName", userID);
                _settings.SetValue("UserPin", userPIN);
            }
            catch (System.Exception ex)
            {

                result = false;
            }

            return result;
        }

        /// <summary>
        /// Writes an empty string to all five keys, including IsApplicantUnique, which SaveUser and
        /// SavePin never write. It returns false if any write throws, and by then some keys may
        /// already be blank.
        /// </summary>
        public bool DeleteLocalUser()
        {
            bool result = true;
            try
            {
                _settings.SetValue("UserName", string.Empty);
                _settings.SetValue("FirstName", string.Empty);
                _settings.SetValue("LastName", string.Empty);
                _settings.SetValue("UserPin", string.Empty);
                _settings.SetValue("IsApplicantUnique", string.Empty);
            }
            catch (System.Exception ex)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Works like SaveUser but first writes the applicant flag under IsApplicantUnique, the key
        /// that RetrieveApplicantStatus reads.
        /// </summary>
        public bool SaveUserApplicant(string IsApplicant, string userID, string firstName, string lastName, string userPIN)
        {
            bool result = true;
            try
            {
                _settings.SetValue("IsApplicantUnique", IsApplicant);
                _settings.SetValue("UserName", userID);
                _settings.SetValue("FirstName", firstName);
                _settings.SetValue("LastName", lastName);
                _settings.SetValue("UserPin", userPIN);
            }
            catch (System.Exception ex)
            {

                result = false;
            }

            return result;
        }

        public string RetrieveApplicantStatus()
        {
            string applicantStatus = string.Empty;
            try
            {
                applicantStatus = _settings.GetValue("IsApplicantUnique");
            }
            catch (System.Exception ex)
            {
                applicantStatus = string.Empty;
            }

            return applicantStatus;
        }
    }
}
