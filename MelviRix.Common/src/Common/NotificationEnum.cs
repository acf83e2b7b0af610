/*
 * Notification results begin at 24 for no new records, so success is 25, not 0.
 */
using System.Resources;

namespace MelviRix.Common.Common
{
    public enum NotificationEnum
    {
        NoNewRecordNotification = 24,
        Successful = 25,
        Unsuccessful = 26,
        NetworkError = 100,
        UknownError = 101
    }
}
