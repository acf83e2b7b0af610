namespace MelviRix.Common.LocalStorage
{
    /// <summary>
    /// Device storage for the local user and PIN used to log in again.
    /// </summary>
    public interface IPinStorage
    {
        //Retrieve Data -->
        string RetrieveApplicantStatus();

        //Save Data -->
        bool SaveUserApplicant(string IsApplicant, string userID, string firstName, string lastName, string userPIN);

        //save existing user for relogin
        bool SavePin(string userID, string userPIN);

        //Retrieve Data -->
        string RetrieveUserID();

        /// <summary>
        /// Returns the stored PIN as plain text, as it was saved.
        /// </summary>
        string RetrievePIN();

        string RetrieveFirstName();

        string RetrieveLastName();

        //Delete Data -->
        bool DeleteLocalUser();

        /// <summary>
        /// Same as SaveUserApplicant without the applicant flag.
        /// </summary>
        bool SaveUser(string userID, string firstName, string lastName, string userPIN);
    }
}
