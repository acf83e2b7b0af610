/*
 * Document operation results: 0 success, 1 failure, 100 and 101 for errors, and RecordNotFound at
 * 102.
 */
using System.Resources;

namespace MelviRix.Common.Common
{
    public enum DocumentEnum
    {
        Successful = 0,
        Unsuccessful = 1,
        NetworkError = 100,
        UknownError = 101,
        RecordNotFound = 102
    }
}
