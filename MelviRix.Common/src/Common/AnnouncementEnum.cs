/*
 * Announcement operation results: 0 success, 1 failure, errors numbered from 100.
 */
namespace MelviRix.Common.Common
{
    public enum AnnouncementEnum
    {
        Successful = 0,
        Unsuccessful = 1,
        NetworkError = 100,
        UknownError = 101
    }
}
