/*
 * Feedback operation results: 0 success, 1 failure, 100 network error, 101 unknown error.
 */
namespace MelviRix.Common.Common
{
    public enum FeedbackEnum
    {
        Successful = 0,
        Unsuccessful = 1,
        NetworkError = 100,
        UknownError = 101
    }
}
