/*
 * Results of checking whether a user is active, from -2 for a JSON error to 100 for a timeout.
 */
namespace MelviRix.Common.Common
{
    public enum UserCheckActiveEnum
    {
        JsonDataError = -2,
        UknownError = -1,
        Successful = 0,
        Unsuccessful = 1,
        NetworkError = 2,
        NetworkTimeOut = 100
    }
}
