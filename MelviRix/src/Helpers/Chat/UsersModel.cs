namespace MelviRix.Helpers.Chat
{
    /// <summary>
    /// Results of the recipient search.
    /// </summary>
    public class UsersModel
    {
        /// <summary>
        /// The search's status codes: 0 the users were found, 4 no user matched.
        /// </summary>
        public enum StatusCodeEnum
        {
            E200_OK = 0,
            E204_DUMMY = 4
        }
    }
}
