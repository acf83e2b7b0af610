/*
 * Sea service record results numbered 0 to 4, with RecordNotFound as 4.
 */
namespace MelviRix.Common.Common
{
    public enum SeaServiceStatusEnum
    {
        Successful = 0,
        Unsuccessful = 1,
        NetworkError = 2,
        UknownError = 3,
        RecordNotFound = 4

    };
}
