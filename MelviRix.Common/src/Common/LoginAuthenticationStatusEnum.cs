/*
 * Login outcomes range from -2 to 100; UserNotExisting and UserDoesntExist both equal 1, so they
 * name one value.
 */
namespace MelviRix.Common.Common
{
    public enum LoginAuthenticationStatusEnum
    {
        JsonDataError = -2,
        UknownError = -1,
        Successful = 0,
        UserNotExisting = 1,
        IncorrectPassword = 2,
        UserNotActivated = 3,
        UserDeactivated = 4,
        NetworkError = 5,
        NetworkTimeOut = 100
        , UserDoesntExist = 1
        , InvalidUser = 43
    }
}
