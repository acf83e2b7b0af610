/*
 * Route strings for the login, PIN, dashboard and remembered-user pages. Each starts with a slash.
 */
namespace MelviRix.Common.Constants
{
    public class ViewNames
    {
        public const string LoginPage = "/LoginPage";
        public const string PinPage = "/UserPin";
        public const string DashBoard = "/MenuDetail/NavigationPage/Dashboard";
        public const string RememberMe = "/RememberedUser";
    }
}
