/*
 * User activation results from -2 to 2, plus DuplicateEmail at 10 for the duplicate-email case.
 */
using System.Resources;

namespace MelviRix.Common.Common
{
    public enum UserActivationStatusEnum
    {
        JsonDataError = -2,
        UknownError = -1,
        Successful = 0,
        Unsuccessful = 1,
        NetworkError = 2
        , DuplicateEmail = 10
    }
}
