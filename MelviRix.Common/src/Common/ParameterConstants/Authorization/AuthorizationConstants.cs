/*
 * Three of these values differ from their field names (RecoverAccount, IsLinked, UserBirthdate);
 * only UserCountryId matches its name.
 */
namespace MelviRix.Common.Common.ParameterConstants.Authorization
{
    public class AuthorizationConstants
    {
        public const string IsFromRecoverAccount = "RecoverAccount";
        public const string HasLinkedAccount = "IsLinked";
        public const string Birthdate = "UserBirthdate";
        public const string UserCountryId = "UserCountryId";
    }
}
