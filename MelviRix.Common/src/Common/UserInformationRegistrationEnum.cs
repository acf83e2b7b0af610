/*
 * User information registration results, numbered 0 to 3.
 */
using System.Resources;

namespace MelviRix.Common.Common
{
    public enum UserInformationRegistrationEnum
    {
        Successful = 0,
        Unsuccessful = 1,
        NetworkError = 2,
        UknownError = 3
    }
}
