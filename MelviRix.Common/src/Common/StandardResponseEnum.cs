/*
 * Generic response codes: 0 success, 1 to 5 failure and account states, then timeout at 100 and
 * Unauthorized at 401.
 */
using System.Resources;

namespace MelviRix.Common.Common
{
    public enum StandardResponseEnum
    {
        Successful = 0,
        Unsuccessful = 1,
        NetworkError = 2,
        UserNotActivated = 3,
        UserDeactivated = 4,
        UknownError = 5,
        NetworkTimeOut = 100,
        Unauthorized = 401

    }
}
